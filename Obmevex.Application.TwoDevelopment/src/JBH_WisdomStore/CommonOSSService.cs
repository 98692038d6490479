/*
 * Provides data access for Store_CommonOSS rows. The list reads go to WSDBRead, and the single-row
 * read and all writes go to WSDataLink. SaveEntity inserts or updates one row depending on the key
 * argument. SaveBatch splits a list into new and existing rows and writes both groups inside one
 * transaction, so either all of them are saved or none are. Deletes are physical and remove the
 * row outright.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonOSSService : RepositoryFactory
    {
        /// <summary>
        /// Holds the column list used by GetList and GetPageList. It is set in the constructor.
        /// </summary>
        string fieldSql;
        public CommonOSSService()
        {
            fieldSql = @"
                t.OSSId,
                t.FileType,
                t.FilePath,
                t.State,
                t.ErrorCode,
                t.ErrorMessage,
                t.ManageId,
                t.ManageType,
                t.UserId,
                t.CreateDate,
                t.ModifyDate
            ";
        }

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<CommonOSSEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@"SELECT ");
                sb.Append(fieldSql);
                sb.Append(@" FROM Store_CommonOSS t ");
                // Applies no WHERE clause, so every row of the table is returned.
                return this.BaseRepository("WSDBRead").FindList<CommonOSSEntity>(sb.ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<CommonOSSEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@"SELECT ");
                sb.Append(fieldSql);
                sb.Append(@" FROM Store_CommonOSS t ");
                // Uses the same unfiltered query as GetList, paged by the repository according to
                // pagination.
                return this.BaseRepository("WSDBRead").FindList<CommonOSSEntity>(sb.ToString(), pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 获取Store_CommonOSS表实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CommonOSSEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by primary key through WSDataLink rather than the read
                // repository.
                return this.BaseRepository("WSDataLink").FindEntity<CommonOSSEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        #endregion
        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the row whose OSSId equals keyValue. Unlike the add-fee service, which
                // only sets EnabledMark to 0, this is a hard delete.
                this.BaseRepository("WSDataLink").Delete<CommonOSSEntity>(t => t.OSSId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CommonOSSEntity entity)
        {
            try
            {
                // A non-empty keyValue means an update of that row. A null or empty keyValue means
                // an insert with a new GUID from Create.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    entity.Create();

                    this.BaseRepository("WSDataLink").Insert(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public void SaveBatch(List<CommonOSSEntity> dicListEntity)
        {

            // The transaction is opened before the try block, so a failure while opening it is not
            // followed by a Rollback call.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                List<CommonOSSEntity> lstInsert = new List<CommonOSSEntity>();
                List<CommonOSSEntity> lstUpdate = new List<CommonOSSEntity>();
                foreach (CommonOSSEntity item in dicListEntity)
                {
                    // An item that already has an OSSId is an existing record and is updated.
                    // Create is skipped for it, so its CreateDate is not stamped.
                    if (item.OSSId.IsNotEmpty())
                    {
                        lstUpdate.Add(item);
                        continue;
                    }
                    // A new item receives its GUID key here, before the insert, so each item in
                    // the list ends up with a key.
                    item.Create();
                    lstInsert.Add(item);
                }
                // Inserts run before updates, and both share the transaction in db. For example, a
                // list of three items where two carry ids gives one insert and one update of two
                // rows, followed by one commit.
                if (lstInsert.IsNotEmptyList())
                {
                    db.Insert(lstInsert);
                }
                // Items that already had an id go through the update path.
                if (lstUpdate.IsNotEmptyList())
                {
                    db.Update(lstUpdate);
                }
                // Nothing is written until Commit. An empty list skips both writes and commits an
                // empty transaction.
                db.Commit();
            }
            catch (Exception)
            {
                // Rolls back every insert and update of the batch, then rethrows the original
                // exception without wrapping it.
                db.Rollback();
                throw;
            }
        }
        #endregion
    }
}
