/*
 * Implements IProductAndChannelBLL for product-to-channel mappings by forwarding every call to a
 * single ProductAndChannelService created with the object, awaiting it and returning its result
 * unchanged. Nothing is checked or transformed at this layer, so query parsing, key generation and
 * deletion follow the rules of the service.
 */
using Dapper;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：业务类:产品和通道对应表
    /// </summary>
    public class ProductAndChannelBLL : BLLBase, IProductAndChannelBLL
    {
        /// <summary>
        /// One service per BLL instance, reused by every method; the class holds no other state.
        /// </summary>
        private readonly ProductAndChannelService productAndChannelService = new ProductAndChannelService();

        #region 获取数据

        public async Task<IEnumerable<Dl_mm_productandchannelEntity>> GetList(string queryJson)
        {
            return await productAndChannelService.GetList(queryJson);
        }

        public async Task<IEnumerable<Dl_mm_productandchannelEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await productAndChannelService.GetPageList(pagination, queryJson);
        }

        public async Task<Dl_mm_productandchannelEntity> GetEntity(string keyValue)
        {
            return await productAndChannelService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据

        public async Task Delete(string keyValue)
        {
            await productAndChannelService.Delete(keyValue);
        }

        /// <summary>
        /// keyValue decides insert versus update inside the service, and the returned string is the
        /// id the service used.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_productandchannelEntity dl_mm_productandchannelEntity)
        {
            return await productAndChannelService.SaveEntity(keyValue, dl_mm_productandchannelEntity);
        }
        #endregion
    }
}
