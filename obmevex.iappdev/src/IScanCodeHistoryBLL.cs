/*
 * Declares async list, page, get, delete and save members for Cw_scan_historyEntity records.
 * Unlike the other interfaces here, its keys are int? rather than strings.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    //// 描    述：个人扫码历史业务处理层
    public interface IScanCodeHistoryBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Cw_scan_historyEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Cw_scan_historyEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// The nullable int key lets callers pass null, and the implementation decides how null is
        /// handled.
        /// </summary>
        Task<Cw_scan_historyEntity> GetEntity(int? keyValue);
        Task Delete(int? keyValue);
        Task<string> SaveEntity(int? keyValue, Cw_scan_historyEntity cw_scan_historyEntity);
    }
}
