/*
 * Passes each product library call straight through to ProductLineInfoService and returns its
 * result unchanged, adding no checks or logic of its own while implementing IProductLineInfoBLL.
 */
using evtelio.autofac.@extension;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：产品库服务类
    /// </summary>
    public class ProductLineInfoBLL : BLLBase, IProductLineInfoBLL
    {
        #region 属性 构造函数
        /// <summary>
        /// One service instance is created with each BLL object and kept for its lifetime; all five
        /// methods share it.
        /// </summary>
        private readonly ProductLineInfoService productLineInfoService = new ProductLineInfoService();
        #endregion

        #region 获取数据
        public async Task<IEnumerable<Dl_em_productlineinfoEntity>> GetList(string queryJson)
        {
            return await productLineInfoService.GetList(queryJson);
        }

        public async Task<IEnumerable<Dl_em_productlineinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await productLineInfoService.GetPageList(pagination, queryJson);
        }

        public async Task<Dl_em_productlineinfoEntity> GetEntity(string keyValue)
        {
            return await productLineInfoService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await productLineInfoService.Delete(keyValue);
        }

        /// <summary>
        /// Key handling is left to the service: an empty keyValue inserts, otherwise the entity is
        /// updated under keyValue, and the key used is returned.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_em_productlineinfoEntity dl_em_productlineinfoEntity)
        {
            return await productLineInfoService.SaveEntity(keyValue, dl_em_productlineinfoEntity);
        }
        #endregion
    }
}
