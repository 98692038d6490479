// Stand-in for the unserved SqlSugar package: Queryable / SqlQueryable (where, order, group, joins, projections, paging).
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SqlSugar
{
    public interface ISugarQueryable<T>
    {
        ISugarQueryable<T> AS(string tableName);
        ISugarQueryable<T> With(string tableHint);
        ISugarQueryable<T> AddParameters(object parameters);
        ISugarQueryable<T> Where(Expression<Func<T, bool>> expression);
        ISugarQueryable<T> Where(string whereSql, object parameters = null);
        ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        ISugarQueryable<T> Filter(string filterJson, bool isAllFilter);
        ISugarQueryable<T> SplitTable(DateTime beginTime, DateTime endTime);
        ISugarQueryable<T> SplitTable(Func<List<SplitTableInfo>, IEnumerable<SplitTableInfo>> getTables);
        ISugarQueryable<T> OrderBy(string orderSql);
        ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T> OrderByDescending(Expression<Func<T, object>> expression);
        ISugarQueryable<T> GroupBy(Expression<Func<T, object>> expression);
        ISugarQueryable<T> Distinct();
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression);
        ISugarQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> on);
        ISugarQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> on);
        List<T> ToList();
        Task<List<T>> ToListAsync();
        T First();
        T First(Expression<Func<T, bool>> expression);
        Task<T> FirstAsync();
        T Single(Expression<Func<T, bool>> expression);
        T InSingle(object primaryKeyValue);
        Task<T> InSingleAsync(object primaryKeyValue);
        int Count();
        List<T> ToPageList(int pageIndex, int pageSize);
        List<T> ToPageList(int pageIndex, int pageSize, ref int totalNumber);
        List<T> ToPageList(int pageIndex, int pageSize, ref int totalNumber, ref int totalPage);
        Task<List<T>> ToPageListAsync(int pageIndex, int pageSize, RefAsync<int> totalNumber);
        List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, bool isContainOneself = true);
        Task<DataTable> ToDataTableAsync();
        Task<DataTable> ToDataTablePageAsync(int pageIndex, int pageSize);
        Task<DataTable> ToDataTablePageAsync(int pageIndex, int pageSize, RefAsync<int> totalNumber);
    }

    public interface ISugarQueryable<T, T2> : ISugarQueryable<T>
    {
        ISugarQueryable<T, T2> AS<TTable>(string tableName);
        new ISugarQueryable<T, T2> Where(Expression<Func<T, bool>> expression);
        ISugarQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression);
        ISugarQueryable<T, T2, T3> InnerJoin<T3>(Expression<Func<T, T2, T3, bool>> on);
        ISugarQueryable<T, T2, T3> LeftJoin<T3>(Expression<Func<T, T2, T3, bool>> on);
    }

    public interface ISugarQueryable<T, T2, T3> : ISugarQueryable<T>
    {
        ISugarQueryable<T, T2, T3> AS<TTable>(string tableName);
        ISugarQueryable<T, T2, T3> Where(Expression<Func<T, T2, T3, bool>> expression);
        ISugarQueryable<T, T2, T3> OrderBy(Expression<Func<T, T2, T3, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
    }

    public class SplitTableInfo
    {
        public string TableName { get; set; }
    }

    internal class QueryTable
    {
        public Type Type;
        public string Name;
        public string Alias;
        public string Join;
        public string On;
    }

    /// <summary>What one query has collected; tables are aliased t, t1, t2 in join order.</summary>
    internal class QueryState
    {
        public readonly SqlSugarClient Db;
        public readonly List<QueryTable> Tables = new List<QueryTable>();
        public readonly List<SugarParameter> Parameters = new List<SugarParameter>();
        public readonly List<string> Wheres = new List<string>(), Orders = new List<string>(), Groups = new List<string>();
        public string RawSql;
        public LambdaExpression Select;
        public bool Distinct;
        (string list, List<(int table, EntityColumnInfo column)> reads) projection;

        public QueryState(SqlSugarClient db, Type type)
        {
            Db = db;
            Tables.Add(new QueryTable { Type = type, Alias = "t" });
        }

        /// <summary>A translator for lambda l: its parameters are the joined tables in order, or the Select result.</summary>
        public SqlExp Exp(LambdaExpression l)
        {
            var exp = new SqlExp(Db, Parameters);
            var tableLambda = l;
            if (Select != null && l.Parameters.Count == 1 && l.Parameters[0].Type == Select.ReturnType)
            {
                exp.Projection(l.Parameters[0], Select);
                tableLambda = Select;
            }
            for (int i = 0; i < tableLambda.Parameters.Count; i++) exp.Table(tableLambda.Parameters[i], Tables[i].Alias, Tables[i].Type);
            return exp;
        }

        public void Join(string kind, Type type, LambdaExpression on)
        {
            Tables.Add(new QueryTable { Type = type, Alias = "t" + Tables.Count, Join = kind });
            Tables[Tables.Count - 1].On = Exp(on).Sql(on);
        }

        public void SetName(Type type, string name) => Tables.Last(t => t.Type == type).Name = name;

        string From()
        {
            if (RawSql != null) return "(" + RawSql + ") t";
            return string.Join(" ", Tables.Select(t =>
                (t.Join == null ? "" : t.Join + " ") + Db.QTable(t.Name ?? Db.Entity(t.Type).DbTableName) + " " + t.Alias + (t.On == null ? "" : " ON " + t.On)));
        }

        /// <summary>With a Select, each entity column the selector reads is fetched as c0, c1, ...; the selector itself runs here.</summary>
        (string list, List<(int table, EntityColumnInfo column)> reads) Projection()
        {
            if (projection.list != null) return projection;
            var reads = new List<(int, EntityColumnInfo)>();
            var finder = new ColumnFinder { Parameters = Select.Parameters.ToList() };
            finder.Visit(Select.Body);
            foreach (var (index, member) in finder.Used.Distinct())
            {
                var columns = Db.Entity(Tables[index].Type).Columns.Where(c => !c.IsIgnore && (member == null || c.PropertyName == member));
                reads.AddRange(columns.Select(c => (index, c)).Where(r => !reads.Contains(r)));
            }
            var list = reads.Count == 0 ? "1 AS " + Db.Q("c0")
                : string.Join(", ", reads.Select((r, k) => Tables[r.Item1].Alias + "." + Db.Q(r.Item2.DbColumnName) + " AS " + Db.Q("c" + k)));
            return projection = (list, reads);
        }

        class ColumnFinder : ExpressionVisitor
        {
            public List<ParameterExpression> Parameters;
            public readonly List<(int, string)> Used = new List<(int, string)>();
            protected override Expression VisitMember(MemberExpression node)
            {
                if (node.Expression is ParameterExpression p && Parameters.Contains(p)) { Used.Add((Parameters.IndexOf(p), node.Member.Name)); return node; }
                return base.VisitMember(node);
            }
            protected override Expression VisitParameter(ParameterExpression node)
            {
                if (Parameters.Contains(node)) Used.Add((Parameters.IndexOf(node), null));
                return node;
            }
        }

        string SelectList()
        {
            if (Select != null) return Projection().list;
            var type = Tables[0].Type;
            if (RawSql != null || type == typeof(object) || SqlSugarClient.IsScalar(type)) return "*";
            return string.Join(", ", Db.Entity(type).Columns.Where(c => !c.IsIgnore).Select(c => "t." + Db.Q(c.DbColumnName) + " AS " + Db.Q(c.PropertyName)));
        }

        public bool Plain => RawSql != null && Wheres.Count == 0 && Orders.Count == 0 && Groups.Count == 0 && Select == null && !Distinct;

        public string Sql(bool order = true)
        {
            if (Plain) return RawSql;
            var sql = "SELECT " + (Distinct ? "DISTINCT " : "") + SelectList() + " FROM " + From();
            if (Wheres.Count > 0) sql += " WHERE " + string.Join(" AND ", Wheres.Select(w => "(" + w + ")"));
            if (Groups.Count > 0) sql += " GROUP BY " + string.Join(", ", Groups);
            if (order && Orders.Count > 0) sql += " ORDER BY " + string.Join(", ", Orders);
            return sql;
        }

        /// <summary>
        /// Emits LIMIT/OFFSET for every database, unlike SqlSugar, which writes the paging syntax
        /// of the configured database type. Example: page 3 of size 20 gives LIMIT 20 OFFSET 40,
        /// and a pageIndex of 0 or below is treated as page 1.
        /// </summary>
        public static string Page(int pageIndex, int pageSize) => $" LIMIT {pageSize} OFFSET {(Math.Max(pageIndex, 1) - 1) * pageSize}";

        public int Count() => Convert.ToInt32(Db.Run("SELECT COUNT(1) FROM (" + Sql(false) + ") c", Parameters, (c, cmd) => c.ExecuteScalar(cmd)));

        public List<TResult> Query<TResult>(string sql)
        {
            if (Select == null)
            {
                Db.MapForDapper(typeof(TResult));
                return Db.Run(sql, Parameters, (c, cmd) => c.Query<TResult>(cmd).ToList());
            }
            var reads = Projection().reads;
            var selector = Select.Compile();
            return Db.Ado.Rows(sql, Parameters).Select(row =>
            {
                var args = Select.Parameters.Select(p => (object)null).ToArray();
                for (int k = 0; k < reads.Count; k++)
                {
                    var (index, column) = reads[k];
                    var target = args[index] ?? (args[index] = Activator.CreateInstance(Tables[index].Type));
                    column.PropertyInfo.SetValue(target, SqlSugarClient.ChangeType(row["c" + k], column.PropertyInfo.PropertyType));
                }
                for (int i = 0; i < args.Length; i++) args[i] = args[i] ?? Activator.CreateInstance(Tables[i].Type);
                return (TResult)selector.DynamicInvoke(args);
            }).ToList();
        }

        public DataTable Table(string sql) => Db.Run(sql, Parameters, (c, cmd) =>
        {
            var t = new DataTable();
            using (var r = c.ExecuteReader(cmd)) t.Load(r);
            return t;
        });
    }

    public class SugarQueryable<T> : ISugarQueryable<T>
    {
        internal readonly QueryState State;
        internal SugarQueryable(QueryState state) { State = state; }

        public ISugarQueryable<T> AS(string tableName) { State.Tables[0].Name = tableName; return this; }
        /// <summary>SQL Server table hints (WITH(NOLOCK)) have no meaning on MySql/PostgreSQL and are left out.</summary>
        public ISugarQueryable<T> With(string tableHint) => this;
        public ISugarQueryable<T> AddParameters(object parameters) { State.Parameters.AddRange(SqlSugarClient.ToParameters(parameters)); return this; }
        public ISugarQueryable<T> Where(Expression<Func<T, bool>> expression) => Where((LambdaExpression)expression);
        internal SugarQueryable<T> Where(LambdaExpression expression) { State.Wheres.Add(State.Exp(expression).Sql(expression)); return this; }
        public ISugarQueryable<T> Where(string whereSql, object parameters = null)
        {
            if (!string.IsNullOrWhiteSpace(whereSql)) State.Wheres.Add(whereSql);
            return AddParameters(parameters);
        }
        public ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression) => isWhere ? Where(expression) : this;
        public ISugarQueryable<T> Filter(string filterJson, bool isAllFilter) => throw new NotSupportedException("The SqlSugar stand-in has no JSON filters");
        /// <summary>No split tables are configured here: the query stays on the entity's one table.</summary>
        public ISugarQueryable<T> SplitTable(DateTime beginTime, DateTime endTime) => this;
        public ISugarQueryable<T> SplitTable(Func<List<SplitTableInfo>, IEnumerable<SplitTableInfo>> getTables)
        {
            var table = State.Tables[0];
            var chosen = getTables(new List<SplitTableInfo> { new SplitTableInfo { TableName = table.Name ?? State.Db.Entity(table.Type).DbTableName } }).FirstOrDefault();
            if (chosen != null) table.Name = chosen.TableName;
            return this;
        }
        public ISugarQueryable<T> OrderBy(string orderSql) { if (!string.IsNullOrWhiteSpace(orderSql)) State.Orders.Add(orderSql); return this; }
        public ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc) => Order(expression, type);
        internal SugarQueryable<T> Order(LambdaExpression expression, OrderByType type)
        {
            State.Orders.Add(State.Exp(expression).List(expression, type == OrderByType.Desc ? " DESC" : " ASC"));
            return this;
        }
        public ISugarQueryable<T> OrderByDescending(Expression<Func<T, object>> expression) => Order(expression, OrderByType.Desc);
        public ISugarQueryable<T> GroupBy(Expression<Func<T, object>> expression) { State.Groups.Add(State.Exp(expression).List(expression)); return this; }
        public ISugarQueryable<T> Distinct() { State.Distinct = true; return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression) => Project<TResult>(expression);
        internal ISugarQueryable<TResult> Project<TResult>(LambdaExpression expression) { State.Select = expression; return new SugarQueryable<TResult>(State); }
        public ISugarQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> on) { State.Join("INNER JOIN", typeof(T2), on); return new SugarQueryable<T, T2>(State); }
        public ISugarQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> on) { State.Join("LEFT JOIN", typeof(T2), on); return new SugarQueryable<T, T2>(State); }

        public List<T> ToList() => State.Query<T>(State.Sql());
        /// <summary>
        /// Runs the query synchronously and wraps the list in a completed task, unlike SqlSugar,
        /// whose async queries run asynchronously.
        /// </summary>
        public Task<List<T>> ToListAsync() => Task.FromResult(ToList());
        /// <summary>
        /// Both this method and FirstAsync append LIMIT 1 on every database, whereas SqlSugar takes
        /// the first row with the syntax of the configured database type.
        /// </summary>
        public T First() => State.Query<T>(State.Sql() + " LIMIT 1").FirstOrDefault();
        public T First(Expression<Func<T, bool>> expression) => ((SugarQueryable<T>)Where(expression)).First();
        public Task<T> FirstAsync() => Task.FromResult(First());
        public T Single(Expression<Func<T, bool>> expression)
        {
            var list = State.Query<T>(((SugarQueryable<T>)Where(expression)).State.Sql() + " LIMIT 2");
            if (list.Count > 1) throw new InvalidOperationException("Single found more than one row");
            return list.FirstOrDefault();
        }
        public T InSingle(object primaryKeyValue)
        {
            var e = State.Db.Entity(typeof(T));
            var key = e.Columns.FirstOrDefault(c => c.IsPrimarykey) ?? throw new InvalidOperationException(e.EntityName + " has no primary key");
            var exp = new SqlExp(State.Db, State.Parameters);
            State.Wheres.Add("t." + State.Db.Q(key.DbColumnName) + " = " + exp.Param(primaryKeyValue));
            return First();
        }
        public Task<T> InSingleAsync(object primaryKeyValue) => Task.FromResult(InSingle(primaryKeyValue));
        public int Count() => State.Count();
        public List<T> ToPageList(int pageIndex, int pageSize) => State.Query<T>(State.Sql() + QueryState.Page(pageIndex, pageSize));
        public List<T> ToPageList(int pageIndex, int pageSize, ref int totalNumber)
        {
            totalNumber = Count();
            return ToPageList(pageIndex, pageSize);
        }
        public List<T> ToPageList(int pageIndex, int pageSize, ref int totalNumber, ref int totalPage)
        {
            var list = ToPageList(pageIndex, pageSize, ref totalNumber);
            totalPage = pageSize > 0 ? (totalNumber + pageSize - 1) / pageSize : 0;
            return list;
        }
        public Task<List<T>> ToPageListAsync(int pageIndex, int pageSize, RefAsync<int> totalNumber)
        {
            int total = 0;
            var list = ToPageList(pageIndex, pageSize, ref total);
            totalNumber.Value = total;
            return Task.FromResult(list);
        }

        /// <summary>The row whose key is primaryKeyValue (if isContainOneself) and every row below it through parentIdExpression.</summary>
        public List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, bool isContainOneself = true)
        {
            var e = State.Db.Entity(typeof(T));
            var key = (e.Columns.FirstOrDefault(c => c.IsPrimarykey) ?? throw new InvalidOperationException(e.EntityName + " has no primary key")).PropertyInfo;
            var body = parentIdExpression.Body is UnaryExpression u ? u.Operand : parentIdExpression.Body;
            var parent = typeof(T).GetProperty(((MemberExpression)body).Member.Name);
            var all = ToList();
            var result = isContainOneself ? all.Where(x => Convert.ToString(key.GetValue(x)) == Convert.ToString(primaryKeyValue)).ToList() : new List<T>();
            var seen = new HashSet<string> { Convert.ToString(primaryKeyValue) };
            var queue = new Queue<string>(seen);
            while (queue.Count > 0)
            {
                var id = queue.Dequeue();
                foreach (var child in all.Where(x => Convert.ToString(parent.GetValue(x)) == id))
                {
                    var childId = Convert.ToString(key.GetValue(child));
                    if (!seen.Add(childId)) continue;
                    result.Add(child);
                    queue.Enqueue(childId);
                }
            }
            return result;
        }

        public DataTable ToDataTable() => State.Table(State.Sql());
        public Task<DataTable> ToDataTableAsync() => Task.FromResult(ToDataTable());
        public DataTable ToDataTablePage(int pageIndex, int pageSize) => State.Table(State.Sql() + QueryState.Page(pageIndex, pageSize));
        public Task<DataTable> ToDataTablePageAsync(int pageIndex, int pageSize) => Task.FromResult(ToDataTablePage(pageIndex, pageSize));
        public Task<DataTable> ToDataTablePageAsync(int pageIndex, int pageSize, RefAsync<int> totalNumber)
        {
            totalNumber.Value = Count();
            return ToDataTablePageAsync(pageIndex, pageSize);
        }
    }

    public class SugarQueryable<T, T2> : SugarQueryable<T>, ISugarQueryable<T, T2>
    {
        internal SugarQueryable(QueryState state) : base(state) { }
        public ISugarQueryable<T, T2> AS<TTable>(string tableName) { State.SetName(typeof(TTable), tableName); return this; }
        public new ISugarQueryable<T, T2> Where(Expression<Func<T, bool>> expression) { base.Where(expression); return this; }
        public ISugarQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression) { Where((LambdaExpression)expression); return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression) => Project<TResult>(expression);
        public ISugarQueryable<T, T2, T3> InnerJoin<T3>(Expression<Func<T, T2, T3, bool>> on) { State.Join("INNER JOIN", typeof(T3), on); return new SugarQueryable<T, T2, T3>(State); }
        public ISugarQueryable<T, T2, T3> LeftJoin<T3>(Expression<Func<T, T2, T3, bool>> on) { State.Join("LEFT JOIN", typeof(T3), on); return new SugarQueryable<T, T2, T3>(State); }
    }

    public class SugarQueryable<T, T2, T3> : SugarQueryable<T>, ISugarQueryable<T, T2, T3>
    {
        internal SugarQueryable(QueryState state) : base(state) { }
        public ISugarQueryable<T, T2, T3> AS<TTable>(string tableName) { State.SetName(typeof(TTable), tableName); return this; }
        public ISugarQueryable<T, T2, T3> Where(Expression<Func<T, T2, T3, bool>> expression) { Where((LambdaExpression)expression); return this; }
        public ISugarQueryable<T, T2, T3> OrderBy(Expression<Func<T, T2, T3, object>> expression, OrderByType type = OrderByType.Asc) { Order(expression, type); return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression) => Project<TResult>(expression);
    }
}
