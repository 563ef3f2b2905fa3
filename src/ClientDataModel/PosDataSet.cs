/*
 * Base class for the typed data sets: AddTable creates a named table whose columns default to
 * text, and SetType then switches chosen columns to another type.
 */
using System;
using System.Data;

namespace pos.ClientDataModel
{
	/// <summary>
	/// 数据集基类：建表及其列（默认为文本列）
	/// </summary>
	public class PosDataSet : DataSet
	{
		protected DataTable AddTable(string tableName, params string[] columns)
		{
			DataTable table = this.Tables.Add(tableName);
			foreach (string column in columns)
				table.Columns.Add(column);
			return table;
		}

		protected static void SetType(DataTable table, Type type, params string[] columns)
		{
			foreach (string column in columns)
				table.Columns[column].DataType = type;
		}
	}
}
