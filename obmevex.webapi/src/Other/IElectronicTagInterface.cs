/*
 * Declares electronic-tag operations: GetToken and GetStoreId return strings asynchronously, and
 * GetStoreId, Led and batchUpdateBrush each take a token string.
 */
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers.Other
{
    public interface IElectronicTagInterface
    {
        Task<string> GetToken();
        Task<string> GetStoreId(string token);
        void GetAllTagDatas();

        void Led(string token, string macAddress, string storeId);
        Task<string> batchUpdateBrush(string token, string storeID, ComeMaterialRecordController.XCElectrialTag tag);
    }
}
