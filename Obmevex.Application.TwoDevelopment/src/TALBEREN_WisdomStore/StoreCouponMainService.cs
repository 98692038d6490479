/*
 * Reads and writes coupon definitions (Store_CouponMain) and the campaign, restriction and
 * configuration rows tied to them, all through the repository named "WSDataLink". Read methods
 * build SQL in a StringBuilder that starts at "where 1=1", so each optional filter from the
 * queryJson string can be appended as another AND clause, with its value passed as a Dapper
 * parameter. They return the full result when no Pagination is given and a paged one otherwise.
 * SaveActiveMainModel writes a coupon, its campaign, its restriction row and its configuration
 * rows in one transaction, in an order where later rows take the ids of earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System.Linq.Expressions;
using Obmevex.Util.Common;
using Newtonsoft.Json.Linq;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Derives from RepositoryFactory, so every query below can reach the "WSDataLink" repository
    /// as this.BaseRepository.
    /// </summary>
    public class StoreCouponMainService : RepositoryFactory
    {
        #region 属性

        /// <summary>
        /// Column list shared by GetList, GetPageList and GetEntity. Every name carries the alias
        /// t, so any query that appends it must alias Store_CouponMain as t.
        /// </summary>
        private string fieldSql;
        #endregion


        #region 构造函数和析构函数
        public StoreCouponMainService ()
        {
            fieldSql = @"
                t.CouponMainId,
                t.CustomerId,
                t.CouponKey,
                t.CouponName,
                t.DiscountType,
                t.IsLimit,
                t.PriorityLevel,
                t.Stackable,
                t.TotalQuantity,
                t.TotalAmount,
                t.DateMark,
                t.ValidFrom,
                t.ValidTo,
                t.ValidDay,
                t.ConditionJson,
                t.SortCode,
                t.Remark,
                t.EnabledMark,
                t.DeleteMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        #endregion
        #region 获取数据
        public IEnumerable<CouponMainEntity> GetList ( string queryJson )
        {
            try
            {
                var strSql = new StringBuilder ();
                strSql.Append ( "SELECT " );
                strSql.Append ( fieldSql );
                // (nolock) is the SQL Server NOLOCK table hint, so this read takes no shared locks
                // on Store_CouponMain.
                strSql.Append ( " FROM Store_CouponMain t(nolock) where 1=1  " );
                return this.BaseRepository ("WSDataLink").FindList<CouponMainEntity> ( strSql.ToString () );
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with "throw;", which keeps its stack trace. Any other
                // exception is wrapped through ExceptionEx.ThrowServiceException. The same pattern
                // ends every read and write method here except SaveActiveMainModel.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {

                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }
        public IEnumerable<CouponMainEntity> GetPageList ( Pagination pagination, string queryJson )
        {
            try
            {
                var strSql = new StringBuilder ();
                // Starts as an empty parameter set. Each filter below that fires adds its own
                // named parameter, so the SQL text and the parameters stay in step.
                var dbParam = new DynamicParameters ( new { } );
                strSql.Append ( "SELECT " );
                strSql.Append ( fieldSql );
                strSql.Append ( " FROM Store_CouponMain t where 1=1" );
                // With an empty queryJson no filter is added, and every row of Store_CouponMain is
                // returned, paged if pagination is given.
                if (!queryJson.IsEmpty ())
                {
                    var dp = queryJson.ToJObject ();
                    if (dp["CustomerId"].IsNotEmpty ())
                    {
                        strSql.Append ( " AND t.CustomerId=@CustomerId " );
                        dbParam.Add ( "CustomerId", dp["CustomerId"].ToString (), DbType.String );
                    }
                    if (dp["CouponMainIds"].IsNotEmpty ())
                    {
                        // A comma list such as "A1,B2" becomes ["A1","B2"], and Dapper expands "in
                        // @CouponMainIds" into one parameter per item. An empty piece, as from
                        // "A1,,B2", stays in the list as an empty string.
                        var _CouponMainIds = dp["CouponMainIds"].ToString ().Split ( ',' ).ToList ();
                        strSql.Append ( " AND t.CouponMainId in @CouponMainIds " );
                        dbParam.Add ( "CouponMainIds", _CouponMainIds );
                    }
                    if (dp["ActiveName"].IsNotEmpty ())
                    {
                        // ActiveName is the name of a campaign (Store_ActivityCenter) that hands out
                        // the coupon. Wildcards go into the value, not the SQL, so the name matches
                        // anywhere in the column. A user's own % or _ still acts as a wildcard.
                        strSql.Append ( " AND EXISTS (SELECT 1 FROM Store_ActivityCenter a WHERE a.CouponMainId=t.CouponMainId AND a.ActiveName LIKE @ActiveName) " );
                        dbParam.Add ( "ActiveName", "%" + dp["ActiveName"].ToString () + "%", DbType.String );
                    }
                }
                // A null pagination selects the unpaged FindList overload. Otherwise the paged
                // overload runs with the same SQL and parameters.
                if (pagination == null)
                {
                    return this.BaseRepository ("WSDataLink").FindList<CouponMainEntity> ( strSql.ToString (), dbParam );
                }
                else
                {
                    return this.BaseRepository ("WSDataLink").FindList<CouponMainEntity> ( strSql.ToString (), dbParam, pagination );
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
                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }
        public CouponMainEntity GetEntity ( string keyValue )
        {
            try
            {
                var strSql = new StringBuilder ();
                strSql.Append ( "SELECT " );
                strSql.Append ( fieldSql );
                strSql.Append ( " FROM Store_CouponMain t(nolock) where 1=1 and CouponMainId=@keyValue " );
                // keyValue is bound through the anonymous object's property name, which matches
                // @keyValue. FirstOrDefault yields null when no row has that id, so a missing
                // coupon reaches the caller as null, not as an exception.
                return this.BaseRepository ("WSDataLink").FindList<CouponMainEntity> ( strSql.ToString (), new { keyValue } ).FirstOrDefault ();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {

                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }
        #endregion
        #region 提交数据
        public void DeleteEntity ( string keyValue )
        {
            try
            {
                // Deletes the rows matching CouponMainId == keyValue from the table mapped to
                // CouponMainEntity. No campaign, restriction or configuration row is touched here.
                this.BaseRepository ("WSDataLink").Delete<CouponMainEntity> ( t => t.CouponMainId == keyValue );
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }
        public void SaveEntity ( string keyValue, CouponMainEntity entity )
        {
            try
            {
                // A non-empty keyValue means update, and Modify receives the key before Update. A
                // null or "" key means insert, with Create called first.
                if (!string.IsNullOrEmpty ( keyValue ))
                {
                    entity.Modify ( keyValue );
                    this.BaseRepository ("WSDataLink").Update ( entity );
                }
                else
                {
                    entity.Create ();
                    this.BaseRepository ("WSDataLink").Insert ( entity );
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
                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }

        /// <summary>
        /// 保存到活动
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int SaveActiveMainModel ( ActiveMainModel data )
        {
            // The transaction is opened on a fresh RepositoryFactory, not on this instance. Every
            // write below goes through db, so one Commit or Rollback covers them all.
            var db = new RepositoryFactory ().BaseRepository ("WSDataLink").BeginTrans ();
            try
            {

                // Each part of data is checked separately with IsEmpty. Later parts copy ids from
                // earlier ones, which is why the coupon is written first, then the campaign, then
                // the restriction, then the configurations.
                var activeCenterEntity = data?.ActivityCenterEntity;
                var couponMainEntity = data?.CouponMainEntity;
                var couponRoleEntity = data?.CouponRoleEntity;
                var couponConfigsEntitys = data?.CouponConfigs;
                var couponConfigsAdd = new List<CouponConfigEntity> ();
                var couponConfigsUp = new List<CouponConfigEntity> ();
                #region 操作优惠券.保存优惠券
                if (!couponMainEntity.IsEmpty ())
                {
                    // An empty CouponMainId marks a new coupon. Create runs before the insert, and
                    // the CouponMainId the entity holds afterwards is what the sections below copy
                    // into the other rows. CouponKey gets a fresh value from Str.GenUniqueNo0Text
                    // only on this path.
                    if (couponMainEntity.CouponMainId.IsEmpty ())
                    {
                        couponMainEntity.Create ();
                        couponMainEntity.CouponKey = Str.GenUniqueNo0Text ();
                        db.Insert<CouponMainEntity> ( couponMainEntity );

                        db.SaveChanges ();
                    }
                    else
                    {
                        // An existing coupon is updated as sent, with CouponKey left as the caller
                        // supplied it.
                        db.Update<CouponMainEntity> ( couponMainEntity );
                    }
                }
                #endregion

                #region 操作优惠券.保存活动
                if (!activeCenterEntity.IsEmpty ())
                {
                    if (activeCenterEntity.ActivityCenterId.IsEmpty ())
                    {
                        activeCenterEntity.Create ();
                        // A new campaign is linked to the coupon handled above by copying its
                        // CouponMainId.
                        activeCenterEntity.CouponMainId = couponMainEntity.CouponMainId;
                        db.Insert<ActivityCenterEntity> ( activeCenterEntity );

                        db.SaveChanges ();
                    }
                    else
                    {
                        db.Update<ActivityCenterEntity> ( activeCenterEntity );
                    }
                }
                #endregion

                #region 操作优惠券.保存限制信息表
                if (!couponRoleEntity.IsEmpty ())
                {
                    if (couponRoleEntity.CouponRoleId.IsEmpty ())
                    {
                        couponRoleEntity.Create ();
                        couponRoleEntity.CouponMainId = couponMainEntity.CouponMainId;
                        // The restriction row points at both the coupon and the campaign, so both
                        // sections above must have settled their ids first.
                        couponRoleEntity.ActivityCenterId = activeCenterEntity.ActivityCenterId;
                        db.Insert<CouponRoleEntity> ( couponRoleEntity );

                        db.SaveChanges ();
                    }
                    else
                    {
                        db.Update<CouponRoleEntity> ( couponRoleEntity );
                    }
                }
                #endregion

                #region 操作优惠券.保存优惠券配置信息
                if (couponConfigsEntitys.IsNotEmptyList ())
                {
                    var couponConfigsEntityTmp = new CouponConfigEntity ();
                    foreach (var model in couponConfigsEntitys)
                    {
                        // Each incoming config is copied into a fresh entity with
                        // CommonMethod.Mapper. Create and the id assignments below then act on the
                        // copy, not on the caller's object.
                        couponConfigsEntityTmp = new CouponConfigEntity ();
                        CommonMethod.Mapper<CouponConfigEntity, CouponConfigEntity> ( model, ref couponConfigsEntityTmp );
                        // A config that already has a CouponConfigId is queued for update. One
                        // without an id gets Create and is tied to this coupon and restriction.
                        // For example, two new tiers and one existing tier give couponConfigsAdd a
                        // count of 2 and couponConfigsUp a count of 1.
                        if (model.CouponConfigId.IsNotEmpty ())
                        {
                            couponConfigsUp.Add ( couponConfigsEntityTmp );
                        }
                        else
                        {
                            couponConfigsEntityTmp.Create ();
                            couponConfigsEntityTmp.CouponMainId = couponMainEntity.CouponMainId;
                            couponConfigsEntityTmp.CouponRoleId = couponRoleEntity.CouponRoleId;
                            couponConfigsAdd.Add ( couponConfigsEntityTmp );
                        }
                    }
                    // Inserts and updates are sent as two batches once sorting is done, each only
                    // when its list has items.
                    if (couponConfigsAdd.IsNotEmptyList ())
                    {
                        db.Insert ( couponConfigsAdd );
                    }
                    if (couponConfigsUp.IsNotEmptyList ())
                    {
                        db.Update ( couponConfigsUp );
                    }
                }
                #endregion

                // Reached only when every write above succeeded. 1 is the only value returned, and
                // failures surface as exceptions.
                db.Commit ();
                return 1;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, any exception here, ExceptionEx included, is rolled
                // back, logged through Utils.Info under "SaveActiveMainModel" with its message,
                // and then wrapped.
                db.Rollback ();
                Utils.Info ( "SaveActiveMainModel", ex.Message );
                throw ExceptionEx.ThrowServiceException ( ex, "" );
            }
        }
        #endregion
        #region 获取数据

        /// <summary>
        /// Same filters as GetPageList plus a single CouponMainId, with pagination optional.
        /// </summary>
        public IEnumerable<CouponMainEntity> GetCouponMainPageList ( string queryJson, Pagination pagination = null )
        {
            try
            {
                var strSql = new StringBuilder ();
                var dbParam = new DynamicParameters ( new { } );
                // ValidFrom, ValidTo, CreateDate and ModifyDate come back as text, using CONVERT
                // style 20, in the form yyyy-mm-dd hh:mi:ss. DateMark is not selected here, unlike
                // fieldSql.
                strSql.Append ( " SELECT t.CouponMainId,t.CustomerId,t.CouponKey,t.CouponName,t.DiscountType,t.IsLimit,t.PriorityLevel,t.Stackable,t.TotalQuantity,t.TotalAmount," +
"CONVERT(varchar(30), t.ValidFrom, 20) ValidFrom,CONVERT(varchar(30), t.ValidTo, 20) ValidTo,t.ValidDay,t.ConditionJson,t.SortCode,t.Remark,t.EnabledMark,t.DeleteMark," +
"CONVERT(varchar(30), t.CreateDate, 20) CreateDate,t.CreateUserId,t.CreateUserName,CONVERT(varchar(30), t.ModifyDate, 20) ModifyDate,t.ModifyUserId,t.ModifyUserName FROM Store_CouponMain t where 1=1 " );
                if (!queryJson.IsEmpty ())
                {
                    var dp = queryJson.ToJObject ();
                    // Combines with CouponMainIds below by AND, so when both are given the single
                    // id must also be in the list.
                    if (dp["CouponMainId"].IsNotEmpty ())
                    {
                        strSql.Append ( " and t.CouponMainId=@CouponMainId " );
                        dbParam.Add ( "CouponMainId", dp["CouponMainId"].ToString (), DbType.String );
                    }
                    if (dp["CustomerId"].IsNotEmpty ())
                    {
                        strSql.Append ( " AND t.CustomerId=@CustomerId " );
                        dbParam.Add ( "CustomerId", dp["CustomerId"].ToString (), DbType.String );
                    }
                    if (dp["CouponMainIds"].IsNotEmpty ())
                    {
                        var _CouponMainIds = dp["CouponMainIds"].ToString ().Split ( ',' ).ToList ();
                        strSql.Append ( " AND t.CouponMainId in @CouponMainIds " );
                        dbParam.Add ( "CouponMainIds", _CouponMainIds );
                    }
                }
                if (pagination == null)
                {
                    return this.BaseRepository ("WSDataLink").FindList<CouponMainEntity> ( strSql.ToString (), dbParam );
                }
                else
                {
                    return this.BaseRepository ("WSDataLink").FindList<CouponMainEntity> ( strSql.ToString (), dbParam, pagination );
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
                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }
        public IEnumerable<ResActivityCouponConfigModel> GetActiveCouponConfigList ( string queryJson, Pagination pagination )
        {
            try
            {
                var strSql = new StringBuilder ();
                var dbParam = new DynamicParameters ( new { } );
                // Rooted at Store_ActivityCenter with LEFT JOINs, so a campaign appears even with
                // no coupon, restriction or configuration. A coupon with several configuration or
                // restriction rows yields one result row per combination.
                strSql.Append ( " SELECT t.ActivityCenterId,a.CouponMainId,a.CustomerId,a.CouponKey,a.CouponName,a.DiscountType,a.IsLimit,a.PriorityLevel,a.Stackable,a.TotalQuantity,a.TotalAmount," +
"a.DateMark,CONVERT(varchar(30), a.ValidFrom, 20) ValidFrom,CONVERT(varchar(30), a.ValidTo, 20) ValidTo,a.ValidDay,a.ConditionJson,a.SortCode,a.Remark,t.EnabledMark,t.DeleteMark," +
@"t.CreateDate,t.CreateUserId,t.CreateUserName,CONVERT(varchar(30), a.ModifyDate, 20) ModifyDate,a.ModifyUserId,a.ModifyUserName 
                 ,t.ActiveName,t.ActivityStartDate,t.ActivityEndDate
                 ,b.CouponRoleId,b.PriceAddIds,b.ProductCategoryIds,b.ConsumerTags,b.DistributionType,b.ConditionValue
                 ,c.CouponConfigId,c.Amount,c.ConditionMinAmount
                 FROM Store_ActivityCenter t 
                 LEFT JOIN dbo.Store_CouponMain a ON t.CouponMainId=a.CouponMainId
                 LEFT JOIN dbo.Store_CouponRole b ON b.CouponMainId=a.CouponMainId
                 LEFT JOIN dbo.Store_CouponConfig c ON c.CouponMainId=t.CouponMainId
                 WHERE 1=1   " );
                if (!queryJson.IsEmpty ())
                {
                    var dp = queryJson.ToJObject ();
                    if (dp["CouponMainId"].IsNotEmpty ())
                    {
                        strSql.Append ( " and a.CouponMainId=@CouponMainId " );
                        dbParam.Add ( "CouponMainId", dp["CouponMainId"].ToString (), DbType.String );
                    }
                    if (dp["ActivityCenterId"].IsNotEmpty ())
                    {
                        strSql.Append ( " AND t.ActivityCenterId=@ActivityCenterId " );
                        dbParam.Add ( "ActivityCenterId", dp["ActivityCenterId"].ToString (), DbType.String );
                    }
                    if (dp["CustomerId"].IsNotEmpty ())
                    {
                        // This filter refers to its column through alias t, which here is
                        // Store_ActivityCenter.
                        strSql.Append ( " AND t.CustomerId=@CustomerId " );
                        dbParam.Add ( "CustomerId", dp["CustomerId"].ToString (), DbType.String );
                    }
                    if (!dp["DistributionType"].IsEmpty ())
                    {
                        strSql.Append ( " AND b.DistributionType=@DistributionType " );
                        dbParam.Add ( "DistributionType", dp["DistributionType"].ToString () );
                    }
                    if (!dp["EnabledMark"].IsEmpty ())
                    {
                        strSql.Append ( " AND t.EnabledMark=@EnabledMark " );
                        dbParam.Add ( "EnabledMark", dp["EnabledMark"].ToString () );
                    }
                    if (dp["SearchString"].IsNotEmpty ())
                    {
                        var _SearchString = dp["SearchString"].ToString ();
                        strSql.Append ( " AND (a.CouponName like @SearchString OR t.Remark like @SearchString )" );
                        dbParam.Add ( "SearchString", "%" + _SearchString + "%", DbType.String );
                    }
                    // ConditionValue is matched as one item of the comma-separated
                    // b.ConditionValue. For "5", the four tests accept "5,7", "3,5,7", "3,5" and
                    // "5", but not "15,7" or "3,57".
                    if (dp["ConditionValue"].IsNotEmpty ())
                    {
                        strSql.Append ( " AND (b.ConditionValue like @ConditionValue + ',%'  or b.ConditionValue like '%,' + @ConditionValue + ',%' or " +
                            " b.ConditionValue like '%,' + @ConditionValue  or b.ConditionValue = @ConditionValue ) " );
                        dbParam.Add ( "ConditionValue", dp["ConditionValue"].ToString (), DbType.String );
                        // The consumer filter applies only together with ConditionValue. It keeps
                        // campaigns running now (start at or before GETDATE(), end after it). It
                        // keeps coupons with DateMark 1 whose ValidTo is still ahead, or with
                        // DateMark 2. It keeps enabled campaigns only. It drops configuration rows
                        // for which Store_Coupon already holds a coupon of this consumer.
                        if (dp["ConsumerMainId"].IsNotEmpty ())
                        {
                            var _ConsumerMainId = dp["ConsumerMainId"].ToString ();
                            strSql.Append ( " AND ( t.ActivityStartDate<=GETDATE() AND t.ActivityEndDate >GETDATE() AND ((a.DateMark=1 and a.ValidTo>GETDATE() or (a.DateMark=2 )) ) ) " );
                            strSql.Append ( " AND ( NOT EXISTS(SELECT * FROM dbo.Store_Coupon d (NOLOCK) WHERE d.CouponConfigId=c.CouponConfigId AND d.ConsumerMainId=@ConsumerMainId ) AND t.EnabledMark=1 ) " );
                            dbParam.Add ( "ConsumerMainId", _ConsumerMainId, DbType.String );
                        }
                    }
                    if (dp["CouponMainIds"].IsNotEmpty ())
                    {
                        var _CouponMainIds = dp["CouponMainIds"].ToString ().Split ( ',' ).ToList ();
                        strSql.Append ( " AND a.CouponMainId in @CouponMainIds " );
                        dbParam.Add ( "CouponMainIds", _CouponMainIds );
                    }
                    if (dp["CouponConfigIds"].IsNotEmpty ())
                    {
                        // CouponConfigIds narrows the result to given configuration rows, split
                        // and expanded like CouponMainIds.
                        var _CouponConfigIds = dp["CouponConfigIds"].ToString ().Split ( ',' ).ToList ();
                        strSql.Append ( " AND c.CouponConfigId in @CouponConfigIds " );
                        dbParam.Add ( "CouponConfigIds", _CouponConfigIds );
                    }
                }
                if (pagination == null)
                {
                    return this.BaseRepository ("WSDataLink").FindList<ResActivityCouponConfigModel> ( strSql.ToString (), dbParam );
                }
                else
                {
                    return this.BaseRepository ("WSDataLink").FindList<ResActivityCouponConfigModel> ( strSql.ToString (), dbParam, pagination );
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
                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }
        public IEnumerable<ResActivityCouponConfigModel> GetConsumerCouponConfigList ( string queryJson, Pagination pagination )
        {
            try
            {
                var strSql = new StringBuilder ();
                var dbParam = new DynamicParameters ( new { } );
                // Rooted at Store_Coupon, the issued coupons. Each row joins its configuration,
                // the coupon definition, the restriction and, through the restriction's
                // ActivityCenterId, the campaign. Amount comes from the issued coupon t, because
                // c.Amount follows a SQL "--" and is commented out. Remark comes from the campaign
                // d.
                strSql.Append ( @" SELECT t.CouponId,t.CouponNo,t.Amount,CONVERT(varchar(30), t.ExpirationDate, 20) ExpirationDate,t.UseMark,t.ExpirationMark,
                a.CouponMainId,a.CustomerId,a.CouponKey,a.CouponName,a.DiscountType,a.IsLimit,a.PriorityLevel,a.Stackable,a.TotalQuantity,a.TotalAmount," +
"a.DateMark,CONVERT(varchar(30), a.ValidFrom, 20) ValidFrom,CONVERT(varchar(30), a.ValidTo, 20) ValidTo,a.ValidDay,a.ConditionJson,a.SortCode,d.Remark,t.EnabledMark,t.DeleteMark," +
@"t.CreateDate,t.CreateUserId,t.CreateUserName,CONVERT(varchar(30), a.ModifyDate, 20) ModifyDate,a.ModifyUserId,a.ModifyUserName 
                 ,d.ActivityCenterId,d.ActiveName,d.ActivityStartDate,d.ActivityEndDate
                 ,b.CouponRoleId,b.PriceAddIds,b.ProductCategoryIds,b.ConsumerTags,b.DistributionType,b.ConditionValue
                 ,c.CouponConfigId,c.ConditionMinAmount--,c.Amount
                 FROM Store_Coupon t 
                 LEFT JOIN dbo.Store_CouponConfig c ON c.CouponConfigId=t.CouponConfigId
                 LEFT JOIN dbo.Store_CouponMain a ON a.CouponMainId=c.CouponMainId
                 LEFT JOIN dbo.Store_CouponRole b ON b.CouponMainId=a.CouponMainId
				 LEFT JOIN dbo.Store_ActivityCenter d ON b.ActivityCenterId=d.ActivityCenterId
                 WHERE 1=1 " );
                if (!queryJson.IsEmpty ())
                {
                    var dp = queryJson.ToJObject ();
                    if (dp["CouponMainId"].IsNotEmpty ())
                    {
                        strSql.Append ( " and a.CouponMainId=@CouponMainId " );
                        dbParam.Add ( "CouponMainId", dp["CouponMainId"].ToString (), DbType.String );
                    }
                    if (dp["CustomerId"].IsNotEmpty ())
                    {
                        strSql.Append ( " AND a.CustomerId=@CustomerId " );
                        dbParam.Add ( "CustomerId", dp["CustomerId"].ToString (), DbType.String );
                    }
                    if (dp["OrderId"].IsNotEmpty ())
                    {
                        // Keeps only coupons that Store_OrderCoupon links to the given OrderId.
                        strSql.Append ( " AND EXISTS (SELECT * FROM dbo.Store_OrderCoupon e(NOLOCK) WHERE e.CouponId=t.CouponId AND e.OrderId =@OrderId) " );
                        dbParam.Add ( "OrderId", dp["OrderId"].ToString (), DbType.String );
                    }
                    if (!dp["DistributionType"].IsEmpty ())
                    {
                        strSql.Append ( " AND b.DistributionType=@DistributionType " );
                        dbParam.Add ( "DistributionType", dp["DistributionType"].ToString () );
                    }
                    if (!dp["UseMark"].IsEmpty ())
                    {
                        strSql.Append ( " AND t.UseMark=@UseMark " );
                        dbParam.Add ( "UseMark", dp["UseMark"].ToString () );
                    }
                    if (!dp["ExpirationMark"].IsEmpty ())
                    {
                        strSql.Append ( " AND t.ExpirationMark=@ExpirationMark " );
                        dbParam.Add ( "ExpirationMark", dp["ExpirationMark"].ToString () );
                    }
                    if (!dp["EnabledMark"].IsEmpty ())
                    {
                        strSql.Append ( " AND t.EnabledMark=@EnabledMark " );
                        dbParam.Add ( "EnabledMark", dp["EnabledMark"].ToString () );
                    }
                    if (dp["SearchString"].IsNotEmpty ())
                    {
                        var _SearchString = dp["SearchString"].ToString ();
                        // SearchString here checks a.Remark, the coupon definition's remark, while
                        // the selected Remark column is the campaign's d.Remark.
                        strSql.Append ( " AND (a.CouponName like @SearchString OR a.Remark like @SearchString )" );
                        dbParam.Add ( "SearchString", "%" + _SearchString + "%", DbType.String );
                    }

                    if (dp["ConsumerMainId"].IsNotEmpty ())
                    {
                        var _ConsumerMainId = dp["ConsumerMainId"].ToString ();
                        // Here ConsumerMainId keeps only coupons held by that consumer. In
                        // GetActiveCouponConfigList it instead excludes configurations that
                        // consumer already holds.
                        strSql.Append ( " AND t.ConsumerMainId=@ConsumerMainId " );
                        dbParam.Add ( "ConsumerMainId", _ConsumerMainId, DbType.String );
                    }
                    if (dp["CouponConfigIds"].IsNotEmpty ())
                    {
                        var _CouponConfigIds = dp["CouponConfigIds"].ToString ().Split ( ',' ).ToList ();
                        strSql.Append ( " AND c.CouponConfigId in @CouponConfigIds " );
                        dbParam.Add ( "CouponConfigIds", _CouponConfigIds );
                    }
                    if (dp["CouponIds"].IsNotEmpty ())
                    {
                        var _CouponIds = dp["CouponIds"].ToString ().Split ( ',' ).ToList ();
                        strSql.Append ( " AND t.CouponId in @CouponIds " );
                        dbParam.Add ( "CouponIds", _CouponIds );
                    }
                }
                if (pagination == null)
                {
                    return this.BaseRepository ("WSDataLink").FindList<ResActivityCouponConfigModel> ( strSql.ToString (), dbParam );
                }
                else
                {
                    return this.BaseRepository ("WSDataLink").FindList<ResActivityCouponConfigModel> ( strSql.ToString (), dbParam, pagination );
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
                    throw ExceptionEx.ThrowServiceException ( ex, "" );
                }
            }
        }
        #endregion
    }
}
