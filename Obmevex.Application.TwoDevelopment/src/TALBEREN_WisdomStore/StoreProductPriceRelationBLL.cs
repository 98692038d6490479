/*
 * Maps rows of Store_ProductPriceRelation to ProductPriceRelationEntity.
 * StoreProductPriceRelationBLL exposes list, paged, single-row, delete and save operations that
 * each pass straight to StoreProductPriceRelationService. Exceptions that are not ExceptionEx are
 * wrapped with ExceptionEx.ThrowBusinessException, while ExceptionEx instances are rethrown
 * unchanged with their stack trace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore{
    /// <summary>
    /// The Table and Column attributes bind the class to Store_ProductPriceRelation and each
    /// property to its upper-case column name, so the column names do not follow property renames.
    /// </summary>
    [Table("Store_ProductPriceRelation")]
    public class ProductPriceRelationEntity {
        [Column("PRODUCTPRICERELATIONID")]
        public string ProductPriceRelationId {get ;set ;}
        [Column("PRICEADDID")]
        public string PriceAddId {get ;set ;}
        [Column("PRICEMECHANISMID")]
        public string PriceMechanismId {get ;set ;}
        [Column("GOLDTYPEID")]
        public string GoldTypeId {get ;set ;}
        [Column("CLASSIFICATIONID")]
        public string ClassificationId {get ;set ;}
        [Column("PARAMETERA")]
        public string ParameterA {get ;set ;}
        [Column("PARAMETERB")]
        public string ParameterB {get ;set ;}
        [Column("PARAMETERC")]
        public string ParameterC {get ;set ;}
        [Column("ENABLEDMARK")]
        public int? EnabledMark {get ;set ;}
        [Column("DELETEMARK")]
        public int? DeleteMark {get ;set ;}
        [Column("CREATEDATE")]
        public DateTime? CreateDate {get ;set ;}
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate {get ;set ;}
        /// <summary>
        /// Prepares a new row. It sets a fresh Guid string as id, the local time as CreateDate, and
        /// EnabledMark 1 with DeleteMark 0. These marks and CreateDate are set only here, not in
        /// Modify.
        /// </summary>
        public void Create()
        {
            this.ProductPriceRelationId=Guid.NewGuid().ToString();
            this.CreateDate=DateTime.Now;
            this.EnabledMark=1;
            this.DeleteMark=0;
        }
        /// <summary>
        /// Prepares an update. The id is overwritten with keyValue, whatever the body held, and
        /// ModifyDate is stamped. CreateDate is left as given.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ProductPriceRelationId=keyValue;
            this.ModifyDate=DateTime.Now;
        }
    }
    public class StoreProductPriceRelationBLL:StoreProductPriceRelationIBLL{
        /// <summary>
        /// One service instance is created with each BLL object and shared by all of its methods.
        /// </summary>
        private StoreProductPriceRelationService storeProductPriceRelationService=new StoreProductPriceRelationService ();
        #region 获取数据
        public IEnumerable<ProductPriceRelationEntity> GetList(string queryJson )
        {
            try
            {
                return storeProductPriceRelationService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // An ExceptionEx raised below passes through the branch above unchanged, so
                    // only other exceptions are wrapped here as business exceptions.
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        public IEnumerable<ProductPriceRelationEntity> GetPageList(Pagination pagination, string queryJson )
        {
            try
            {
                return storeProductPriceRelationService.GetPageList(pagination,queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        public ProductPriceRelationEntity GetEntity(string keyValue)
        {

            try
            {
                 return storeProductPriceRelationService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        #endregion
        #region 提交数据
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeProductPriceRelationService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        public void SaveEntity(string keyValue, ProductPriceRelationEntity entity)
        {
            try
            {
                storeProductPriceRelationService.SaveEntity( keyValue,  entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }

        }
        #endregion
    }
}
