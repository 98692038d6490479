using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace ProgramA.Tests
{
    /// <summary>
    /// One host of program A for the test classes that call it (IocManager and ConfigHelper hold one
    /// container and one configuration per process); its classes run one after another.
    /// </summary>
    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<WebApplicationFactory<Program>>
    {
        /// <summary>
        /// A client of the host signed in as a user does: admin's token from ConfirmUserInfo in the token header.
        /// </summary>
        public static HttpClient SignedIn(WebApplicationFactory<Program> factory)
        {
            var client = factory.CreateClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["account"] = "admin", ["password"] = "admin" });
            var answer = JObject.Parse(client.PostAsync("DL_MaterialRackManagement/ComeMaterialRecord/ConfirmUserInfo", form).Result.Content.ReadAsStringAsync().Result);
            client.DefaultRequestHeaders.Add("token", (string)answer["data"]);
            return client;
        }
    }

    /// <summary>
    /// The CRUD jobs of the controllers, through program A's own host against MariaDB
    /// (obmevex_mes, schema loaded by scripts/db.sh).
    /// </summary>
    [Collection("host")]
    public class CrudControllersTests
    {
        private readonly HttpClient client;

        public CrudControllersTests(WebApplicationFactory<Program> factory)
        {
            client = HostCollection.SignedIn(factory);
        }

        /// <summary>
        /// SaveForm makes a row, GetForm/GetList/GetPageList find it, SaveForm with the key changes it,
        /// DeleteForm removes it.
        /// </summary>
        [Theory]
        [InlineData("DL_MaterialRackManagement/ElecttagManage", "E_MaterialName")]
        [InlineData("DL_MaterialRackManagement/HisComeMaterialRecord", "h_MaterialName")]
        [InlineData("Dl_BasicDataManagement/MESStationManage", "m_param1")]
        [InlineData("DL_MaterialRackManagement/MaterialChannelManagement", "o_MaterialName")]
        [InlineData("Dl_BasicDataManagement/MaterialTrace", "MaterialName")]
        [InlineData("DL_MaterialRackManagement/OffMaterialInfo", "MaterialName")]
        [InlineData("DL_OrderManagement/OrderPlanFinish", "ProductCode")]
        [InlineData("DL_OrderManagement/OrderPlanRunning", "ProductCode")]
        [InlineData("Dl_BasicDataManagement/ProcessAndMaterial", "t_materialName")]
        [InlineData("Dl_BasicDataManagement/Processmanage", "c_ProcessName")]
        [InlineData("DL_MaterialRackManagement/ProductAndChannel", "P_ProductName")]
        [InlineData("Dl_BasicDataManagement/ProductBOMInfo", "materialName")]
        [InlineData("DL_EquipementManage/ProductLineInfo", "ProductLineName")]
        [InlineData("DL_EquipementManage/StationAndProduct", "StationName")]
        [InlineData("DL_EquipementManage/StationStateInfo", "StationStatus")]
        [InlineData("Dl_BasicDataManagement/Technolgy", "c_TechnologyName")]
        [InlineData("DL_MaterialRackManagement/Warehousemanage", "w_wareHouseName")]
        [InlineData("Dl_BasicDataManagement/WorkerOnlineManage", "UserName")]
        [InlineData("App_Test/InvoiceApi", "F_CustomerName")]
        [InlineData("DL_EquipementManage/EquipmentManage", "EquipmentName")]
        [InlineData("DL_EquipementManage/HisStationProductInfo", "h_StationName")]
        [InlineData("Dl_BasicDataManagement/ProductMarkingInfo", "ProductCode")]
        [InlineData("DL_OrderManagement/ProductMaterialTrace", "MaterialName")]
        [InlineData("DL_OrderManagement/OrderPlanTrace", "ProductCode")]
        [InlineData("Dl_BasicDataManagement/AssembleConfigration", "p_MaterialName")]
        [InlineData("DL_MaterialRackManagement/ComeMaterialRecord", "l_MaterialName")]
        [InlineData("DL_MaterialRackManagement/OnlineMatrtialInfo", "MaterialName")]
        [InlineData("Dl_BasicDataManagement/TechnologyMaterialInfo", "t_materialName")]
        public async Task SaveFindChangeDelete(string route, string field)
        {
            string value = "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
            string key = (string)(await Post(route + "/SaveForm", ("keyValue", ""), (field, value)))["data"];
            Assert.False(string.IsNullOrEmpty(key));

            Assert.Equal(value, (string)(await Form(route, key))[field]);
            Assert.Contains((await Get(route + "/GetList"))["data"], row => (string)row[field] == value);
            JToken page = (await Get(route + "/GetPageList?rows=2&page=1"))["data"];
            Assert.True((long)page["records"] >= 1 && page["rows"].Count() <= 2);
            Assert.Equal(((long)page["records"] + 1) / 2, (long)page["total"]);

            await Post(route + "/SaveForm", ("keyValue", key), (field, value + "x"));
            Assert.Equal(value + "x", (string)(await Form(route, key))[field]);

            await Post(route + "/DeleteForm", ("keyValue", key));
            Assert.Null(await Form(route, key));
        }

        /// <summary>
        /// An order is saved with its product lines and deleted with them; item codes (no SaveForm)
        /// are listed, read and deleted.
        /// </summary>
        [Fact]
        public async Task OrderWithProductsAndItemCodeList()
        {
            const string order = "App_Test/OrderApi", items = "Dl_BasicDataManagement/ItemCodeList";
            string key = (string)(await Post(order + "/SaveForm", ("keyValue", ""), ("strLr_crm_orderEntity", "{\"F_OrderCode\":\"SO-1\"}"),
                ("strLr_crm_orderproductList", "[{\"F_ProductName\":\"bolt\"},{\"F_ProductName\":\"nut\"}]")))["data"];
            Assert.Equal("SO-1", (string)(await Get(order + "/GetForm?keyValue=" + key))["data"]["lr_crm_order"]["F_OrderCode"]);
            Assert.Equal(2, (await Get(order + "/GetLr_crm_orderproductList?f_OrderId=" + key))["data"].Count());
            await Post(order + "/DeleteForm", ("keyValue", key));
            Assert.Empty((await Get(order + "/GetLr_crm_orderproductList?f_OrderId=" + key))["data"]);

            string id = Guid.NewGuid().ToString();
            var db = new obmevex.database.Repository(new obmevex.database.DataBase(SqlSugar.DbType.MySql, obmevex.util.ConfigHelper.GetConfig().dbConn, false, null));
            await db.Insert(new obmevex.iappdev.Dl_cm_itemcodelistEntity { i_itemId = id, i_itemCode = "IC-" + id });
            Assert.Equal("IC-" + id, (string)(await Form(items, id))["i_itemCode"]);
            Assert.Contains((await Get(items + "/GetList"))["data"], row => (string)row["i_itemId"] == id);
            Assert.True((long)(await Get(items + "/GetPageList?rows=1&page=1"))["data"]["records"] >= 1);
            await Post(items + "/DeleteForm", ("keyValue", id));
            Assert.Null(await Form(items, id));
        }

        /// <summary>GetForm's entity (its wrapper's name differs between controllers), null when none</summary>
        private async Task<JToken> Form(string route, string key)
        {
            JToken data = (await Get(route + "/GetForm?keyValue=" + key))["data"];
            data = data.Type == JTokenType.Null ? data : ((JObject)data).Properties().First().Value;
            return data.Type == JTokenType.Null ? null : data;
        }

        private async Task<JObject> Get(string url)
        {
            return JObject.Parse(await client.GetStringAsync(url));
        }

        private async Task<JObject> Post(string url, params (string, string)[] form)
        {
            var content = new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
            var body = await (await client.PostAsync(url, content)).Content.ReadAsStringAsync();
            var answer = JObject.Parse(body);
            Assert.True((int)answer["code"] == 200, answer.ToString());
            return answer;
        }
    }
}
