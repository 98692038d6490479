/*
 * Reads and writes supplier records in the di_supplier table through the same connection name the
 * cart service uses. The list queries select a fixed column list aliased t. Single-record lookups
 * go through FindEntity, either by key or by login name together with user type. Delete and save
 * take the key as a string and convert it to an integer first, because it is compared with the
 * numeric id column, and SaveEntity uses that number to choose between update and insert.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    /// <summary>
    /// Each method calls BaseRepository with the KFBaseDataLink connection name. The methods with a
    /// try/catch follow the same ExceptionEx rethrow-or-wrap pattern.
    /// </summary>
    public class V1SupplierService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList and GetPageList, set once in the constructor. It has to
        /// match the alias t used in their FROM clause.
        /// </summary>
        private string fieldSql;
        public V1SupplierService()
        {
            fieldSql = @"
                t.id,
                t.title,
                t.userName,
                t.company,
                t.phone,
                t.mobile,
                t.fax,
                t.province,
                t.city,
                t.counties,
                t.address,
                t.brand,
                t.logo,
                t.content,
                t.supOptions,
                t.adddate,
                t.password,
                t.salt,
                t.qq,
                t.email,
                t.nick_name,
                t.sex,
                t.safe_question,
                t.safe_answer,
                t.amount,
                t.point,
                t.exp,
                t.status,
                t.reg_ip,
                t.group_id,
                t.parent_id,
                t.action_type,
                t.sort_id,
                t.last_time,
                t.last_machine,
                t.ring_rate,
                t.diamond_rate,
                t.smsmobile,
                t.webfile,
                t.user_id,
                t.code,
                t.address_sh,
                t.avatar,
                t.startImg,
                t.open_id,
                t.open_onlyid,
                t.role_id,
                t.role_type,
                t.internal_id,
                t.phone_background,
                t.wechat_name,
                t.wechat_code,
                t.referrer,
                t.spot_rate,
                t.iphone_machine,
                t.android_machine,
                t.yymj,
                t.qssj,
                t.ygrs,
                t.jyys,
                t.jyls,
                t.jyhppl,
                t.bhyq,
                t.chyq,
                t.rylxxx,
                t.level,
                t.check_id,
                t.review_time,
                t.activate_ipad,
                t.activate_ipad_time,
                t.activate_iphone,
                t.activate_iphone_time,
                t.activate_wx,
                t.activate_wx_time,
                t.activate_web,
                t.activate_web_time,
                t.activate_client,
                t.activate_client_time,
                t.account_pay,
                t.brand_id,
                t.business_card,
                t.skin,
                t.shop_nums,
                t.business_license,
                t.user_type,
                t.contract_date,
                t.contract_years,
                t.testMark,
                t.diamondWhere,
                t.plusMark,
                t.plusDate,
                t.plusExpiryDate,
                t.plusTradeNo,
                t.plusOpenAllGoodsMark,
                t.diamondAddRate,
                t.CostMark,
                t.BusinessLicenseMark,
                t.Tags,
                t.GoodsPriceId,
                t.Mastersecret,
                t.ThirdERPCode,
                t.BrandPrintName,
                t.PriceGrade
            ";
        }

        /// <summary>
        /// The statement has no WHERE clause, so every supplier row comes back.
        /// </summary>
        public IEnumerable<supplierEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM di_supplier t ");
                return this.BaseRepository("KFBaseDataLink").FindList<supplierEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes through unchanged; anything else is wrapped once by
                // ThrowServiceException.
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
        /// Runs the same statement as GetList, with FindList receiving the Pagination object.
        /// </summary>
        public IEnumerable<supplierEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM di_supplier t ");
                return this.BaseRepository("KFBaseDataLink").FindList<supplierEntity>(strSql.ToString(), pagination);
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
        public supplierEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("KFBaseDataLink").FindEntity<supplierEntity>(keyValue);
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
        /// Both userName and user_type must match, so the same login name can belong to separate
        /// records under different user types.
        /// </summary>
        public supplierEntity GetEntity(string LoginName, int UserType)
        {
            try
            {
                return this.BaseRepository("KFBaseDataLink").FindEntity<supplierEntity>(t => t.userName == LoginName && t.user_type == UserType);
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Converts the string key to int? so it can be compared with the numeric id column
                // in the delete predicate.
                int? _KeyValue = keyValue.ToIntOrNull();
                this.BaseRepository("KFBaseDataLink").Delete<supplierEntity>(t => t.id == _KeyValue);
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
        public void SaveEntity(string keyValue, supplierEntity entity)
        {
            try
            {
                // ToInt converts the key, and only a result above zero counts as an existing
                // record. For example, "15" gives 15, so Modify(15) and Update run, while a key
                // converting to 0 or a negative number takes the Create and Insert path.
                int IntKey = keyValue.ToInt();
                if (IntKey > 0)
                {
                    // Modify receives the converted integer, not the original string.
                    entity.Modify(IntKey);
                    this.BaseRepository("KFBaseDataLink").Update(entity);
                }
                else
                {
                    // Create runs before Insert so that the entity is prepared by its own Create
                    // logic before it is stored.
                    entity.Create();
                    this.BaseRepository("KFBaseDataLink").Insert(entity);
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
    }
}
