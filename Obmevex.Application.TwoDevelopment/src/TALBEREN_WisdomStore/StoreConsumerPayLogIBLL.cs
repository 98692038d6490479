/*
 * Declares read and write operations over ConsumerPayLogEntity. It adds a second paged query that
 * takes a typed ReqPlusOrderList request instead of a filter string and returns
 * ResOrderPayLogModel rows.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Application.Organization;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreConsumerPayLogIBLL
    {
        IEnumerable<ConsumerPayLogEntity> GetList(string queryJson);

        /// <summary>
        /// Returns IEnumerable&lt;object&gt;, so paged rows are untyped and callers cannot rely on
        /// ConsumerPayLogEntity members.
        /// </summary>
        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);

        ConsumerPayLogEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ConsumerPayLogEntity entity);

        /// <summary>
        /// Takes the request object first and paging second, the reverse of GetPageList's order.
        /// </summary>
        IEnumerable<ResOrderPayLogModel> GetPayLogPageList(ReqPlusOrderList data, Pagination pagination);
    }
}
