/*
 * Unit tests for the Obmevex.Util helpers. Each fact calls one helper, or a small group, on fixed
 * inputs and checks the result. They cover concurrent barcode caching, paging maths, tree
 * building, lenient conversions, SQL id lists, codes and digests, database type lookup, exception
 * wrapping, object mapping and a coordinate conversion.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ProgramB.Tests
{
    public class UtilTests
    {
        [Fact]
        public void A_barcode_is_taken_by_one_order_only()
        {
            // A fresh cache name for each run keeps barcodes left by earlier runs from counting as
            // taken.
            string cache = "OrderBarcode" + Guid.NewGuid().ToString("N");
            int taken = 0;
            // The barrier holds all eight threads until each has arrived, so their cache calls
            // race as closely as possible.
            var start = new System.Threading.Barrier(8);
            var orders = Enumerable.Range(0, 8).Select(i => new System.Threading.Thread(() =>
            {
                start.SignalAndWait();
                // Only a call that returns normally counts. A thread that loses the race is
                // expected to throw InvalidCastException, which is swallowed.
                try { Utils.AddOrderBarocdeCache(new List<string> { "6901234567892" }, cache); System.Threading.Interlocked.Increment(ref taken); }
                catch (InvalidCastException) { }
            })).ToList();
            orders.ForEach(t => t.Start());
            orders.ForEach(t => t.Join());
            // Exactly one of the eight threads may take the shared barcode.
            Assert.Equal(1, taken);
        }

        [Fact]
        public void Pagination_total_is_counted_from_records()
        {
            var p = "{\"rows\":10,\"page\":2,\"total\":0}".ToObject<Pagination>();
            // The total is the page count, records divided by rows and rounded up: 21 records at
            // 10 rows gives 3, 20 gives 2, and 0 gives 0.
            p.records = 21;
            Assert.Equal(3, p.total);
            p.records = 20;
            Assert.Equal(2, p.total);
            p.records = 0;
            Assert.Equal(0, p.total);
        }

        static TreeModel Node(string id, string parentId, string nodeType = null)
        {
            // Text is set to the id, so each node needs only an id, a parent and an optional node
            // type.
            return new TreeModel { id = id, text = id, parentId = parentId, nodeType = nodeType };
        }

        [Fact]
        public void ToTree_nests_by_parentId_and_takes_orphans_as_roots()
        {
            // "d" points at a parent that is not in the list, and "e" names itself as its parent.
            var list = new List<TreeModel> { Node("a", ""), Node("b", "a"), Node("c", "b"), Node("d", "gone"), Node("e", "e") };
            var tree = list.ToTree("");
            // "d" becomes a root because its parent is missing. "e" appears in no root, so a
            // self-parented node is left out.
            Assert.Equal(new[] { "a", "d" }, tree.Select(t => t.id));
            Assert.Equal("c", tree[0].ChildNodes.Single().ChildNodes.Single().id);
            Assert.True(tree[0].hasChildren);
            Assert.False(tree[1].hasChildren);
        }

        [Fact]
        public void ToTreeHide_drops_empty_nodes_of_the_hidden_type()
        {
            // "cat2" has the hidden type and no children, so it is dropped. "cat1" stays because
            // it holds "f1".
            var list = new List<TreeModel> { Node("cat1", "", "0"), Node("cat2", "", "0"), Node("f1", "cat1", "1") };
            var tree = list.ToTreeHide("", "0");
            Assert.Equal("cat1", tree.Single().id);
            Assert.Equal("f1", tree[0].ChildNodes.Single().id);
        }

        [Fact]
        public void Conversions_fall_back_on_bad_input()
        {
            // Each conversion falls back to a default rather than throwing: 0 for null or
            // non-numeric text, and DateTime.MinValue for text that is not a date.
            Assert.Equal(3, "3.7".ToInt());
            Assert.Equal(0, ((object)null).ToInt());
            Assert.Equal(0, "abc".ToInt());
            Assert.Equal(DateTime.MinValue, "not a date".ToDate());
            Assert.Equal(new DateTime(2021, 10, 1), "2021-10-01".ToDate());
            Assert.True("1".ToBool());
            Assert.True(DBNull.Value.IsEmpty());
            Assert.False(new List<int>().IsNotEmptyList());
            Assert.Equal(0, "".ToJObject().Count);
            Assert.Equal("b", "{\"a\":\"b\"}".ToJObject()["a"].ToString());
            // With these arguments, 12:00:00 is expected to come back as 11:50:00, formatted with
            // seconds.
            Assert.Equal("2024-01-01 11:50:00", new DateTime(2024, 1, 1, 12, 0, 0).ToPeriodDate(5, -10));
        }

        [Fact]
        public void GetWhereIds_quotes_each_id()
        {
            // Each id is wrapped in single quotes, and any quote inside an id is doubled. The ids
            // are joined with commas, and an empty list gives an empty string.
            Assert.Equal("'a','b''c'", Str.GetWhereIds(new List<string> { "a", "b'c" }));
            Assert.Equal("", Str.GetWhereIds(new List<string>()));
        }

        [Fact]
        public void Codes_and_digests()
        {
            // Base-32 encoding: 32 is one 32 plus zero, so "10", while 31 is the top single digit
            // "Z".
            Assert.Equal("10", Str.getEncode32(32));
            Assert.Equal("Z", Str.getEncode32(31));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Helper.Encrypt("abc", 32));
            // The 16-character form is the middle of the 32-character digest, starting after its
            // first eight hex characters.
            Assert.Equal("3cd24fb0d6963f7d", Md5Helper.Encrypt("abc", 16));
            Assert.Equal("登录", EnumAttribute.GetDescription(OperationType.Login));
        }

        [Fact]
        public void Database_type_follows_providerName()
        {
            Assert.Equal(SqlSugar.DbType.MySql, Obmevex.Util.SqlSugar.SqlSugarHelper.GetDbType("MySql.Data.MySqlClient"));
            // A null provider name falls back to MySql.
            Assert.Equal(SqlSugar.DbType.MySql, Obmevex.Util.SqlSugar.SqlSugarHelper.GetDbType(null));
            Assert.Equal(SqlSugar.DbType.SqlServer, Obmevex.Util.SqlSugar.SqlSugarHelper.GetDbType("System.Data.SqlClient"));
            Assert.Equal(SqlSugar.DbType.PostgreSQL, Obmevex.Util.SqlSugar.SqlSugarHelper.GetDbType("Npgsql"));
        }

        [Fact]
        public void ExceptionEx_wraps_once_with_the_inner_message()
        {
            var inner = new InvalidOperationException("db down");
            // The helper returns the wrapper rather than throwing it. The wrapper copies the inner
            // message and keeps the same inner instance.
            var ex = ExceptionEx.ThrowServiceException(inner);
            Assert.IsType<ExceptionEx>(ex);
            Assert.Equal("db down", ex.Message);
            Assert.Same(inner, ex.InnerException);
            Assert.Equal("x", ExceptionEx.ThrowBusinessException(inner, "x").Message);
        }

        public class Stamp { public DateTime When { get; set; } public int Count { get; set; } public string Name { get; set; } }
        /// <summary>
        /// Count has only a getter, so both mappers must skip it and still copy the other
        /// properties.
        /// </summary>
        public class StampText { public string When { get; set; } public int Count => 7; public string Name { get; set; } }

        [Fact]
        public void Mappers_write_dates_in_the_fixed_format_and_pass_over_read_only_targets()
        {
            var src = new Stamp { When = new DateTime(2024, 1, 2, 3, 4, 5), Count = 3, Name = "n" };
            var a = new StampText();
            Obmevex.Util.Common.CommonMethod.Mapper(src, ref a);
            var b = new StampText();
            Obmevex.Util.Common.CommonMethod.MapperV2(src, ref b);
            Assert.Equal("2024-01-02 03:04:05", a.When);
            Assert.Equal("2024-01-02 03:04:05", b.When);
            Assert.Equal("n", a.Name);
            Assert.Equal("n", b.Name);
        }

        [Fact]
        public void CompareType_takes_the_new_int_value()
        {
            // CompareType returns the first object with values taken from the second, so the new
            // Count and Name both win.
            var old = Obmevex.Util.Common.CommonMethod.CompareType(new Stamp { Count = 1, Name = "a" }, new Stamp { Count = 5, Name = "b" });
            Assert.Equal(5, old.Count);
            Assert.Equal("b", old.Name);
        }

        [Fact]
        public void Mars2Baidu_gives_the_bd09_point()
        {
            var p = Utils.Mars2Baidu(new Point { longitude = 116.397128, latitude = 39.916527 });
            // Both coordinates are compared to four decimal places.
            Assert.Equal(116.4035, p.longitude, 4);
            Assert.Equal(39.9229, p.latitude, 4);
        }
    }
}
