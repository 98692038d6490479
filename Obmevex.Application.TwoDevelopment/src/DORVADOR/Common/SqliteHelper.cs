/*
 * Writes a fresh SQLite file through one connection and one transaction per thread, both held in
 * ThreadStatic fields. Calls must come in order: NewSqliteDatabase, then any number of Execute
 * calls, then SaveChange to commit or Close to drop the work. Execute before NewSqliteDatabase or
 * after closing finds no connection. Query reads through a connection the caller opened with Open
 * and still owns.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 项目备份用的 SQLite 库（Mono 自带的 Mono.Data.Sqlite）。一个线程一个库：新建并打开、在事务里写、SaveChange 提交并关闭
    /// </summary>
    public static class SqliteHelper
    {
        /// <summary>
        /// Being ThreadStatic, each thread sees its own connection and transaction, so backups on
        /// different threads do not share a transaction.
        /// </summary>
        [ThreadStatic] private static SqliteConnection connection;
        [ThreadStatic] private static SqliteTransaction transaction;

        /// <summary>
        /// 新建（已有则覆盖）并打开库，开始事务
        /// </summary>
        public static void NewSqliteDatabase(string path)
        {
            // Closing first drops any unfinished work this thread left open, so one thread never
            // holds two databases.
            Close();
            if (File.Exists(path)) File.Delete(path);
            SqliteConnection.CreateFile(path);
            connection = Open(path);
            transaction = connection.BeginTransaction();
        }

        /// <summary>
        /// 打开已有的库
        /// </summary>
        public static SqliteConnection Open(string path)
        {
            var conn = new SqliteConnection("Data Source=" + path + ";Version=3;");
            conn.Open();
            return conn;
        }

        public static int Execute(string sql, params object[] values)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.Transaction = transaction;
                for (int i = 0; i < values.Length; i++)
                {
                    // Values bind by position, so the SQL must name them @p0, @p1 and so on in the
                    // order they are passed; null is sent as DBNull.
                    cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
                }
                return cmd.ExecuteNonQuery();
            }
        }

        public static DataTable Query(SqliteConnection conn, string sql)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                var table = new DataTable();
                using (var reader = cmd.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            }
        }

        /// <summary>
        /// 提交并关闭
        /// </summary>
        public static void SaveChange()
        {
            // The commit happens before the connection closes, so Close then only clears the
            // fields.
            transaction?.Commit();
            transaction = null;
            Close();
        }

        /// <summary>
        /// 放弃未提交的内容并关闭
        /// </summary>
        public static void Close()
        {
            // Disposing a transaction that was not committed rolls it back.
            transaction?.Dispose();
            transaction = null;
            connection?.Close();
            connection = null;
        }
    }
}
