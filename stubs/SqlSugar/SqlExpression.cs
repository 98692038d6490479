// Stand-in for the unserved SqlSugar package: turns the lambda conditions its callers write into parameterised SQL.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlSugar
{
    /// <summary>
    /// Translates one query's lambdas. Lambda parameters are bound to a table alias (entity columns) or to a
    /// projection (members of a Select result); anything that uses no bound parameter is evaluated here and sent
    /// as a parameter, so captured variables never reach the SQL text.
    /// </summary>
    internal class SqlExp
    {
        readonly SqlSugarClient db;
        readonly List<SugarParameter> pars;
        readonly Dictionary<ParameterExpression, (string alias, EntityInfo entity)> tables = new Dictionary<ParameterExpression, (string, EntityInfo)>();
        readonly Dictionary<ParameterExpression, Dictionary<string, Expression>> projections = new Dictionary<ParameterExpression, Dictionary<string, Expression>>();

        public SqlExp(SqlSugarClient db, List<SugarParameter> pars) { this.db = db; this.pars = pars; }

        public SqlExp Table(ParameterExpression p, string alias, Type type)
        {
            tables[p] = (alias, db.Entity(type));
            return this;
        }

        /// <summary>Members of p stand for the parts of the selector's body (new { A = a.X } or new R { A = a.X }).</summary>
        public SqlExp Projection(ParameterExpression p, LambdaExpression selector)
        {
            var map = new Dictionary<string, Expression>();
            var body = Strip(selector.Body);
            if (body is NewExpression ne && ne.Members != null)
                for (int i = 0; i < ne.Members.Count; i++) map[ne.Members[i].Name] = ne.Arguments[i];
            else if (body is MemberInitExpression mi)
                foreach (var b in mi.Bindings.OfType<MemberAssignment>()) map[b.Member.Name] = b.Expression;
            projections[p] = map;
            return this;
        }

        public string Column(string alias, EntityInfo e, string property)
        {
            var c = e.Columns.FirstOrDefault(x => x.PropertyName == property && !x.IsIgnore)
                ?? throw new NotSupportedException($"{e.EntityName}.{property} is not a mapped column");
            return (alias == null ? "" : alias + ".") + db.Q(c.DbColumnName);
        }

        public string Param(object value)
        {
            if (value == null) return "NULL";
            var name = "@sp" + pars.Count;
            pars.Add(new SugarParameter(name, value));
            return name;
        }

        static Expression Strip(Expression e)
        {
            while (e is UnaryExpression u && (u.NodeType == ExpressionType.Convert || u.NodeType == ExpressionType.Quote)) e = u.Operand;
            return e;
        }

        bool Bound(Expression e)
        {
            var f = new Finder { Keys = new HashSet<ParameterExpression>(tables.Keys.Concat(projections.Keys)) };
            f.Visit(e);
            return f.Found;
        }

        class Finder : ExpressionVisitor
        {
            public HashSet<ParameterExpression> Keys; public bool Found;
            protected override Expression VisitParameter(ParameterExpression node) { Found |= Keys.Contains(node); return node; }
        }

        public static object Eval(Expression e)
        {
            if (e is ConstantExpression c) return c.Value;
            if (e is MemberExpression m && (m.Expression == null || m.Expression is ConstantExpression || m.Expression is MemberExpression))
            {
                var o = m.Expression == null ? null : Eval(m.Expression);
                return m.Member is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m.Member).GetValue(o);
            }
            return Expression.Lambda(e).Compile().DynamicInvoke();
        }

        /// <summary>"a, b DESC" for x => x.A or x => new { x.A, x.B }.</summary>
        public string List(LambdaExpression l, string suffix = "")
        {
            var body = Strip(l.Body);
            var items = body is NewExpression ne ? ne.Arguments : (IEnumerable<Expression>)new[] { body };
            return string.Join(", ", items.Select(x => Sql(x) + suffix));
        }

        public string Sql(Expression e)
        {
            if (e is LambdaExpression l) return Sql(l.Body);
            if (!Bound(e)) return Param(Eval(e));
            switch (e)
            {
                case UnaryExpression u when u.NodeType == ExpressionType.Not:
                    return "NOT (" + Sql(u.Operand) + ")";
                case UnaryExpression u when u.NodeType == ExpressionType.Convert || u.NodeType == ExpressionType.ConvertChecked || u.NodeType == ExpressionType.Quote:
                    return Sql(u.Operand);
                case BinaryExpression b:
                    return Binary(b);
                case MemberExpression m:
                    return Member(m);
                case MethodCallExpression mc:
                    return Call(mc);
            }
            throw new NotSupportedException("SqlSugar stand-in cannot translate: " + e);
        }

        bool IsNull(Expression e) => !Bound(e) && Eval(e) == null;

        string Binary(BinaryExpression b)
        {
            if (b.NodeType == ExpressionType.Equal || b.NodeType == ExpressionType.NotEqual)
            {
                var not = b.NodeType == ExpressionType.NotEqual ? "NOT " : "";
                if (IsNull(b.Right)) return $"({Sql(b.Left)} IS {not}NULL)";
                if (IsNull(b.Left)) return $"({Sql(b.Right)} IS {not}NULL)";
            }
            string op;
            switch (b.NodeType)
            {
                case ExpressionType.AndAlso: op = "AND"; break;
                case ExpressionType.OrElse: op = "OR"; break;
                case ExpressionType.Equal: op = "="; break;
                case ExpressionType.NotEqual: op = "<>"; break;
                case ExpressionType.LessThan: op = "<"; break;
                case ExpressionType.LessThanOrEqual: op = "<="; break;
                case ExpressionType.GreaterThan: op = ">"; break;
                case ExpressionType.GreaterThanOrEqual: op = ">="; break;
                // Arithmetic and other operators throw in this stub, whereas SqlSugar turns
                // expressions such as x.Count + 1 into SQL arithmetic.
                default: throw new NotSupportedException("SqlSugar stand-in cannot translate operator " + b.NodeType);
            }
            return $"({Sql(b.Left)} {op} {Sql(b.Right)})";
        }

        string Member(MemberExpression m)
        {
            if (m.Expression is ParameterExpression p)
            {
                if (tables.TryGetValue(p, out var t)) return Column(t.alias, t.entity, m.Member.Name);
                if (projections.TryGetValue(p, out var map) && map.TryGetValue(m.Member.Name, out var src)) return Sql(src);
            }
            throw new NotSupportedException("SqlSugar stand-in cannot translate member: " + m);
        }

        string Call(MethodCallExpression mc)
        {
            var name = mc.Method.Name;
            var obj = mc.Object;
            var args = mc.Arguments;
            if (mc.Method.DeclaringType == typeof(string))
            {
                switch (name)
                {
                    case "IsNullOrEmpty": { var c = Sql(args[0]); return $"({c} IS NULL OR {c} = '')"; }
                    case "Contains": case "StartsWith": case "EndsWith": return Like(obj, args[0], name);
                    case "ToUpper": return "UPPER(" + Sql(obj) + ")";
                }
            }
            if (name == "Equals") return obj != null ? $"({Sql(obj)} = {Sql(args[0])})" : $"({Sql(args[0])} = {Sql(args[1])})";
            if (name == "Contains")
            {
                var coll = Unspan(obj ?? args[0]);
                var item = obj != null ? args[0] : args[1];
                if (!Bound(coll))
                {
                    var values = ((IEnumerable)Eval(coll) ?? new object[0]).Cast<object>().ToList();
                    if (values.Count == 0) return "(1 = 0)";
                    return $"({Sql(item)} IN ({string.Join(", ", values.Select(Param))}))";
                }
            }
            // Method calls other than those handled above throw in this stub; SqlSugar also
            // translates further ones, such as string.ToLower, and its SqlFunc helpers.
            throw new NotSupportedException("SqlSugar stand-in cannot translate call: " + mc);
        }

        /// <summary>C# 14 binds array.Contains(x) to MemoryExtensions.Contains over an implicit span; the array is what counts.</summary>
        static Expression Unspan(Expression e)
        {
            bool IsSpan(Type t) => t.Name.StartsWith("ReadOnlySpan") || t.Name.StartsWith("Span");
            if (e is MethodCallExpression m && m.Method.Name == "op_Implicit" && IsSpan(m.Type)) return m.Arguments[0];
            if (e is UnaryExpression u && u.Method?.Name == "op_Implicit" && IsSpan(u.Type)) return u.Operand;
            return e;
        }

        string Like(Expression column, Expression value, string kind)
        {
            var s = Convert.ToString(Eval(value));
            return $"({Sql(column)} LIKE {Param(kind == "StartsWith" ? s + "%" : kind == "EndsWith" ? "%" + s : "%" + s + "%")})";
        }
    }
}
