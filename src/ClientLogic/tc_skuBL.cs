/*
 * Looks up skus by code or by skuout into a tc_skuData, whose tc_sku table receives the rows. Also
 * runs condition SQL and single-value SQL on behalf of the policies.
 */
using System.Data;
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 条码业务类
	/// </summary>
	public class tc_skuBL : DataAccess
	{
		public DataSet GetDataBySku(string sku)
		{
			return Fill(new tc_skuData(), "tc_sku", "select * from tc_sku where sku=@p0", sku);
		}

		/// <summary>
		/// 按外箱条码取条码
		/// </summary>
		public DataSet GetDataBySkuOut(string skuOut)
		{
			return Fill(new tc_skuData(), "tc_sku", "select * from tc_sku where skuout=@p0", skuOut);
		}

		public DataSet GetDataBySkuStyle(string sku)
		{
			// Runs the same query as GetDataBySku.
			return GetDataBySku(sku);
		}

		/// <summary>
		/// 条码存在时返回该条码，否则返回空串
		/// </summary>
		public string ExistsSku(string sku, int len)
		{
			// Returns the input itself when it is found, so an empty result means the sku is
			// absent or the query failed.
			return HasRow("select 1 from tc_sku where sku=@p0", sku) ? sku : string.Empty;
		}

		/// <summary>
		/// 执行策略中的条件 SQL，有行返回 true
		/// </summary>
		public bool CheckSkuCondition(string sql)
		{
			return HasRow(sql);
		}

		public string GetReaderTextBySQL(string sql)
		{
			object value = Scalar(sql);
			// Returns null when there is no row, when the cell is NULL, or on an error.
			return value == null ? null : value.ToString();
		}
	}
}
