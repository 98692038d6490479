/*
 * Runs the business layer and service classes in-process against a real database through
 * IRepository, without going over HTTP. xUnit makes a new instance for each test, so the
 * constructor drops and recreates an empty Store_ActivityCenter every time. Dispose drops it and
 * three other tables that some tests create. Other tests build their own tables, several through
 * CreateTableFor, and drop them in finally. What is checked is what these classes write and read:
 * defaults set on create, password hashing, filters given as JSON strings, paging, deletes by key,
 * rollback, and lambda conditions turned into SQL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Obmevex.Application.TwoDevelopment.TALBEREN_V1;
using Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>
    /// Obmevex.Application.TwoDevelopment's business modules on the repository (Obmevex.DataBase.Repository over the connection names of
    /// the settings, here MariaDB obmevex_web): the activity centre's save/page/update/delete, and a transaction.
    /// The table is made for the test and dropped after it.
    /// </summary>
    public class TwoDevelopmentTests : IDisposable
    {
        /// <summary>
        /// The test reads back through this repository what the classes under test wrote, so both
        /// must reach the same database through the connection named WSDataLink.
        /// </summary>
        private readonly IRepository db = new RepositoryFactory().BaseRepository("WSDataLink");

        public TwoDevelopmentTests()
        {
            // Dropping first replaces any table left behind by a run that ended before Dispose.
            db.ExecuteBySql("DROP TABLE IF EXISTS Store_ActivityCenter, Store_CommonOSS, WX_IcpVerifyTask, Store_ActivityContent");
            db.ExecuteBySql(@"CREATE TABLE Store_ActivityCenter (ActivityCenterId varchar(50) PRIMARY KEY, CouponMainId varchar(50), ActiveName varchar(100),
                CustomerId varchar(50), ActivityStartDate datetime, ActivityEndDate datetime, LastState int, ActiveStatus int, Remark varchar(200),
                DeleteMark int, EnabledMark int, SortCode int, CreateDate datetime, CreateUserId varchar(50), CreateUserName varchar(50))");
        }

        public void Dispose() { db.ExecuteBySql("DROP TABLE IF EXISTS Store_ActivityCenter, Store_CommonOSS, WX_IcpVerifyTask, Store_ActivityContent"); }

        [Fact]
        public void Activity_centre_is_inserted_paged_updated_and_deleted()
        {
            var bll = new StoreActivityCenterBLL();
            // SortCode 5 is set here, but the saved row reads 99, so create overrides it.
            var first = new ActivityCenterEntity { ActiveName = "春季活动", CustomerId = "c1", EnabledMark = 1, SortCode = 5 };
            bll.SaveEntity("", first);
            bll.SaveEntity("", new ActivityCenterEntity { ActiveName = "秋季活动", CustomerId = "c1", EnabledMark = 1 });

            // Page 2 of one-row pages, sorted by ActiveName descending, must hold the first
            // entity. GetPageList fills records and total on the Pagination object it is given:
            // two rows at one row per page make 2 records and 2 pages.
            var page = new Pagination { rows = 1, page = 2, sidx = "ActiveName", sord = "DESC" };
            ActivityCenterEntity row = bll.GetPageList(page, "{}").Single();
            Assert.Equal(2, page.records);
            Assert.Equal(2, page.total);
            Assert.Equal(first.ActivityCenterId, row.ActivityCenterId);
            Assert.Equal(99, row.SortCode);   // Create: new rows sort 99 and are not deleted
            Assert.Equal(0, row.DeleteMark);

            row.ActiveName = "夏季活动";
            // SaveEntity with an existing id updates that row instead of inserting a new one.
            bll.SaveEntity(row.ActivityCenterId, row);
            // A default Pagination is passed to list all rows.
            Assert.Contains("夏季活动", bll.GetPageList(new Pagination(), "{}").Select(x => x.ActiveName));

            bll.DeleteEntity(row.ActivityCenterId);
            Assert.Equal(new[] { "秋季活动" }, bll.GetPageList(new Pagination(), "{}").Select(x => x.ActiveName));
        }

        /// <summary>
        /// A table with a column for each mapped property of the entity, for services whose SQL names them all.
        /// </summary>
        private void CreateTableFor<T>(string table)
        {
            // Properties marked NotMapped have no column and are skipped. Nullable types are
            // unwrapped, so int? maps like int.
            var columns = typeof(T).GetProperties().Where(p => !p.IsDefined(typeof(NotMappedAttribute), true)).Select(p =>
            {
                var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // string maps to text, DateTime to datetime and decimal to decimal(18,4); every
                // other type, bool and enums included, becomes int.
                return p.Name + (type == typeof(string) ? " text" : type == typeof(DateTime) ? " datetime" : type == typeof(decimal) ? " decimal(18,4)" : " int");
            });
            db.ExecuteBySql("DROP TABLE IF EXISTS " + table);
            db.ExecuteBySql("CREATE TABLE " + table + " (" + string.Join(", ", columns) + ")");
        }

        [Fact]
        public void A_new_customer_keeps_a_hash_of_the_password_and_not_the_password()
        {
            CreateTableFor<ClientCustomerMainEntity>("Client_CustomerMain");
            try
            {
                // Only the login name and the plain password are given, so PassKey is set by the
                // service and is read back from the row.
                new ClientCustomerMainService().SaveEntity("", new ClientCustomerMainEntity { LoginName = "shop1", LoginPassword = "abc123" });
                var row = db.FindList<ClientCustomerMainEntity>().Single();
                // The expected value is built by DES-encrypting the password with a key made of a
                // fixed prefix and the row's PassKey, lower-casing it, taking the 32-character MD5
                // of that and lower-casing again. Equality shows the column holds this digest, not
                // abc123.
                Assert.Equal(Md5Helper.Encrypt(DESEncrypt.Encrypt("abc123", "JBH_" + row.PassKey).ToLower(), 32).ToLower(), row.LoginPassword);
            }
            finally { db.ExecuteBySql("DROP TABLE IF EXISTS Client_CustomerMain"); }
        }

        [Fact]
        public void Order_detail_lists_keep_to_the_order_asked_for()
        {
            CreateTableFor<OrderThirdUnionDetailEntity>("Client_OrderThirdUnionDetail");
            try
            {
                db.Insert(new OrderThirdUnionDetailEntity { OrderThirdUnionDetailId = "d1", OrderThirdUnionMainId = "o1" });
                db.Insert(new OrderThirdUnionDetailEntity { OrderThirdUnionDetailId = "d2", OrderThirdUnionMainId = "o2" });
                var bll = new V1OrderThirdUnionDetailBLL();
                // The filter is a JSON string, and only the detail of main order o1 comes back.
                Assert.Equal(new[] { "d1" }, bll.GetList("{\"OrderThirdUnionMainId\":\"o1\"}").Select(x => x.OrderThirdUnionDetailId));
                Assert.Equal(new[] { "d2" }, bll.GetPageList(new Pagination(), "{\"OrderThirdUnionMainId\":\"o2\"}").Select(x => x.OrderThirdUnionDetailId));
                Assert.Equal(2, bll.GetList("").Count());
            }
            finally { db.ExecuteBySql("DROP TABLE IF EXISTS Client_OrderThirdUnionDetail"); }
        }

        [Fact]
        public void Coupons_are_found_by_the_name_of_their_campaign()
        {
            CreateTableFor<CouponMainEntity>("Store_CouponMain");
            try
            {
                db.Insert(new CouponMainEntity { CouponMainId = "k1", CouponName = "满100减10" });
                db.Insert(new CouponMainEntity { CouponMainId = "k2", CouponName = "满200减30" });
                db.Insert(new ActivityCenterEntity { ActivityCenterId = "a1", CouponMainId = "k2", ActiveName = "春季活动" });
                // Neither coupon name contains 春季, so the match is found through the activity row
                // whose CouponMainId is k2. A null Pagination is accepted here.
                Assert.Equal(new[] { "k2" }, new StoreCouponMainBLL().GetPageList(null, "{\"ActiveName\":\"春季\"}").Select(x => x.CouponMainId));
            }
            finally { db.ExecuteBySql("DROP TABLE IF EXISTS Store_CouponMain"); }
        }

        [Fact]
        public void Activity_contents_leave_out_deleted_ones_and_keep_to_the_store_asked_for()
        {
            CreateTableFor<ActivityContentMainEntity>("Store_ActivityContentMain");
            try
            {
                var bll = new ActivityContentMainBLL();
                var kept = new ActivityContentMainEntity { Title = "新品", StoreCustomerId = "s1" };
                var deleted = new ActivityContentMainEntity { Title = "旧品", StoreCustomerId = "s1" };
                bll.SaveEntity("", kept);
                bll.SaveEntity("", deleted);
                bll.SaveEntity("", new ActivityContentMainEntity { Title = "别家", StoreCustomerId = "s2" });
                // Once DeleteEntity has run, 旧品 is left out of both lists below.
                bll.DeleteEntity(deleted.ActivityContentMainId);
                // StoreCustomers filters by store, so s1 yields only 新品.
                Assert.Equal(new[] { "新品" }, bll.GetList("{\"StoreCustomers\":\"s1\"}").Select(x => x.Title));
                // Sorting the titles makes the check independent of the order in which the server
                // returns rows.
                Assert.Equal(new[] { "别家", "新品" }, bll.GetPageList(new Pagination(), "{}").Select(x => x.Title).OrderBy(x => x));
            }
            finally { db.ExecuteBySql("DROP TABLE IF EXISTS Store_ActivityContentMain"); }
        }

        [Fact]
        public void Channel_detail_expand_is_deleted_by_its_key()
        {
            db.ExecuteBySql("DROP TABLE IF EXISTS Store_ChannelDetailsExpand");
            db.ExecuteBySql(@"CREATE TABLE Store_ChannelDetailsExpand (ChannelDetailsExpandId varchar(50) PRIMARY KEY, ActiveDataId varchar(50),
                ChannelDetailId varchar(50), ParamId varchar(50), ParamKey varchar(50), ParamValue varchar(200), CreateDate datetime)");
            try
            {
                var bll = new StoreChannelDetailsExpandBLL();
                var row = new ChannelDetailsExpandEntity { ChannelDetailId = "d1", ParamId = "p1", ParamKey = "k", ParamValue = "v" };
                bll.SaveEntity("", row);
                bll.SaveEntity("", new ChannelDetailsExpandEntity { ChannelDetailId = "d1", ParamId = "p2", ParamKey = "k", ParamValue = "w" });

                // Deleting by the generated key of the first row removes only that row, while the
                // other row with the same ChannelDetailId stays.
                bll.DeleteEntity(row.ChannelDetailsExpandId);
                Assert.Equal(new[] { "p2" }, db.FindList<ChannelDetailsExpandEntity>().Select(x => x.ParamId));
            }
            finally { db.ExecuteBySql("DROP TABLE IF EXISTS Store_ChannelDetailsExpand"); }
        }

        [Fact]
        public void Rolled_back_writes_are_gone_and_conditions_become_sql()
        {
            // A second repository on the same connection begins a transaction, and its two inserts
            // are visible inside it before the rollback.
            IRepository tran = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            tran.Insert(new List<ActivityCenterEntity> { new ActivityCenterEntity { ActivityCenterId = "a", ActiveName = "x" }, new ActivityCenterEntity { ActivityCenterId = "b", ActiveName = "y" } });
            // A Contains over a local array inside the lambda must be turned into a condition the
            // database can run.
            Assert.Equal(2, tran.FindList<ActivityCenterEntity>(t => new[] { "a", "b" }.Contains(t.ActivityCenterId)).Count());
            tran.Rollback();
            // Read through db, outside the transaction and after the rollback, the table is empty.
            Assert.Empty(db.FindList<ActivityCenterEntity>());

            db.Insert(new ActivityCenterEntity { ActivityCenterId = "c", ActiveName = "z", SortCode = 3 });
            Assert.Equal("z", db.FindEntity<ActivityCenterEntity>("c").ActiveName);
            // SortCode 3 is not greater than 3, so nothing is deleted. Remark was never set, so
            // the null comparison below must match the unset column and delete exactly 1 row.
            Assert.Equal(0, db.Delete<ActivityCenterEntity>(t => t.ActivityCenterId == "c" && t.SortCode > 3));
            Assert.Equal(1, db.Delete<ActivityCenterEntity>(t => t.ActivityCenterId == "c" && t.Remark == null));
        }

        [Fact]
        public void Oss_batch_updates_a_record_saved_before_and_inserts_a_new_one()
        {
            // Store_CommonOSS is created here and left for Dispose to drop.
            db.ExecuteBySql(@"CREATE TABLE Store_CommonOSS (OSSID varchar(50) PRIMARY KEY, FILETYPE varchar(20), FILEPATH varchar(200), STATE int,
                ERRORCODE varchar(50), ERRORMESSAGE varchar(200), MANAGEID varchar(50), MANAGETYPE int, USERID varchar(50), CREATEDATE datetime, MODIFYDATE datetime)");
            var bll = new CommonOSSBLL();
            var saved = new CommonOSSEntity { FilePath = "a.jpg", State = 0 };
            bll.SaveBatch(new List<CommonOSSEntity> { saved });
            saved.State = 1;
            // The same object comes back with State 1 next to a new entity, so the batch has to
            // update one row and insert the other.
            bll.SaveBatch(new List<CommonOSSEntity> { saved, new CommonOSSEntity { FilePath = "b.jpg", State = 0 } });
            // The sorted result a.jpg:1, b.jpg:0 shows one update and one insert, with no second
            // a.jpg row.
            Assert.Equal(new[] { "a.jpg:1", "b.jpg:0" }, db.FindList<CommonOSSEntity>().Select(x => x.FilePath + ":" + x.State).OrderBy(x => x));
        }

        [Fact]
        public void Icp_verify_tasks_are_listed_for_the_app_asked_for()
        {
            db.ExecuteBySql(@"CREATE TABLE WX_IcpVerifyTask (VerifyTaskId varchar(50) PRIMARY KEY, APPMainId varchar(50), TaskId varchar(50), IsFinish varchar(10),
                FaceStatus int, ErrMsg varchar(200), CreateDate datetime, ModifyDate datetime)");
            db.Insert(new List<IcpVerifyTaskEntity> { new IcpVerifyTaskEntity { VerifyTaskId = "v1", APPMainId = "app1", TaskId = "t1" },
                new IcpVerifyTaskEntity { VerifyTaskId = "v2", APPMainId = "app2", TaskId = "t2" } });
            // The JSON filter on APPMainId picks v1 out of the rows of two apps.
            Assert.Equal(new[] { "v1" }, new WXIcpVerifyTaskService().GetList("{\"APPMainId\":\"app1\"}").Select(x => x.VerifyTaskId));
        }

        [Fact]
        public void Activity_content_keeps_the_sort_order_chosen_on_insert()
        {
            db.ExecuteBySql(@"CREATE TABLE Store_ActivityContent (CONTENTID varchar(50) PRIMARY KEY, CODENO varchar(50), CATEGORYID varchar(50), TITLE varchar(100),
                COVERPICTURE varchar(200), COVERWEBPICTURE varchar(200), CONTENTAPP text, CONTENTAPPWEB text, ENABLEDMARK int, DELETEMARK int, SORTCODE int,
                CREATEDATE datetime, CREATEUSERID varchar(50), CREATEUSERNAME varchar(50), MODIFYDATE datetime, MODIFYUSERID varchar(50), MODIFYUSERNAME varchar(50))");
            var content = new ActivityContentEntity { Title = "新品上市", SortCode = 3 };
            new StoreActivityContentBLL().SaveEntity("", content);
            // The SortCode 3 chosen on insert is read back unchanged, unlike the activity centre,
            // whose create sets 99.
            Assert.Equal(3, db.FindEntity<ActivityContentEntity>(content.ContentId).SortCode);
        }
    }
}
