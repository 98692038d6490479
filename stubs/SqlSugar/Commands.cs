// Stand-in for the unserved SqlSugar package: Insertable, Updateable, Deleteable, InsertNav and SimpleClient.
using Dapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace SqlSugar
{
    /// <summary>Inserts the given rows (every mapped column but identity ones) as batched, parameterised INSERTs.</summary>
    public class Insertable<T> where T : class, new()
    {
        readonly SqlSugarClient db;
        readonly List<T> rows;
        string table;
        bool diff;
        internal Insertable(SqlSugarClient db, List<T> rows) { this.db = db; this.rows = rows; }

        public Insertable<T> AS(string tableName) { table = tableName; return this; }
        public Insertable<T> EnableDiffLogEventIF(bool isEnableDiffLog) { diff = isEnableDiffLog; return this; }
        /// <summary>Values are always sent as parameters here.</summary>
        public Insertable<T> UseParameter() => this;
        public int ExecuteCommand() => Execute(false);
        /// <summary>
        /// Runs the insert synchronously and wraps the count in a finished task, unlike SqlSugar,
        /// whose async commands run asynchronously.
        /// </summary>
        public Task<int> ExecuteCommandAsync() => Task.FromResult(ExecuteCommand());
        /// <summary>Inserts row by row and writes each generated identity value back into its entity.</summary>
        public bool ExecuteCommandIdentityIntoEntity() => Execute(true) > 0;
        public Task<bool> ExecuteCommandIdentityIntoEntityAsync() => Task.FromResult(ExecuteCommandIdentityIntoEntity());

        int Execute(bool identityIntoEntity)
        {
            if (rows.Count == 0) return 0;
            var e = db.Entity(typeof(T));
            var name = table ?? e.DbTableName;
            var columns = e.Columns.Where(c => !c.IsIgnore && !c.IsIdentity).ToList();
            var identity = identityIntoEntity ? e.Columns.FirstOrDefault(c => c.IsIdentity && !c.IsIgnore) : null;
            var batch = identity != null ? 1 : Math.Max(1, 10000 / Math.Max(1, columns.Count));
            var start = DateTime.Now;
            string sql = null;
            int total = 0;
            for (int i = 0; i < rows.Count; i += batch)
            {
                var pars = new List<SugarParameter>();
                var exp = new SqlExp(db, pars);
                var chunk = rows.Skip(i).Take(batch).ToList();
                sql = $"INSERT INTO {db.QTable(name)} ({string.Join(", ", columns.Select(c => db.Q(c.DbColumnName)))}) VALUES "
                    + string.Join(", ", chunk.Select(r => "(" + string.Join(", ", columns.Select(c => exp.Param(c.PropertyInfo.GetValue(r)))) + ")"));
                if (identity == null)
                {
                    total += db.Run(sql, pars, (c, cmd) => c.Execute(cmd));
                    continue;
                }
                sql += db.IsPg ? " RETURNING " + db.Q(identity.DbColumnName) : "; SELECT LAST_INSERT_ID()";
                var id = db.Run(sql, pars, (c, cmd) => c.ExecuteScalar(cmd));
                identity.PropertyInfo.SetValue(chunk[0], SqlSugarClient.ChangeType(id, identity.PropertyInfo.PropertyType));
                total++;
            }
            if (diff) db.RaiseDiff(DiffType.insert, null, rows, start, sql, name);
            return total;
        }
    }

    public interface IUpdateable<T> where T : class, new()
    {
        IUpdateable<T> AS(string tableName);
        IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns);
        IUpdateable<T> EnableDiffLogEventIF(bool isEnableDiffLog);
        IUpdateable<T> Where(Expression<Func<T, bool>> expression);
        IUpdateable<T> WhereColumns(string columnName);
        IUpdateable<T> SetColumns(Expression<Func<T, bool>> assignment);
        IUpdateable<T> SetColumns(Expression<Func<T, T>> columns);
        int ExecuteCommand();
        Task<int> ExecuteCommandAsync();
    }

    /// <summary>
    /// Entities are updated by primary key (or WhereColumns), every mapped column set; with SetColumns or a dto
    /// object, one UPDATE sets just those columns on the rows matching Where.
    /// </summary>
    public class Updateable<T> : IUpdateable<T> where T : class, new()
    {
        readonly SqlSugarClient db;
        readonly List<T> rows;
        readonly object dto;
        readonly List<SugarParameter> pars = new List<SugarParameter>();
        readonly List<string> sets = new List<string>(), wheres = new List<string>(), whereColumns = new List<string>();
        string table;
        bool ignoreNull, diff;
        internal Updateable(SqlSugarClient db, List<T> rows, object dto) { this.db = db; this.rows = rows; this.dto = dto; }

        SqlExp Exp(LambdaExpression l) => new SqlExp(db, pars).Table(l.Parameters[0], null, typeof(T));
        EntityInfo Entity => db.Entity(typeof(T));

        public IUpdateable<T> AS(string tableName) { table = tableName; return this; }
        public IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns) { ignoreNull = ignoreAllNullColumns; return this; }
        public IUpdateable<T> EnableDiffLogEventIF(bool isEnableDiffLog) { diff = isEnableDiffLog; return this; }
        public IUpdateable<T> Where(Expression<Func<T, bool>> expression) { wheres.Add(Exp(expression).Sql(expression)); return this; }
        public IUpdateable<T> WhereColumns(string columnName) { whereColumns.Add(columnName); return this; }

        /// <summary>it => it.A == value (&amp;&amp; it.B == value ...): each comparison becomes "A = value".</summary>
        public IUpdateable<T> SetColumns(Expression<Func<T, bool>> assignment)
        {
            var exp = Exp(assignment);
            void Add(Expression e)
            {
                if (e is BinaryExpression a && a.NodeType == ExpressionType.AndAlso) { Add(a.Left); Add(a.Right); return; }
                var b = (BinaryExpression)e;
                sets.Add(exp.Sql(b.Left) + " = " + exp.Sql(b.Right));
            }
            Add(assignment.Body);
            return this;
        }

        /// <summary>it => new T { A = value, ... }</summary>
        public IUpdateable<T> SetColumns(Expression<Func<T, T>> columns)
        {
            var exp = Exp(columns);
            foreach (var b in ((MemberInitExpression)columns.Body).Bindings.OfType<MemberAssignment>())
                sets.Add(exp.Column(null, Entity, b.Member.Name) + " = " + exp.Sql(b.Expression));
            return this;
        }

        EntityColumnInfo Find(string name) => Entity.Columns.FirstOrDefault(c => !c.IsIgnore &&
            (string.Equals(c.PropertyName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(c.DbColumnName, name, StringComparison.OrdinalIgnoreCase)));

        /// <summary>
        /// Runs synchronously and returns a completed task, whereas SqlSugar executes the update
        /// asynchronously.
        /// </summary>
        public Task<int> ExecuteCommandAsync() => Task.FromResult(ExecuteCommand());
        public int ExecuteCommand()
        {
            var name = db.QTable(table ?? Entity.DbTableName);
            var start = DateTime.Now;
            var exp = new SqlExp(db, pars);
            string sql;
            int result = 0;
            if (sets.Count > 0 || dto != null)
            {
                var assigns = new List<string>(sets);
                foreach (var p in SqlSugarClient.ToParameters(dto))
                {
                    var c = Find(p.ParameterName);
                    if (c == null) continue;
                    if (whereColumns.Any(w => Find(w) == c)) { if (p.Value != null) wheres.Add(db.Q(c.DbColumnName) + " = " + exp.Param(p.Value)); continue; }
                    if (c.IsPrimarykey || c.IsIdentity || (ignoreNull && p.Value == null)) continue;
                    assigns.Add(db.Q(c.DbColumnName) + " = " + exp.Param(p.Value));
                }
                if (wheres.Count == 0) throw new InvalidOperationException("Update of set columns needs a Where condition");
                if (assigns.Count == 0) return 0;
                sql = $"UPDATE {name} SET {string.Join(", ", assigns)} WHERE {string.Join(" AND ", wheres.Select(w => "(" + w + ")"))}";
                result = db.Run(sql, pars, (c, cmd) => c.Execute(cmd));
            }
            else
            {
                if (rows.Count == 0) return 0;
                var keys = whereColumns.Count > 0 ? whereColumns.Select(Find).ToList() : Entity.Columns.Where(c => c.IsPrimarykey && !c.IsIgnore).ToList();
                if (keys.Count == 0 || keys.Contains(null)) throw new InvalidOperationException(Entity.EntityName + " has no primary key to update by");
                var columns = Entity.Columns.Where(c => !c.IsIgnore && !c.IsIdentity && !keys.Contains(c)).ToList();
                var statements = new List<string>();
                var shared = pars.Count;
                for (int i = 0; i < rows.Count; i++)
                {
                    var row = rows[i];
                    var assigns = columns.Select(c => (c, v: c.PropertyInfo.GetValue(row))).Where(x => !(ignoreNull && x.v == null))
                        .Select(x => db.Q(x.c.DbColumnName) + " = " + exp.Param(x.v)).ToList();
                    var where = keys.Select(k => db.Q(k.DbColumnName) + " = " + exp.Param(k.PropertyInfo.GetValue(row))).Concat(wheres.Select(w => "(" + w + ")"));
                    if (assigns.Count > 0) statements.Add($"UPDATE {name} SET {string.Join(", ", assigns)} WHERE {string.Join(" AND ", where)}");
                    if (statements.Count == 0 || (statements.Count < 50 && i < rows.Count - 1)) continue;
                    result += db.Run(string.Join(";\n", statements), pars, (c, cmd) => c.Execute(cmd));
                    statements.Clear();
                    pars.RemoveRange(shared, pars.Count - shared);
                }
                sql = null;
            }
            if (diff) db.RaiseDiff(DiffType.update, null, rows, start, sql, table ?? Entity.DbTableName);
            return result;
        }
    }

    /// <summary>Deletes the given entities (by primary key), the keys given to In, or the rows matching Where.</summary>
    public class Deleteable<T> where T : class, new()
    {
        readonly SqlSugarClient db;
        readonly List<T> rows;
        readonly List<SugarParameter> pars = new List<SugarParameter>();
        readonly List<string> wheres = new List<string>();
        string table;
        bool diff;
        /// <summary>rows: the entities to delete by key (an empty list deletes nothing); null when conditions pick the rows.</summary>
        internal Deleteable(SqlSugarClient db, List<T> rows) { this.db = db; this.rows = rows; }

        EntityColumnInfo Key
        {
            get
            {
                var e = db.Entity(typeof(T));
                return e.Columns.FirstOrDefault(c => c.IsPrimarykey && !c.IsIgnore) ?? throw new InvalidOperationException(e.EntityName + " has no primary key to delete by");
            }
        }

        public Deleteable<T> AS(string tableName) { table = tableName; return this; }
        public Deleteable<T> EnableDiffLogEventIF(bool isEnableDiffLog) { diff = isEnableDiffLog; return this; }
        public Deleteable<T> Where(Expression<Func<T, bool>> expression)
        {
            wheres.Add(new SqlExp(db, pars).Table(expression.Parameters[0], null, typeof(T)).Sql(expression));
            return this;
        }
        public Deleteable<T> Where(string whereSql, object parameters = null)
        {
            wheres.Add(whereSql);
            pars.AddRange(SqlSugarClient.ToParameters(parameters));
            return this;
        }
        /// <summary>One key, or an array/list of keys.</summary>
        public Deleteable<T> In(object primaryKeyValues)
        {
            var values = primaryKeyValues is IEnumerable list && !(primaryKeyValues is string) ? list.Cast<object>().ToList() : new List<object> { primaryKeyValues };
            var exp = new SqlExp(db, pars);
            wheres.Add(values.Count == 0 ? "1 = 0" : db.Q(Key.DbColumnName) + " IN (" + string.Join(", ", values.Select(exp.Param)) + ")");
            return this;
        }

        /// <summary>
        /// Runs synchronously and returns a completed task, whereas SqlSugar executes the delete
        /// asynchronously.
        /// </summary>
        public Task<int> ExecuteCommandAsync() => Task.FromResult(ExecuteCommand());
        public int ExecuteCommand()
        {
            if (rows != null) In(rows.Select(r => Key.PropertyInfo.GetValue(r)).ToList());
            if (wheres.Count == 0) throw new InvalidOperationException("Delete needs a condition");
            var name = table ?? db.Entity(typeof(T)).DbTableName;
            var start = DateTime.Now;
            var sql = $"DELETE FROM {db.QTable(name)} WHERE {string.Join(" AND ", wheres.Select(w => "(" + w + ")"))}";
            var result = db.Run(sql, pars, (c, cmd) => c.Execute(cmd));
            if (diff) db.RaiseDiff(DiffType.delete, rows ?? new List<T>(), null, start, sql, name);
            return result;
        }
    }

    /// <summary>Inserts the rows, then the children held in each Include'd navigation property.</summary>
    public class InsertNavProvider<T> where T : class, new()
    {
        readonly SqlSugarClient db;
        readonly List<T> rows;
        readonly List<PropertyInfo> navigations = new List<PropertyInfo>();
        internal InsertNavProvider(SqlSugarClient db, List<T> rows) { this.db = db; this.rows = rows; }

        public InsertNavProvider<T> Include<TNav>(Expression<Func<T, TNav>> navigation)
        {
            navigations.Add((PropertyInfo)((MemberExpression)navigation.Body).Member);
            return this;
        }

        /// <summary>With [Navigate(OneToMany, nameof(Child.ParentId))] the children's ParentId is set to the parent's key first.</summary>
        public bool ExecuteCommand()
        {
            db.Insertable(rows).ExecuteCommandIdentityIntoEntity();
            var key = db.Entity(typeof(T)).Columns.FirstOrDefault(c => c.IsPrimarykey)?.PropertyInfo;
            foreach (var nav in navigations)
            {
                var link = nav.GetCustomAttribute<Navigate>();
                var childType = nav.PropertyType.IsGenericType ? nav.PropertyType.GetGenericArguments()[0] : nav.PropertyType.GetElementType() ?? nav.PropertyType;
                var children = new List<object>();
                foreach (var row in rows)
                {
                    var value = nav.GetValue(row);
                    if (value == null) continue;
                    foreach (var child in value is IEnumerable items ? items.Cast<object>() : new[] { value })
                    {
                        // Only OneToMany navigations get the parent's key written into the
                        // children here; children of any other navigation type are inserted
                        // unlinked, unlike SqlSugar's InsertNav, which also links OneToOne and
                        // ManyToMany.
                        if (link?.NavigateType == NavigateType.OneToMany && key != null) childType.GetProperty(link.Name)?.SetValue(child, key.GetValue(row));
                        children.Add(child);
                    }
                }
                typeof(InsertNavProvider<T>).GetMethod(nameof(InsertAll), BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(childType).Invoke(null, new object[] { db, children });
            }
            return true;
        }

        static int InsertAll<TChild>(SqlSugarClient db, List<object> children) where TChild : class, new() => db.Insertable(children.Cast<TChild>().ToList()).ExecuteCommand();
    }

    /// <summary>Single-entity repository over a client (Context).</summary>
    public class SimpleClient<T> where T : class, new()
    {
        public SimpleClient(ISqlSugarClient context) { Context = context; }
        public ISqlSugarClient Context { get; set; }

        public T GetById(object id) => Context.Queryable<T>().InSingle(id);
        public bool Insert(T insertObj) => Context.Insertable(insertObj).ExecuteCommand() > 0;
        public bool Update(T updateObj) => Context.Updateable(updateObj).ExecuteCommand() > 0;
        public bool Delete(Expression<Func<T, bool>> whereExpression) => Context.Deleteable<T>().Where(whereExpression).ExecuteCommand() > 0;
        public IUpdateable<T> AsUpdateable() => Context.Updateable<T>();
    }
}
