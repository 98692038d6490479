/*
 * Exercises the SqlSugar API against a MySQL database. NewDb drops and rebuilds the tables from
 * the attributes on Item and Kind, plus a copy of the item table, so each test starts empty. Items
 * builds twelve rows whose ParentId links form a tree rooted at i01. The first test chains
 * inserts, queries, paging, a join, a child walk, updates, deletes, a rolled-back transaction and
 * raw SQL. Each count it asserts follows from the earlier steps. The second test reads the schema
 * produced by the attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SqlSugar;
using Xunit;

namespace SqlSugar.Tests
{
    /// <summary>
    /// Id maps to the item_id primary key column. Note is ignored, so it gets no column; the schema
    /// test checks this.
    /// </summary>
    [SugarTable("sugar_item")]
    public class Item
    {
        [SugarColumn(ColumnName = "item_id", IsPrimaryKey = true)]
        public string Id { get; set; }
        public string Name { get; set; }
        public int Qty { get; set; }
        public int? Flag { get; set; }
        public string ParentId { get; set; }
        public string KindId { get; set; }
        [SugarColumn(IsIgnore = true)]
        public string Note { get; set; }
    }

    [SugarTable("sugar_kind")]
    public class Kind
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string KindId { get; set; }
        public string KindName { get; set; }
    }

    /// <summary>The stand-in against MariaDB, called the way obmevex.database and Obmevex.Application.Web call SqlSugar. Needs SUGAR_TEST_CONN or the sugartest database.</summary>
    public class SqlSugarStubTests
    {
        /// <summary>
        /// The connection string comes from SUGAR_TEST_CONN or a local default.
        /// </summary>
        static SqlSugarClient NewDb()
        {
            var db = new SqlSugarClient(new ConnectionConfig
            {
                ConnectionString = Environment.GetEnvironmentVariable("SUGAR_TEST_CONN") ?? "Server=127.0.0.1;Port=3306;Database=sugartest;Uid=obmevex;Pwd=obmevex;",
                DbType = DbType.MySql,
                IsAutoCloseConnection = true,
            });
            db.DbMaintenance.CreateDatabase();
            foreach (var t in new[] { "sugar_item", "sugar_kind", "sugar_item_7" }) db.Ado.ExecuteCommand("DROP TABLE IF EXISTS " + t);
            // Untyped string columns get length 100, which the schema test reads back on Name.
            db.CodeFirst.SetStringDefaultLength(100).InitTables(typeof(Item), typeof(Kind));
            // The copy has the same columns and is the target of the AS(...) calls.
            db.Ado.ExecuteCommand("CREATE TABLE sugar_item_7 LIKE sugar_item");
            return db;
        }

        /// <summary>
        /// For i from 1 to 12: even i gives a pump of kind P, odd i a valve of kind V. Qty equals
        /// i. Flag is null for 3, 6, 9 and 12. The parent is (i-2)/2+1 in integer division, so i06
        /// and i07 hang under i03, and i12 under i06.
        /// </summary>
        static List<Item> Items() => Enumerable.Range(1, 12).Select(i => new Item
        {
            Id = "i" + i.ToString("00"), Name = (i % 2 == 0 ? "pump-" : "valve-") + i, Qty = i,
            Flag = i % 3 == 0 ? (int?)null : 1, ParentId = i == 1 ? null : "i" + ((i - 2) / 2 + 1).ToString("00"), KindId = i % 2 == 0 ? "P" : "V",
        }).ToList();

        [Fact]
        public void Job_InsertQueryPageUpdateDeleteAndRollback()
        {
            var db = NewDb();
            db.Insertable(new List<Kind> { new Kind { KindId = "P", KindName = "Pump" }, new Kind { KindId = "V", KindName = "Valve" } }).ExecuteCommand();
            Assert.Equal(12, db.Insertable(Items()).ExecuteCommand());
            // Note is set but ignored, and AS sends the row to the copy table, so sugar_item keeps
            // twelve rows.
            db.Insertable(new Item { Id = "x1", Name = "other", Qty = 5, KindId = "P", Note = "not a column" }).AS("sugar_item_7").ExecuteCommand();

            var ids = new List<string> { "i02", "i04", "i05" };
            var pumps = db.Queryable<Item>().Where(x => x.Name.StartsWith("pump") && x.Qty > 2).OrderBy(x => x.Qty, OrderByType.Desc).ToList();
            Assert.Equal(new[] { 12, 10, 8, 6, 4 }, pumps.Select(x => x.Qty));
            Assert.Equal("i12", pumps[0].Id);
            // i05 is kind V, so only i02 and i04 remain.
            Assert.Equal(new[] { "i02", "i04" }, db.Queryable<Item>().Where(x => ids.Contains(x.Id) && x.KindId != "V").OrderBy(x => x.Id).Select(x => x.Id).ToList());
            Assert.Equal(4, db.Queryable<Item>().Where(x => x.Flag == null).Count());
            Assert.Equal("other", db.Queryable<Item>().AS("sugar_item_7").First(x => x.Id == "x1").Name);

            int total = 0;
            // The six valves in descending Qty are 11, 9, 7, 5, 3 and 1; page 2 of size 4 is 3 and
            // 1. The ref argument receives the unpaged total.
            var page = db.Queryable<Item>().WhereIF(true, a => a.Name.Contains("valve")).OrderBy("Qty DESC").ToPageList(2, 4, ref total);
            Assert.Equal(6, total);
            Assert.Equal(new[] { 3, 1 }, page.Select(x => x.Qty));

            var joined = db.Queryable<Item>().LeftJoin<Kind>((a, b) => a.KindId == b.KindId).AS<Kind>("sugar_kind")
                .Where((a, b) => b.KindName == "Pump" && !string.IsNullOrEmpty(a.Name))
                .Select((a, b) => new { a.Id, b.KindName, Label = a.Name + "/" + b.KindName }).First(z => z.Id == "i04");
            Assert.Equal("pump-4/Pump", joined.Label);
            // The walk includes the start row: i03, its children i06 and i07, and i06's child i12.
            Assert.Equal(new[] { "i03", "i06", "i07", "i12" }, db.Queryable<Item>().ToChildList(it => it.ParentId, "i03").Select(x => x.Id).OrderBy(x => x));

            Assert.Equal(2, db.Updateable<Item>().SetColumns(it => it.Qty == 100).SetColumns(it => it.Name == "big").Where(it => "i01,i02".Split(',').Contains(it.Id)).ExecuteCommand());
            var one = db.Queryable<Item>().InSingle("i03");
            one.Name = null;
            // With IgnoreColumns(true), null properties are left out of the update, so Name keeps
            // its value.
            db.Updateable(one).IgnoreColumns(true).ExecuteCommand();
            Assert.Equal("valve-3", db.Queryable<Item>().InSingle("i03").Name);
            Assert.Equal(2, db.Queryable<Item>().Where(x => x.Qty == 100 && x.Name == "big").Count());
            // An update with no Where clause is expected to throw instead of touching every row.
            Assert.Throws<InvalidOperationException>(() => db.Updateable<Item>().SetColumns(it => it.Qty == 0).ExecuteCommand());

            Assert.Equal(1, db.Deleteable<Item>().Where(x => x.Id == "i12").ExecuteCommand());
            Assert.Equal(2, db.Deleteable<Item>().In(new[] { "i10", "i11" }).ExecuteCommand());
            Assert.Equal(0, db.Deleteable(new List<Item>()).ExecuteCommand()); // no entities: nothing deleted
            // 12 rows minus 1 and minus 2 leaves 9.
            Assert.Equal(9, db.Queryable<Item>().Count());

            db.BeginTran();
            db.Deleteable<Item>().Where(x => x.Qty < 5).ExecuteCommand();
            db.Insertable(new Item { Id = "t1", Name = "temp" }).ExecuteCommand();
            // Qty values are now 100, 100 and 3 to 9. Deleting Qty below 5 removes i03 and i04,
            // leaving 7, and the insert brings the count to 8.
            Assert.Equal(8, db.Queryable<Item>().Count());
            db.RollbackTran();
            Assert.Equal(9, db.Queryable<Item>().Count());

            // The rows with Qty from 5 up to 99 are i05 to i09, and page 1 of size 2 is i05 and
            // i06. Parameters are passed both as a SugarParameter list and as an anonymous object.
            var raw = db.SqlQueryable<Item>("SELECT item_id, Name, Qty FROM sugar_item WHERE Qty >= @min").AddParameters(new List<SugarParameter> { new SugarParameter("min", 5) })
                .Where("Qty < @max", new { max = 100 }).OrderBy("Qty").ToPageList(1, 2);
            Assert.Equal(new[] { "i05", "i06" }, raw.Select(x => x.Id));
            // Qty above 3 leaves i01, i02, i04 and i05 to i09, which is 8 rows.
            Assert.Equal(8L, Convert.ToInt64(db.Ado.GetScalar("SELECT COUNT(1) FROM sugar_item WHERE Qty > @q", new { q = 3 })));
        }

        [Fact]
        public void Schema_ReadsTablesColumnsAndKeys()
        {
            var db = NewDb();
            Assert.True(db.DbMaintenance.IsAnyTable("sugar_item"));
            Assert.False(db.DbMaintenance.IsAnyTable("sugar_missing"));
            Assert.Equal(new List<string> { "item_id" }, db.DbMaintenance.GetPrimaries("sugar_item"));
            var columns = db.DbMaintenance.GetColumnInfosByTableName("sugar_item");
            Assert.DoesNotContain(columns, c => c.DbColumnName == "Note");
            Assert.Equal(100, columns.Single(c => c.DbColumnName == "Name").Length);
            // Flag is int?, so its column allows null.
            Assert.True(columns.Single(c => c.DbColumnName == "Flag").IsNullable);
        }
    }
}
