/*
 * Runs the repository against the database named in the program's configuration. It checks paging,
 * sorting, parameter binding, queries and deletes by condition objects, and transactions on one
 * repository. Every row a test inserts carries that test instance's random mark in w_param1, and
 * every query filters on it, so rows from other tests or earlier runs never enter a count. xUnit
 * builds a new instance for each test and disposes it afterwards, so each test has its own mark
 * and Dispose deletes exactly its rows.
 */
using Dapper;
using obmevex.database;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ProgramA.Tests
{
    /// <summary>
    /// The repository rules the services rest on, against MariaDB with the program's settings.
    /// </summary>
    public class RepositoryTests : IDisposable
    {
        private readonly IRepository db = new Repository(new DataBase(DBCommonHelper.GetDbType(ConfigHelper.GetConfig().dbType), ConfigHelper.GetConfig().dbConn, false, null));
        /// <summary>
        /// Thirty-two hex digits with no dashes, new for each test instance.
        /// </summary>
        private readonly string mark = Guid.NewGuid().ToString("N");
        private const string Sql = "SELECT * FROM dl_bm_warehouseinfo t WHERE t.w_param1 = @mark";

        [Theory]
        [InlineData(10, 10, 1)]
        [InlineData(21, 10, 3)]
        [InlineData(5, 0, 0)]
        public void TotalIsPagesRoundedUp(long records, int rows, int total)
        {
            // total is records divided by rows, rounded up: 10 of 10 gives 1, and 21 of 10 gives
            // 2.1, so 3. With rows 0 the total is 0, not a division error.
            Assert.Equal(total, new Pagination { records = records, rows = rows }.total);
        }

        [Fact]
        public async Task PagesSortsAndCountsWithDynamicParameters()
        {
            await Rows("c", "a", "b");
            var dp = new DynamicParameters(new { });
            dp.Add("mark", mark, System.Data.DbType.String);
            // Sorted descending, the names run c, b, a. At two rows a page, page 2 holds only a,
            // records is the full count 3, and total is 2.
            var pagination = new Pagination { rows = 2, page = 2, sidx = "w_wareHouseName", sord = "desc" };
            var list = await db.FindList<Dl_bm_warehouseinfoEntity>(Sql, dp: dp, pagination: pagination);
            Assert.Equal(new[] { "a" }, list.Select(e => e.w_wareHouseName));
            Assert.Equal(3, pagination.records);
            Assert.Equal(2, pagination.total);
            // Without a Pagination the same query returns all three marked rows unpaged.
            Assert.Equal(3, (await db.FindList<Dl_bm_warehouseinfoEntity>(Sql, dp)).Count());
            // A sort column with text appended and the direction "up" must both be refused with
            // ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => db.FindList<Dl_bm_warehouseinfoEntity>(Sql, dp, new Pagination { rows = 2, page = 1, sidx = "w_wareId; drop table x" }));
            await Assert.ThrowsAsync<ArgumentException>(() => db.FindList<Dl_bm_warehouseinfoEntity>(Sql, dp, new Pagination { rows = 2, page = 1, sidx = "w_wareId", sord = "up" }));
        }

        [Fact]
        public async Task ValuesReachTheDatabaseAsParameters()
        {
            await Rows("o'k");
            var dp = new DynamicParameters(new { });
            dp.AddDynamicParams(new System.Collections.Generic.Dictionary<string, object> { { "mark", mark }, { "name", "o'k" } });
            // The quote in o'k travels as a parameter value, so the name matches exactly the one
            // row inserted with it.
            Assert.Single(await db.FindList<Dl_bm_warehouseinfoEntity>(Sql + " AND t.w_wareHouseName = @name", dp));
            var injected = new DynamicParameters(new { });
            injected.Add("mark", "x' OR '1'='1");
            // The whole string is compared literally with w_param1, so its quotes and OR match no
            // row, on the paged path as well.
            Assert.Empty(await db.FindList<Dl_bm_warehouseinfoEntity>(Sql, injected, new Pagination { rows = 5, page = 1 }));
        }

        [Fact]
        public async Task ConditionObjectsFindAndDeleteOnlyTheirRows()
        {
            await Rows("keep", "drop");
            // The anonymous object's properties act as equality conditions. With two of them,
            // DeleteAny removes only the row matching both and returns the count 1.
            Assert.Equal(2, (await db.FindList<Dl_bm_warehouseinfoEntity>(new { w_param1 = mark })).Count());
            Assert.Equal(1, await db.DeleteAny<Dl_bm_warehouseinfoEntity>(new { w_param1 = mark, w_wareHouseName = "drop" }));
            var left = await db.FindList<Dl_bm_warehouseinfoEntity>(new { w_param1 = mark });
            Assert.Equal("keep", Assert.Single(left).w_wareHouseName);
        }

        [Fact]
        public async Task ASecondTransactionOnTheSameRepositoryRollsBack()
        {
            // Commit followed by a second BeginTrans on the same repository: the rollback must
            // undo only the second insert.
            db.BeginTrans();
            await Rows("kept");
            db.Commit();
            db.BeginTrans();
            await Rows("undone");
            db.Rollback();
            Assert.Equal("kept", Assert.Single(await db.FindList<Dl_bm_warehouseinfoEntity>(new { w_param1 = mark })).w_wareHouseName);
        }

        public void Dispose()
        {
            // Dispose cannot be async, so it blocks on the delete of every row tagged with this
            // test's mark.
            db.DeleteAny<Dl_bm_warehouseinfoEntity>(new { w_param1 = mark }).Wait();
        }

        private async Task Rows(params string[] names)
        {
            foreach (var name in names)
            {
                // Each row gets a new Guid id, so names may repeat across tests; only w_param1
                // ties a row to its test.
                await db.Insert(new Dl_bm_warehouseinfoEntity { w_wareId = Guid.NewGuid().ToString(), w_wareHouseName = name, w_param1 = mark });
            }
        }
    }
}
