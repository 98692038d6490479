/*
 * Translates a lambda condition into a SQL WHERE expression and puts every value it needs into a
 * DynamicParameters. Sql walks the body recursively. A subtree that never touches the lambda's
 * parameter is compiled, run once and bound as a parameter named w0, w1 and so on, in the order
 * met. Subtrees that do touch it become column names, operators, IN or LIKE. Other shapes throw
 * NotSupportedException while the SQL is being built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Dapper;

namespace Obmevex.DataBase.Repository
{
    /// <summary>
    /// 把条件表达式译成 WHERE 子句：比较、与或非、null（可空列的 != 含 NULL 行）、集合.Contains(列) 得 IN、字符串列.Contains/StartsWith/EndsWith 得 LIKE；
    /// 不含实体参数的部分先求值，作为参数传入
    /// </summary>
    internal static class WhereSql
    {
        /// <summary>
        /// Only these node types become SQL operators; AND and OR carry spaces because both of
        /// their sides arrive parenthesized.
        /// </summary>
        private static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string>
        {
            { ExpressionType.Equal, "=" }, { ExpressionType.NotEqual, "<>" }, { ExpressionType.GreaterThan, ">" },
            { ExpressionType.GreaterThanOrEqual, ">=" }, { ExpressionType.LessThan, "<" }, { ExpressionType.LessThanOrEqual, "<=" },
            { ExpressionType.AndAlso, " AND " }, { ExpressionType.OrElse, " OR " }
        };

        public static string Of(LambdaExpression condition, DynamicParameters dp)
        {
            return Sql(condition.Body, dp);
        }

        private static string Sql(Expression e, DynamicParameters dp)
        {
            // In x => x.Age > limit + 1 with limit 9, the right side runs here and binds 10 as
            // @w0; a subtree that evaluates to null becomes the literal NULL.
            if (!UsesEntity(e)) return Value(Expression.Lambda(e).Compile().DynamicInvoke(), dp);
            switch (e)
            {
                case BinaryExpression b when Operators.ContainsKey(b.NodeType):
                    // The left side is translated first, so its parameters get the lower numbers.
                    string left = Sql(b.Left, dp), right = Sql(b.Right, dp);
                    // In SQL, = NULL never matches, so a comparison with a null right side becomes
                    // IS NULL or IS NOT NULL: x.Name == null gives (Name IS NULL).
                    if (right == "NULL" && (b.NodeType == ExpressionType.Equal || b.NodeType == ExpressionType.NotEqual))
                        return "(" + left + (b.NodeType == ExpressionType.Equal ? " IS NULL)" : " IS NOT NULL)");
                    // C# 的 null != 值 为真：可空列的 <> 也取 NULL 行
                    if (b.NodeType == ExpressionType.NotEqual && Nullable(b.Left))
                        return "(" + left + "<>" + right + " OR " + left + " IS NULL)";
                    return "(" + left + Operators[b.NodeType] + right + ")";
                case UnaryExpression u when u.NodeType == ExpressionType.Not:
                    return "NOT " + Sql(u.Operand, dp);
                // Convert nodes, which C# adds for example when comparing an int? column with an
                // int or an enum with its number, are dropped so that the column underneath is
                // reached.
                case UnaryExpression u when u.NodeType == ExpressionType.Convert:
                    return Sql(u.Operand, dp);
                case MemberExpression m when m.Expression is ParameterExpression:
                    // The member must be a property; EntityMap.Column applies any [Column] or
                    // [SugarColumn] name.
                    return EntityMap.Column((PropertyInfo)m.Member);
                // This case must come before the general Contains case: string.Contains on a
                // column becomes LIKE with % on both sides.
                case MethodCallExpression c when c.Method.Name == "Contains" && c.Object != null && c.Object.Type == typeof(string):
                    return Like(c, "%", "%", dp);
                // Covers any StartsWith or EndsWith call on a column. Its argument must not use
                // the entity, because Like compiles the argument on its own.
                case MethodCallExpression c when c.Method.Name == "StartsWith":
                    return Like(c, "", "%", dp);
                case MethodCallExpression c when c.Method.Name == "EndsWith":
                    return Like(c, "%", "", dp);
                case MethodCallExpression c when c.Method.Name == "Contains":
                    // Handles both list.Contains(item), where the list is the call target, and the
                    // static Enumerable.Contains(list, item).
                    var list = c.Object ?? c.Arguments[0];
                    var item = c.Object == null ? c.Arguments[1] : c.Arguments[0];
                    // ids.Contains(x.Id) gives (Id IN @w0), and Dapper expands a list parameter
                    // after IN into one parameter per element.
                    return "(" + Sql(item, dp) + " IN " + Value(Expression.Lambda(list).Compile().DynamicInvoke(), dp) + ")";
            }
            throw new NotSupportedException("condition not supported: " + e);
        }

        private static bool Nullable(Expression e)
        {
            while (e.NodeType == ExpressionType.Convert) e = ((UnaryExpression)e).Operand;
            // True for entity properties of reference type or Nullable<T>: string Name and int?
            // Age count, while int Age does not.
            return e is MemberExpression m && m.Expression is ParameterExpression && (!m.Type.IsValueType || System.Nullable.GetUnderlyingType(m.Type) != null);
        }

        private static string Like(MethodCallExpression c, string before, string after, DynamicParameters dp)
        {
            // The wildcards are joined to the value before binding, so StartsWith("ab") binds ab%
            // and gives (Name LIKE @w0).
            return "(" + Sql(c.Object, dp) + " LIKE " + Value(before + Expression.Lambda(c.Arguments[0]).Compile().DynamicInvoke() + after, dp) + ")";
        }

        private static string Value(object value, DynamicParameters dp)
        {
            if (value == null) return "NULL";
            // Sequences other than strings are copied into a list so that Dapper treats them as a
            // list parameter; a string stays a single value.
            if (value is IEnumerable && !(value is string)) value = ((IEnumerable)value).Cast<object>().ToList();
            // Names follow the count already in dp: an empty dp gives @w0, then @w1. The name is
            // added to dp without its @.
            var name = "@w" + dp.ParameterNames.Count();
            dp.Add(name.Substring(1), value);
            return name;
        }

        private static bool UsesEntity(Expression e)
        {
            // Any parameter anywhere in the subtree counts, including the parameters of nested
            // lambdas.
            var finder = new ParameterFinder();
            finder.Visit(e);
            return finder.Found;
        }

        private class ParameterFinder : ExpressionVisitor
        {
            /// <summary>
            /// Stays true once set, and the visitor still walks the rest of the tree.
            /// </summary>
            public bool Found;
            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }
    }
}
