/*
 * Holds two tables that share the same sku and attribute columns: tc_sku, and tableFullSku, which
 * adds fprice, fob, convip and pot so that one row carries both the sku data and its price.
 */
using System.Data;

namespace pos.ClientDataModel
{
	/// <summary>
	/// 条码：tc_sku 为条码资料，tableFullSku 为带价格的销售行
	/// </summary>
	public class tc_skuData : PosDataSet
	{
		/// <summary>
		/// Both tables take their leading columns from this one list, so those columns always
		/// match.
		/// </summary>
		private static readonly string[] SkuColumns = { "sku", "style", "clr", "size", "ClrName", "SizeName", "skuout", "style_name", "attrib1", "attrib2", "attrib3", "attrib4", "attrib5", "attrib6", "attrib7", "attrib8", "attrib9", "attrib10", "attrib11", "attrib12", "attrib13", "attrib14", "attrib15", "attrib16", "attrib17", "attrib18", "attrib19", "attrib20" };

		public tc_skuData()
		{
			AddTable("tc_sku", SkuColumns);
			DataTable fullSku = AddTable("tableFullSku", SkuColumns);
			foreach (string column in new string[] { "fprice", "fob", "convip", "pot" })
				fullSku.Columns.Add(column);
		}
	}
}
