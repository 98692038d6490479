/*
 * Data access for the CapitalRaising table through SqlSugar. List, page and process lookups build
 * SQL text and run it on SqlSugarHelper.Db. Single-key reads and all writes go through a
 * Repository. SaveEntity calls GetEntity to choose between update and insert. Each method except
 * TrialTypeValid turns foreign exceptions into ExceptionEx via ThrowServiceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;
using Newtonsoft.Json;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：不同专业申报表
    /// </summary>
    public class CapitalRaisingService
    {
        /// <summary>
        /// Column list for GetList only, since GetPageList selects t.*. RoleUserList is not in it,
        /// so entities from GetList leave that property null.
        /// </summary>
        private string fieldSql;
        public CapitalRaisingService()
        {
            fieldSql = @"
                t.CapitalRaisingID,
                t.ProcessId,
                t.ModelFileID,
                t.ApprovalReMark,
                t.CreateUserID,
                t.CreateTime,
                t.UpdateUserID,
                t.UpdateTime,
                t.CapitalRaisingMajorCode,
                t.ReviewMajorCode,
                t.CapitalRaisingRole
            ";
        }

        /// <summary>
        /// Returns a new Repository on every access, so the GetEntity and Update/Insert calls in
        /// SaveEntity use separate instances.
        /// </summary>
        private Repository<SELREREX_BIMCD_CapitalRaisingEntity> _capitalRaisingRepository
        {
            get
            {
                return new Repository<SELREREX_BIMCD_CapitalRaisingEntity>();
            }
        }

        #region 获取数据
        /// <summary>
        /// 获取不同专业申报表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM SELREREX_BIMCD_CapitalRaising t ");
                // ToList runs the query at once and loads every row of the table.
                return SqlSugarHelper.Db.SqlQueryable<SELREREX_BIMCD_CapitalRaisingEntity>(strSql.ToString()).ToList();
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
        /// 获取不同专业申报表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(@"t.*");
                strSql.Append(" FROM SELREREX_BIMCD_CapitalRaising t ");
                int total = 0;
                // SqlSugar returns only the requested page and fills total with the count of all
                // matching rows. For example, with 45 rows, rows=20 and page=3, it returns 5
                // entities and total becomes 45.
                var list = SqlSugarHelper.Db.SqlQueryable<SELREREX_BIMCD_CapitalRaisingEntity>(strSql.ToString()).ToPageList(pagination.page, pagination.rows, ref total);
                pagination.records = total;
                return list;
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
        /// 获取不同专业申报表实体
        /// </summary>
        /// <param name="keyValue">key值</param>
        /// <returns></returns>
        public SELREREX_BIMCD_CapitalRaisingEntity GetEntity(string keyValue)
        {
            try
            {
                return _capitalRaisingRepository.GetById(keyValue);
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

        public SELREREX_BIMCD_CapitalRaisingEntity GetEntityByProcessId(string processId)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The LEFT JOINs keep the record when a process, project, model file or catalog
                // row is missing, leaving those fields null. FullPath splits the catalog's
                // comma-separated FullPath into IDs and takes the matching catalog names in
                // FullPath order. FOR XML PATH joins them with a leading backslash each, and STUFF
                // removes the first one, so A, B, C becomes A\B\C.
                strSql.Append(@"
 SELECT t.*,n.F_IsFinished AS IsFinished,c.AttrTypeName AS CapitalRaisingMajorName,t2.LayerID,t2.ModelFilePath,t2.ModelFileName,n.ProjectId,p.ProjectName
,STUFF((SELECT '\' + t3.ModelCatalogName FROM SELREREX_BIMCD_ModelCatalog  t3 WHERE  
 t3.ModelCatalogID IN ( SELECT * FROM dbo.f_splitstr((SELECT t4.FullPath FROM SELREREX_BIMCD_ModelCatalog t4 WHERE t4.ModelCatalogID = t2.ModelCatalogID),',')) 
 ORDER BY FullPath FOR XML PATH('')),1,1,'')  AS FullPath 
  FROM SELREREX_BIMCD_CapitalRaising t 
  LEFT JOIN   SELREREX_BIMCD_AttrTypeCatalog c ON t.CapitalRaisingMajorCode = c.FullCode  
    LEFT JOIN   LR_NWF_Process n ON t.ProcessId = n.F_Id  
  LEFT JOIN    SELREREX_BIMCD_Project p  ON n.ProjectId = p.ProjectId  
   LEFT JOIN SELREREX_BIMCD_ModelFile t2  ON t.ModelFileID = t2.ModelFileID  
  LEFT JOIN SELREREX_BIMCD_ModelCatalog mc ON mc.ModelCatalogID = t2.ModelCatalogID");
                strSql.Append(" WHERE t.ProcessId= @processId");
                // processId is passed as a parameter, not pasted into the SQL. The columns map to
                // properties by name or alias, including the IsIgnore display fields.
                return SqlSugarHelper.Db.Ado.SqlQuerySingle<SELREREX_BIMCD_CapitalRaisingEntity>(strSql.ToString(), new { processId = processId });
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
        /// Finds records with the same model file and major code whose workflow process is enabled
        /// and not finished. Errors here are not wrapped and reach the BLL as they are.
        /// </summary>
        public IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> TrialTypeValid(string majorCode , string modelFileId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT t1.* ");
            strSql.Append(@" FROM SELREREX_BIMCD_CapitalRaising t1 ");
            strSql.Append(" WHERE T1.ProcessId IN (SELECT F_Id FROM LR_NWF_Process WHERE F_EnabledMark=1  and F_IsFinished =0 )");
            strSql.Append("AND t1.ModelFileID=@ModelFileID AND t1.CapitalRaisingMajorCode=@MajorCode");
            List<SELREREX_BIMCD_CapitalRaisingEntity> queryables = SqlSugarHelper.Db.SqlQueryable<SELREREX_BIMCD_CapitalRaisingEntity>(strSql.ToString())
                .AddParameters(new {ModelFileID = modelFileId,MajorCode=majorCode })
                .ToList();

            return queryables;
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                _capitalRaisingRepository.Delete(t => t.CapitalRaisingID == keyValue);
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
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SELREREX_BIMCD_CapitalRaisingEntity entity)
        {
            try
            {
                // Example: an empty keyValue inserts. A keyValue whose row was deleted also
                // inserts, and that path does not copy keyValue into the entity.
                if (!string.IsNullOrEmpty(keyValue) && GetEntity(keyValue) != null)
                {
                    // Copies keyValue into CapitalRaisingID so that Update, which works by primary
                    // key, targets the existing row even if the entity arrived without an id.
                    entity.Modify(keyValue);
                    _capitalRaisingRepository.Update(entity);
                }
                else
                {
                    _capitalRaisingRepository.Insert(entity);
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
        #endregion
    }
}
