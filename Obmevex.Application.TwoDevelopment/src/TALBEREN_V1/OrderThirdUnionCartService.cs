/*
 * Stores and reads shopping-cart rows for the third-union order flow in the
 * Client_OrderThirdUnionCart table. OrderThirdUnionCartEntity maps each property to a column and
 * sets its own key and timestamps through Create or Modify, which SaveEntity calls before it
 * inserts or updates. V1OrderThirdUnionCartService builds its SELECT text from one shared column
 * list and sends every statement through BaseRepository with the same connection name. The
 * client-scoped list and the batch delete bind the client ID and each cart ID as named Dapper
 * parameters instead of writing those values into the SQL text. The five key-based methods rethrow
 * an ExceptionEx unchanged and wrap any other exception once, while the two client-scoped methods
 * let exceptions pass as raised.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{

    /// <summary>
    /// Maps one cart line to Client_OrderThirdUnionCart, with each Column attribute naming the
    /// stored column. Every value-type property is nullable, so a NULL column reads back as null
    /// rather than as 0 or a default date.
    /// </summary>
    [Table("Client_OrderThirdUnionCart")]
    public class OrderThirdUnionCartEntity
    {
        /// <summary>
        /// 购物车ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CARTID")]
        public string CartId { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CLIENTID")]
        public string ClientId { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PRODUCTID")]
        public string ProductId { get; set; }
        /// <summary>
        /// 渠道ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CHANNELID")]
        public string ChannelId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOODSNAME")]
        public string GoodsName { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOODSNO")]
        public string GoodsNo { get; set; }
        /// <summary>
        /// 条形码
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("BARCODE")]
        public string Barcode { get; set; }
        /// <summary>
        /// 主图(封面图片)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        /// <summary>
        /// 挽回期(天)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("DURATIONDAY")]
        public int? DurationDay { get; set; }
        /// <summary>
        /// 商品材质ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOLDTYPEID")]
        public string GoldTypeId { get; set; }
        /// <summary>
        /// 金料重量
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOLDWEIGHT")]
        public decimal? GoldWeight { get; set; }
        /// <summary>
        /// 金价ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOLDPRICEID")]
        public string GoldPriceId { get; set; }
        /// <summary>
        /// 销售金料单价
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("SALEGOLDPRICEUNIT")]
        public decimal? SaleGoldPriceUnit { get; set; }
        /// <summary>
        /// 金料单价
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOLDPRICEUNIT")]
        public decimal? GoldPriceUnit { get; set; }
        /// <summary>
        /// 金价更新时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOLDPRICEUPDATETIME")]
        public DateTime? GoldPriceUpdateTime { get; set; }
        /// <summary>
        /// 商品数量（现金购买）
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("QUANTITY")]
        public int? Quantity { get; set; }
        /// <summary>
        /// 商品批发价格
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOODSSUPPLIERPRICE")]
        public decimal? GoodsSupplierPrice { get; set; }
        /// <summary>
        /// 商品销售价格
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GOODSSALEPRICE")]
        public decimal? GoodsSalePrice { get; set; }
        /// <summary>
        /// 商品属性字符串组
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PARAMETERSTRING")]
        public string ParameterString { get; set; }
        /// <summary>
        /// 定制参数
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PARAMETERCUSTOM")]
        public string ParameterCustom { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("NOTE")]
        public string Note { get; set; }
        /// <summary>
        /// 关联标识
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("LINKMARK")]
        public int? LinkMark { get; set; }
        /// <summary>
        /// 关联编号
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("LINKCODE")]
        public string LinkCode { get; set; }
        /// <summary>
        /// 错误标识
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ERRORMARK")]
        public int? ErrorMark { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ERRORMSG")]
        public string ErrorMsg { get; set; }
        /// <summary>
        /// 0-正常，1-删除
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// Prepares a new row: the key becomes a fresh GUID string and CreateDate takes local time.
        /// DeleteMark and ModifyDate keep whatever the caller set, and the client-scoped GetList
        /// reads a NULL DeleteMark as 0.
        /// </summary>
        public void Create()
        {
            this.CartId = Guid.NewGuid().ToString();
            CreateDate = DateTime.Now;
        }
        /// <summary>
        /// Copies keyValue into CartId and stamps ModifyDate with local time, so the entity handed
        /// to Update carries keyValue as its key whatever CartId it held before.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.CartId = keyValue;
            ModifyDate = DateTime.Now;
        }
    }


    /// <summary>
    /// Data access for the cart table. Every query and command goes through BaseRepository with the
    /// same connection name, and each SELECT uses the column list built in the constructor.
    /// </summary>
    public class V1OrderThirdUnionCartService : RepositoryFactory
    {
        /// <summary>
        /// Column list with the alias t, set once in the constructor. Each SELECT appends it after
        /// "SELECT " and names the table t in its FROM clause, so the alias there has to stay t for
        /// these columns to resolve.
        /// </summary>
        private string fieldSql;
        public V1OrderThirdUnionCartService()
        {
            fieldSql = @"
                t.CartId,
                t.ClientId,
                t.ProductId,
                t.ChannelId,
                t.GoodsName,
                t.GoodsNo,
                t.Barcode,
                t.CoverPicture,
                t.DurationDay,
                t.GoldTypeId,
                t.GoldWeight,
                t.GoldPriceId,
                t.SaleGoldPriceUnit,
                t.GoldPriceUnit,
                t.GoldPriceUpdateTime,
                t.Quantity,
                t.GoodsSupplierPrice,
                t.GoodsSalePrice,
                t.ParameterString,
                t.ParameterCustom,
                t.Note,
                t.LinkMark,
                t.LinkCode,
                t.ErrorMark,
                t.ErrorMsg,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.ModifyDate
            ";
        }
        /// <summary>
        /// Unlike the client-scoped GetList further down, this statement has no WHERE clause, so
        /// rows of every client and every DeleteMark value come back.
        /// </summary>
        public IEnumerable<OrderThirdUnionCartEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_OrderThirdUnionCart t ");
                return this.BaseRepository("KFBaseDataLink").FindList<OrderThirdUnionCartEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with a bare throw, which keeps its stack and avoids
                // wrapping it a second time. Any other exception goes to ThrowServiceException,
                // and the exception it returns is thrown.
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
        /// Uses the same unfiltered SELECT as GetList and hands the Pagination object to FindList
        /// along with it.
        /// </summary>
        public IEnumerable<OrderThirdUnionCartEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_OrderThirdUnionCart t ");
                return this.BaseRepository("KFBaseDataLink").FindList<OrderThirdUnionCartEntity>(strSql.ToString(), pagination);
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
        public OrderThirdUnionCartEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("KFBaseDataLink").FindEntity<OrderThirdUnionCartEntity>(keyValue);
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
                // Deletes by matching CartId. The row is removed outright instead of having its
                // DeleteMark set.
                this.BaseRepository("KFBaseDataLink").Delete<OrderThirdUnionCartEntity>(t => t.CartId == keyValue);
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
        /// A non-empty keyValue means an update: Modify puts keyValue into CartId and stamps
        /// ModifyDate before Update runs. A null or empty keyValue means an insert: Create gives
        /// the entity a new GUID CartId and a CreateDate, replacing any CartId the caller set. For
        /// example, keyValue "" leads to a new GUID and then Insert.
        /// </summary>
        public void SaveEntity(string keyValue, OrderThirdUnionCartEntity entity)
        {
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("KFBaseDataLink").Update(entity);
                }
                else
                {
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
        /// <summary>
        /// 删除购物车
        /// </summary>
        /// <param name="ClientId"></param>
        /// <param name="BatchCategory">批量删除类型(1-清空购物车，2-删除节点)</param>
        /// <param name="CartIds">购物车节点集合</param>
        /// <returns></returns>
        public int DeleteEntity(string ClientId, int BatchCategory, List<string> CartIds)
        {
            // Starts from an empty parameter object. ClientId is bound for both delete forms, so
            // neither form can reach another client's rows.
            var _DParams = new DynamicParameters(new { });
            _DParams.Add("ClientId", ClientId, DbType.String);
            StringBuilder strSql = new StringBuilder();
            // BatchCategory 1 clears the client's whole cart, and any other value deletes only the
            // listed nodes. In both cases rows are removed outright, not marked through
            // DeleteMark.
            if (BatchCategory == 1)
            {
                strSql.Append(@"Delete From Client_OrderThirdUnionCart Where ClientId=@ClientId");
            }
            else if (CartIds.Count > 0)
            {
                List<string> _CartParams = new List<string>();
                // Each ID gets its own numbered parameter. For example, CartIds ["a","b"] binds
                // CartId0="a" and CartId1="b" and yields "CartId in(@CartId0,@CartId1)", so the
                // IDs never become part of the SQL text.
                for (int i = 0; i < CartIds.Count; i++)
                {
                    _DParams.Add("CartId" + i, CartIds[i], DbType.String);
                    _CartParams.Add("@CartId" + i);
                }
                strSql.Append(@"Delete From Client_OrderThirdUnionCart Where ClientId=@ClientId And CartId in(" + string.Join(",", _CartParams) + ")");
            }
            return this.BaseRepository("KFBaseDataLink").ExecuteBySql(strSql.ToString(), _DParams);
        }
        /// <summary>
        /// 查询购物车集合
        /// </summary>
        /// <param name="ClientId"></param>
        /// <param name="CartIds">购物车节点集合(传NULL则为全查)</param>
        /// <returns></returns>
        public IEnumerable<OrderThirdUnionCartEntity> GetList(string ClientId, List<string> CartIds)
        {
            var _DParams = new DynamicParameters(new { });
            _DParams.Add("ClientId", ClientId, DbType.String);
            _DParams.Add("DeleteMark", 0, DbType.Int32);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(fieldSql);
            strSql.Append(" FROM Client_OrderThirdUnionCart t");
            // ISNULL(DeleteMark,0) counts a row with a NULL DeleteMark as 0. Rows inserted through
            // Create without a DeleteMark therefore still appear here.
            strSql.Append(" Where ClientId=@ClientId And ISNULL(DeleteMark,0)=@DeleteMark");
            // A null or empty CartIds skips the extra filter and returns the client's whole
            // unmarked cart. Otherwise the same numbered-parameter IN list used by the batch
            // delete narrows the result.
            if (CartIds != null && CartIds.Count > 0)
            {
                List<string> _CartParams = new List<string>();
                for (int i = 0; i < CartIds.Count; i++)
                {
                    _DParams.Add("CartId" + i, CartIds[i], DbType.String);
                    _CartParams.Add("@CartId" + i);
                }
                strSql.Append(" And CartId in(" + string.Join(",", _CartParams) + ")");
            }
            return this.BaseRepository("KFBaseDataLink").FindList<OrderThirdUnionCartEntity>(strSql.ToString(), _DParams);
        }
    }
}
