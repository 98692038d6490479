/*
 * Exposes list, page, single-row, delete and save operations on promoter relations. Each one
 * forwards to ClientPromoterRelationService and runs through Run. Run lets an ExceptionEx pass
 * unchanged and wraps any other exception via ExceptionEx.ThrowBusinessException.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 导购（推广员）与客户的关系
    /// </summary>
    public class ClientPromoterRelationBLL : ClientPromoterRelationIBLL
    {
        private ClientPromoterRelationService clientPromoterRelationService = new ClientPromoterRelationService();

        public IEnumerable<PromoterRelationEntity> GetList(string queryJson)
        {
            // Passing null pagination makes the service return the whole filtered list without
            // paging.
            return Run(() => clientPromoterRelationService.GetList(queryJson, null));
        }

        public IEnumerable<PromoterRelationEntity> GetPageList(Pagination pagination, string queryJson)
        {
            return Run(() => clientPromoterRelationService.GetList(queryJson, pagination));
        }

        public PromoterRelationEntity GetEntity(string keyValue)
        {
            return Run(() => clientPromoterRelationService.GetEntity(keyValue));
        }

        public void DeleteEntity(string keyValue)
        {
            // The lambda returns 0 only to fit Run's Func<T> shape, and the value is discarded.
            Run(() => { clientPromoterRelationService.DeleteEntity(keyValue); return 0; });
        }

        public void SaveEntity(string keyValue, PromoterRelationEntity entity)
        {
            Run(() => { clientPromoterRelationService.SaveEntity(keyValue, entity); return 0; });
        }

        private static T Run<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (Exception ex)
            {
                // throw; rethrows without resetting the stack trace and keeps an ExceptionEx from
                // being wrapped a second time.
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
    }
}
