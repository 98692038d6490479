using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;

namespace Obmevex.Util
{
    /// <summary>
    /// NPOI 表格的常用操作
    /// </summary>
    public static partial class ExcelHelper
    {
        /// <summary>
        /// 工作簿作为附件下载，文件名为 fileName + ext
        /// </summary>
        public static void DownloadIWorkbook(IWorkbook workbook, string fileName, string ext)
        {
            using (var ms = new MemoryStream())
            {
                // The true argument leaves the stream open, so ToArray can still read it after
                // writing.
                workbook.Write(ms, true);
                DownloadIWorkbook(ms.ToArray(), fileName, ext);
            }
        }

        /// <summary>
        /// 已生成的表格字节作为附件下载
        /// </summary>
        public static void DownloadIWorkbook(byte[] buffer, string fileName, string ext)
        {
            // Only ".xls", in any case, gets the legacy type; every other ext, including an empty
            // one, is sent as xlsx.
            string contentType = string.Equals(ext, ".xls", StringComparison.OrdinalIgnoreCase)
                ? "application/vnd.ms-excel"
                : "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            FileDownHelper.Send(buffer, fileName + ext, contentType);
        }

        /// <summary>
        /// 单元格内容转文字（公式取其结果，日期按 yyyy-MM-dd HH:mm:ss）；空单元格为空串
        /// </summary>
        public static string GetCellStringValue(ICell cell)
        {
            if (cell == null) return "";
            // Formulas are not recalculated; the result cached in the file is used.
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    // Dates are stored as numbers, so the date-format check must come before the
                    // plain numeric case.
                    if (DateUtil.IsCellDateFormatted(cell)) return cell.DateCellValue?.ToString("yyyy-MM-dd HH:mm:ss") ?? "";
                    // This uses the current culture, so the decimal separator can be a comma.
                    return cell.NumericCellValue.ToString();
                case CellType.String:
                    return cell.StringCellValue ?? "";
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                case CellType.Blank:
                case CellType.Error:
                    return "";
                default:
                    return cell.ToString();
            }
        }

        /// <summary>
        /// 前 columnCount 列按内容调宽
        /// </summary>
        public static void AutoColumnWidth(ISheet sheet, int columnCount)
        {
            for (int i = 0; i < columnCount; i++) sheet.AutoSizeColumn(i);
        }

        /// <summary>
        /// 列表转 DataTable，列为 T 的公开属性
        /// </summary>
        public static DataTable ListToDataTable<T>(IList<T> list)
        {
            var table = new DataTable(typeof(T).Name);
            PropertyInfo[] props = typeof(T).GetProperties();
            foreach (var p in props)
            {
                // DataColumn does not accept Nullable types, so int? becomes an int column and a
                // null value becomes DBNull.
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                table.Columns.Add(p.Name, t);
            }
            foreach (var item in list)
            {
                var row = table.NewRow();
                foreach (var p in props) row[p.Name] = p.GetValue(item, null) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// 按 DataTable 各列的最长内容（列名与值）设列宽，列的默认样式为 cellStyle
        /// </summary>
        public static void SetColumnWidth(DataTable table, ISheet sheet, ICellStyle cellStyle)
        {
            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Width is measured in UTF-8 bytes, so a Chinese character counts as 3 and CJK
                // text gets wider columns than Latin text of the same length.
                int max = System.Text.Encoding.UTF8.GetByteCount(table.Columns[i].ColumnName);
                foreach (DataRow row in table.Rows)
                {
                    int len = System.Text.Encoding.UTF8.GetByteCount(Convert.ToString(row[i]));
                    if (len > max) max = len;
                }
                // Width is in 1/256 of a character, and 255 characters is the cap. For example, a
                // longest entry of 10 gives (10 + 2) × 256 = 3072.
                sheet.SetColumnWidth(i, Math.Min(255, max + 2) * 256);
                sheet.SetDefaultColumnStyle(i, cellStyle);
            }
        }
    }
}
