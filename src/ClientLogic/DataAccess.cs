/*
 * Base class for data access: each query opens its own SQLite connection from ConnectionString,
 * binds positional values as @p0, @p1 and so on, runs, and closes. Run wraps every query, so any
 * exception is logged through ClientLogManager and replaced by a failure value. Callers therefore
 * receive null or false instead of an exception, and Scalar and HasRow give the same answer for an
 * error as for no row. Fill, Scalar and HasRow are the three readers built on Run.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using pos.ClientConfig;

namespace pos.ClientLogic
{
	/// <summary>
	/// 数据访问基类：门店数据库（SQLite）的连接与查询。参数依次命名为 @p0、@p1……
	/// </summary>
	public class DataAccess
	{
		/// <summary>
		/// appSettings 的 PosDb，缺省为程序目录下的 pos.db
		/// </summary>
		public static string ConnectionString
		{
			get
			{
				string setting = ConfigurationManager.AppSettings["PosDb"];
				// An empty setting counts as unset and falls back to the default file.
				if (setting != null && setting.Length != 0)
					return setting;
				return "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pos.db");
			}
		}

		protected static SqliteConnection Open()
		{
			SqliteConnection conn = new SqliteConnection(ConnectionString);
			conn.Open();
			return conn;
		}

		protected static SqliteCommand MakeCommand(SqliteConnection conn, string sql, object[] values)
		{
			SqliteCommand cmd = conn.CreateCommand();
			cmd.CommandText = sql;
			// Value i is bound as @p followed by i, so the SQL must number its placeholders in the
			// same order as values.
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, values[i]);
			return cmd;
		}

		/// <summary>
		/// 执行查询并由 read 读取结果；出错时记录日志并返回 failed
		/// </summary>
		private static T Run<T>(string sql, object[] values, Func<SqliteCommand, T> read, T failed)
		{
			try
			{
				// The connection and command are disposed when read returns, so read must finish
				// using the command before then.
				using (SqliteConnection conn = Open())
				using (SqliteCommand cmd = MakeCommand(conn, sql, values))
					return read(cmd);
			}
			catch (Exception ex)
			{
				ClientLogManager.WriteError(ex);
				return failed;
			}
		}

		/// <summary>
		/// 把查询结果加入 ds 的 table 表；查询出错时返回 null
		/// </summary>
		protected static T Fill<T>(T ds, string table, string sql, params object[] values) where T : DataSet
		{
			// A missing table is created; an existing table keeps its columns and rows, so
			// repeated fills append to it.
			if (ds.Tables[table] == null)
				ds.Tables.Add(table);
			DataTable dt = ds.Tables[table];
			// On any error the partly filled ds is dropped and null is returned in its place.
			return Run(sql, values, cmd =>
			{
				using (SqliteDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						DataRow row = dt.NewRow();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							// Only columns the table lacks are added, typed from the reader;
							// columns already defined keep their own type.
							if (!dt.Columns.Contains(reader.GetName(i)))
								dt.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
							row[reader.GetName(i)] = reader.GetValue(i);
						}
						dt.Rows.Add(row);
					}
				}
				// The loaded rows become Unchanged, so they do not count as pending changes in the
				// set.
				dt.AcceptChanges();
				return ds;
			}, null);
		}

		/// <summary>
		/// 第一行第一列；没有行或出错时为 null
		/// </summary>
		protected static object Scalar(string sql, params object[] values)
		{
			return Run(sql, values, cmd =>
			{
				object value = cmd.ExecuteScalar();
				// A NULL first cell is reported as null, the same as when no row comes back.
				return value == DBNull.Value ? null : value;
			}, null);
		}

		/// <summary>
		/// 查询是否返回行；出错时为 false
		/// </summary>
		protected static bool HasRow(string sql, params object[] values)
		{
			return Run(sql, values, cmd =>
			{
				using (SqliteDataReader reader = cmd.ExecuteReader())
					return reader.Read();
			}, false);
		}

		/// <summary>
		/// 'yyyy-MM-dd HH:mm:ss' 形式的日期文本，与库中日期列比较用
		/// </summary>
		protected static string DbDate(string date)
		{
			// Rewrites any text that DateTime accepts into a fixed, sortable form, so a date-only
			// value gains 00:00:00 and compares correctly as text. Invalid text throws; callers
			// compute this before Fill, so Run does not catch that exception.
			return DateTime.Parse(date).ToString("yyyy-MM-dd HH:mm:ss");
		}
	}
}
