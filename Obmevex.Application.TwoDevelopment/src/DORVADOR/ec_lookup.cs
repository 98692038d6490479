/*
 * Keeps per-project lookup tables as three linked row sets: a table row, its column rows (each
 * tied to a property), and value rows that each hold one column's value for one record number.
 * ec_REFLOOKUPTABLEBLL reads a table's columns in orderId order and fetches every value under
 * those columns. TransformData folds the values into one dictionary per record, keyed by column
 * SP_ID plus "recordNumber", and ModifyData and DeleteData take such dictionaries back. A record
 * has no row of its own; it exists only as a recordNumber shared across value rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Application.TwoDevelopment.DORVADOR.ec_lookup;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR.ec_lookup
{
    /// <summary>
    /// 查找表（项目分表）：对象类型下按若干属性（列）给出成套取值
    /// </summary>
    [SugarTable("ec_REFLOOKUPTABLE")]
    public class EC_REFLOOKUPTABLE
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string SP_ID { get; set; }
        public string Name { get; set; }
        public string ObjectTypeId { get; set; }
        public int? DefaultFlag { get; set; }
    }

    /// <summary>
    /// 查找表的列：对应一个属性；inOutFlag 输入/输出列，overwriteFlag 是否覆盖已有值
    /// </summary>
    [SugarTable("ec_REFLOOKUPTABLEAttr")]
    public class ec_REFLOOKUPTABLEAttr
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string SP_ID { get; set; }
        public string lookupTableID { get; set; }
        public string PropertyID { get; set; }
        public string PropertyName { get; set; }
        public int? inOutFlag { get; set; }
        public int? orderId { get; set; }
        public int? overwriteFlag { get; set; }
    }

    /// <summary>
    /// 查找表的值：一条记录（recordNumber）在一列上的值
    /// </summary>
    [SugarTable("ec_REFLOOKUPTABLEData")]
    public class ec_REFLOOKUPTABLEData
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string SP_ID { get; set; }
        public string lookupTableAttrId { get; set; }
        public string lookupValue { get; set; }
        /// <summary>
        /// Value rows with the same recordNumber under one table's columns form one record. The
        /// number is unique per table, not per column.
        /// </summary>
        public int recordNumber { get; set; }
    }
}

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 查找表。记录在页面上是一个字典：列主键 → 值，另有 "recordNumber"
    /// </summary>
    public class ec_REFLOOKUPTABLEBLL
    {
        /// <summary>
        /// Key under which TransformData puts the record number in each row dictionary, and which
        /// ModifyData and DeleteData read back. It sits beside the column SP_IDs, which are GUID
        /// strings.
        /// </summary>
        private const string RecordKey = "recordNumber";

        public List<EC_REFLOOKUPTABLE> GetList(string ProjectId)
        {
            return ProjectDb.Query<EC_REFLOOKUPTABLE>(ProjectId).ToList();
        }

        /// <summary>
        /// 新增查找表，返回主键
        /// </summary>
        public string AddLookupTable(string ProjectId, EC_REFLOOKUPTABLE entity)
        {
            // A caller-supplied key is kept; only a null or empty one gets a new GUID.
            if (string.IsNullOrEmpty(entity.SP_ID)) entity.SP_ID = Guid.NewGuid().ToString();
            ProjectDb.Insert(ProjectId, entity);
            return entity.SP_ID;
        }
        public void ModifyLookupTable(string ProjectId, EC_REFLOOKUPTABLE entity)
        {
            ProjectDb.Update(ProjectId, entity);
        }

        /// <summary>
        /// 按主键删查找表（连同列与值）或删一列（连同值）
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // keyValue may be a table key or a column key. The filter collects the table's
            // columns, or the single column with that SP_ID. When a column key is given, the final
            // table delete matches nothing, so only that column and its values go.
            var attrIds = ProjectDb.Query<ec_REFLOOKUPTABLEAttr>(ProjectId).Where(x => x.lookupTableID == keyValue || x.SP_ID == keyValue).ToList().Select(x => x.SP_ID).ToList();
            if (attrIds.Count > 0)
            {
                // Values go before their columns, because only the column ids tie them to this
                // table.
                ProjectDb.Delete<ec_REFLOOKUPTABLEData>(ProjectId, x => attrIds.Contains(x.lookupTableAttrId));
                ProjectDb.Delete<ec_REFLOOKUPTABLEAttr>(ProjectId, x => attrIds.Contains(x.SP_ID));
            }
            ProjectDb.Delete<EC_REFLOOKUPTABLE>(ProjectId, x => x.SP_ID == keyValue);
        }

        public void AddAttr(string ProjectId, ec_REFLOOKUPTABLEAttr enity)
        {
            // Any incoming SP_ID is replaced; each call inserts a new column.
            enity.SP_ID = Guid.NewGuid().ToString();
            if (enity.orderId == null)
            {
                // Without an explicit order the column goes last. With 3 existing columns, orderId
                // becomes 4.
                enity.orderId = GetLookupTableStructure(ProjectId, enity.lookupTableID).Count + 1;
            }
            ProjectDb.Insert(ProjectId, enity);
        }
        public void ModifyAttr(string ProjectId, ec_REFLOOKUPTABLEAttr enity)
        {
            ProjectDb.Update(ProjectId, enity);
        }

        /// <summary>
        /// 查找表的列，按 orderId
        /// </summary>
        public List<ec_REFLOOKUPTABLEAttr> GetLookupTableStructure(string ProjectId, string lookupTableId)
        {
            return ProjectDb.Query<ec_REFLOOKUPTABLEAttr>(ProjectId).Where(x => x.lookupTableID == lookupTableId).OrderBy(x => x.orderId).ToList();
        }

        /// <summary>
        /// 查找表各列上的全部值
        /// </summary>
        public List<ec_REFLOOKUPTABLEData> GetLookupDataRecord(string ProjectId, string lookupTableId)
        {
            var attrIds = GetLookupTableStructure(ProjectId, lookupTableId).Select(x => x.SP_ID).ToList();
            // A table with no columns returns an empty list without querying the value rows.
            if (attrIds.Count == 0) return new List<ec_REFLOOKUPTABLEData>();
            return ProjectDb.Query<ec_REFLOOKUPTABLEData>(ProjectId).Where(x => attrIds.Contains(x.lookupTableAttrId)).ToList();
        }

        /// <summary>
        /// 新增值（列主键、记录号由调用方给），返回条数
        /// </summary>
        public int AddLookupTableData(string ProjectId, List<ec_REFLOOKUPTABLEData> data)
        {
            // Rows that already carry an SP_ID keep it, and rows without one get a GUID. The
            // caller must set lookupTableAttrId and recordNumber.
            data.ForEach(x => { if (string.IsNullOrEmpty(x.SP_ID)) x.SP_ID = Guid.NewGuid().ToString(); });
            return ProjectDb.Insert(ProjectId, data);
        }

        /// <summary>
        /// 按记录号排成行：每行一个字典，列主键 → 值，另有 recordNumber
        /// </summary>
        public List<Dictionary<string, string>> TransformData(List<ec_REFLOOKUPTABLEData> datas, List<ec_REFLOOKUPTABLEAttr> attrs)
        {
            var rows = new List<Dictionary<string, string>>();
            // Records come out in ascending recordNumber. Values whose column is not in attrs are
            // dropped.
            foreach (var record in datas.GroupBy(x => x.recordNumber).OrderBy(g => g.Key))
            {
                var row = new Dictionary<string, string> { { RecordKey, record.Key.ToString() } };
                foreach (var attr in attrs)
                {
                    // Every column gets a key, with "" when the record has no value for it. For
                    // example, record 2 with only column A = "x" becomes {"recordNumber":"2",
                    // A:"x", B:""}. If a record has two values for one column, the first one found
                    // is used.
                    row[attr.SP_ID] = record.FirstOrDefault(x => x.lookupTableAttrId == attr.SP_ID)?.lookupValue ?? "";
                }
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// 保存记录：有记录号的整条替换，没有的取新记录号
        /// </summary>
        public void ModifyData(string ProjectId, string lookupTableId, List<Dictionary<string, string>> data)
        {
            var attrs = GetLookupTableStructure(ProjectId, lookupTableId);
            var old = GetLookupDataRecord(ProjectId, lookupTableId);
            // New record numbers continue after the current maximum. With existing records 1..5,
            // two new rows get 6 and 7; an empty table starts at 1.
            int next = old.Count == 0 ? 1 : old.Max(x => x.recordNumber) + 1;
            foreach (var record in data)
            {
                int number;
                // A row whose recordNumber parses as an integer replaces that record: all its old
                // values are deleted first. A missing or non-numeric recordNumber makes the row a
                // new record.
                if (record.TryGetValue(RecordKey, out string recordNumber) && int.TryParse(recordNumber, out number))
                {
                    DeleteRecord(ProjectId, attrs, number);
                }
                else
                {
                    number = next++;
                }
                // Only columns present as keys in the dictionary are written. A column left out of
                // a replaced record ends up with no value row at all.
                var values = attrs.Where(a => record.ContainsKey(a.SP_ID)).Select(a => new ec_REFLOOKUPTABLEData { SP_ID = Guid.NewGuid().ToString(), lookupTableAttrId = a.SP_ID, lookupValue = record[a.SP_ID], recordNumber = number }).ToList();
                ProjectDb.Insert(ProjectId, values);
            }
        }

        /// <summary>
        /// 删除一条记录的全部值
        /// </summary>
        public void DeleteData(string lookupTableId, Dictionary<string, string> data, string ProjectId)
        {
            // A null dictionary, or one without a parseable recordNumber, deletes nothing.
            if (data != null && data.TryGetValue(RecordKey, out string recordNumber) && int.TryParse(recordNumber, out int number))
            {
                DeleteRecord(ProjectId, GetLookupTableStructure(ProjectId, lookupTableId), number);
            }
        }

        private static void DeleteRecord(string ProjectId, List<ec_REFLOOKUPTABLEAttr> attrs, int number)
        {
            var attrIds = attrs.Select(x => x.SP_ID).ToList();
            // With no columns there is nothing to match, so the delete is skipped.
            if (attrIds.Count > 0)
            {
                ProjectDb.Delete<ec_REFLOOKUPTABLEData>(ProjectId, x => attrIds.Contains(x.lookupTableAttrId) && x.recordNumber == number);
            }
        }
    }
}
