/*
 * Exposes invoice reads, deletion and saving by passing each call straight to one InvoiceService
 * created with the object. It returns that service's tasks and results unchanged and adds no
 * checks, logic or state of its own.
 */
using evtelio.autofac.extension;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class InvoiceBLL : BLLBase, IInvoiceBLL
    {
        /// <summary>
        /// Created with `new` when the BLL is constructed, so all five methods share this one
        /// service instance.
        /// </summary>
        private readonly InvoiceService invoiceService = new InvoiceService();

        #region 实现获取数据
        public Task<IEnumerable<Lr_crm_invoiceEntity>> GetList(string queryJson)
        {
            return invoiceService.GetList(queryJson);
        }
        public Task<IEnumerable<Lr_crm_invoiceEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return invoiceService.GetPageList(pagination, queryJson);
        }
        public Task<Lr_crm_invoiceEntity> GetEntity(string keyValue)
        {
            return invoiceService.GetEntity(keyValue);
        }
        #endregion

        #region 实现添加修改
        public async Task Delete(string keyValue)
        {
            await invoiceService.Delete(keyValue);
        }
        /// <summary>
        /// A null or empty keyValue means insert and anything else means update of that key; the
        /// returned string is the key the row was saved under.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Lr_crm_invoiceEntity lr_crm_invoiceEntity)
        {
            return await invoiceService.SaveEntity(keyValue, lr_crm_invoiceEntity);
        }
        #endregion
    }
}
