/*
 * Saves a bill's data sets in one SQLite transaction: every table of every set, in the order
 * given, is inserted into the database table of the same name. Any exception, including a table
 * the database lacks, leaves the transaction uncommitted, so nothing is written. The exception is
 * logged and the save returns false.
 */
using System;
using System.Collections;
using System.Data;
using Mono.Data.Sqlite;
using pos.ClientConfig;

namespace pos.ClientLogic
{
	/// <summary>
	/// 零售小票保存：各数据集中未删除的行写入同名的表，在一个事务中完成
	/// </summary>
	public class td_saledBillBL : DataAccess
	{
		public bool SaveBillData(DataSet main, DataSet skudt, DataSet paydt)
		{
			return Save(main, skudt, paydt);
		}

		public bool SaveBillData(DataSet main, DataSet skudt, DataSet paydt, DataSet paydtys)
		{
			return Save(main, skudt, paydt, paydtys);
		}

		private bool Save(params DataSet[] sets)
		{
			try
			{
				using (SqliteConnection conn = Open())
				using (SqliteTransaction trans = conn.BeginTransaction())
				{
					foreach (DataSet ds in sets)
						foreach (DataTable table in ds.Tables)
							InsertRows(conn, table);
					// The commit happens only after every table has been inserted; an exception
					// skips it, and disposing the uncommitted transaction discards every insert.
					trans.Commit();
				}
				return true;
			}
			catch (Exception ex)
			{
				ClientLogManager.WriteError(ex);
				return false;
			}
		}

		/// <summary>
		/// 只写库表中有的列
		/// </summary>
		private static void InsertRows(SqliteConnection conn, DataTable table)
		{
			ArrayList columns = new ArrayList();
			using (SqliteCommand info = MakeCommand(conn, "pragma table_info(" + table.TableName + ")", new object[0]))
			using (SqliteDataReader reader = info.ExecuteReader())
				while (reader.Read())
					if (table.Columns.Contains(reader["name"].ToString()))
						columns.Add(reader["name"].ToString());
			// No shared column, which includes a database table that does not exist, aborts the
			// whole save.
			if (columns.Count == 0)
				throw new InvalidOperationException("no table " + table.TableName);

			string names = string.Join(",", (string[])columns.ToArray(typeof(string)));
			// Parameters are named after the columns, so the names ref_no,line give @ref_no,@line.
			string parms = "@" + string.Join(",@", (string[])columns.ToArray(typeof(string)));
			foreach (DataRow row in table.Rows)
			{
				// Deleted rows are skipped; every other row is inserted, whatever its state.
				if (row.RowState == DataRowState.Deleted)
					continue;
				using (SqliteCommand cmd = MakeCommand(conn, "insert into " + table.TableName + " (" + names + ") values (" + parms + ")", new object[0]))
				{
					foreach (string column in columns)
						cmd.Parameters.AddWithValue("@" + column, row[column]);
					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
