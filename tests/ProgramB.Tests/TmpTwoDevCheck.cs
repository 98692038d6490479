using System.Collections.Generic;
using System.Linq;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar.Model;
using Xunit;
namespace ProgramB.Tests
{
    public class TmpTwoDevCheck
    {
        [Fact]
        public void V2()
        {
            var db = new RepositoryFactory().BaseRepository("WSDataLink");
            db.ExecuteBySql("DROP TABLE IF EXISTS Client_V2AddPriceSave"); db.ExecuteBySql("DROP TABLE IF EXISTS Client_V2AddPriceMain");
            db.ExecuteBySql("CREATE TABLE Client_V2AddPriceSave (AddPriceSaveId varchar(50) primary key, CustomerId varchar(50), AddPriceSaveName varchar(50), CreateDate datetime)");
            db.ExecuteBySql("CREATE TABLE Client_V2AddPriceMain (AddPriceMainId varchar(50) primary key, AddPriceSaveId varchar(50), CustomerId varchar(50), CreateDate datetime)");
            var bll = new ClientV2AddPriceMainBLL();
            Assert.False(bll.SaveBatch(null, null, null));
            Assert.True(bll.SaveBatch(new List<ClientV2AddPriceSave> { new ClientV2AddPriceSave { AddPriceSaveId = "s1", AddPriceMains = new List<ClientV2AddPriceMain> { new ClientV2AddPriceMain { AddPriceMainId = "m1", CustomerId = "c1" } } } }, null, null));
            var mains = bll.GetClientV2AddPriceMains(new List<string> { "c1" }).ToList();
            Assert.Equal("s1", mains.Single().AddPriceSaveId);
            db.ExecuteBySql("DROP TABLE Client_V2AddPriceSave"); db.ExecuteBySql("DROP TABLE Client_V2AddPriceMain");
        }
    }
}
