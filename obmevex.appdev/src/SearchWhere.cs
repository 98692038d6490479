/*
 * Vets a searchWhere filter before it is pasted into SQL. Reading from the start, the text must
 * split completely into whitespace, quoted strings, @parameters, numbers, comparison operators,
 * parentheses, commas, listed keywords, or columns qualified in the base query. Any other piece
 * raises ArgumentException("searchWhere"); otherwise the text is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：查询条件(searchWhere)只允许所包查询的列名、参数、数字、字符串和比较/逻辑运算符
    /// </summary>
    internal static class SearchWhere
    {
        private static readonly Regex Token = new Regex(@"\G(?:\s+|'(?:[^'\\]|'')*'|@\w+|-?\d+(?:\.\d+)?|(?:t\.)?([A-Za-z_]\w*)|<>|!=|<=|>=|[=<>(),])");
        private static readonly HashSet<string> Words = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN" };

        public static string Check(string where, string sql)
        {
            // Every word after a dot in sql counts as a column, so "t.ItemCode" adds ItemCode,
            // compared case-insensitively.
            var columns = new HashSet<string>(Regex.Matches(sql, @"\w+\.(\w+)").Select(m => m.Groups[1].Value), StringComparer.OrdinalIgnoreCase);
            for (int pos = 0; pos < where.Length;)
            {
                var m = Token.Match(where, pos);
                // "ItemCode = 1; DROP" fails at ';'. "SELECT" fails because it is neither a listed
                // keyword nor a column.
                if (!m.Success || m.Length == 0 || (m.Groups[1].Success && !Words.Contains(m.Groups[1].Value) && !columns.Contains(m.Groups[1].Value)))
                {
                    throw new ArgumentException("searchWhere");
                }
                pos += m.Length;
            }
            return where;
        }
    }
}
