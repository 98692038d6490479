using Newtonsoft.Json;
using System.Threading.Tasks;

namespace obmevex.webapi.Controllers.Other
{
    /// <summary>
    /// Stand-in for the electronic shelf tag and LED device: no device is attached, so it hands out a
    /// local token and store id and reports each refresh as done (code 200) without driving anything.
    /// </summary>
    public class ElectronicTagInterface : IElectronicTagInterface
    {
        public Task<string> GetToken()
        {
            return Task.FromResult("local-tag-token");
        }
        public Task<string> GetStoreId(string token)
        {
            return Task.FromResult("local-store");
        }
        public void GetAllTagDatas()
        {
        }
        public void Led(string token, string macAddress, string storeId)
        {
        }
        public Task<string> batchUpdateBrush(string token, string storeID, ComeMaterialRecordController.XCElectrialTag tag)
        {
            return Task.FromResult(JsonConvert.SerializeObject(new { code = 200, msg = "tag " + tag.id + " refreshed (no device)", Data = new object[0] }));
        }
    }
}
