/*
 * Creates an empty td_saled_dt table for a bill's sale lines. The main fields are named by
 * constants and the display and status columns by literals.
 */
using System.Data;

namespace pos.ClientDataModel
{
	/// <summary>
	/// 零售小票明细
	/// </summary>
	public class td_saled_dtData : PosDataSet
	{
		public const string td_saled_dtRowName = "td_saled_dt";
		public const string ref_noFld = "ref_no";
		public const string lineFld = "line";
		public const string skuFld = "sku";
		public const string qtyFld = "qty";
		public const string priceFld = "price";
		public const string fpriceFld = "fprice";
		public const string amountFld = "amount";
		public const string salesFld = "sales";
		public const string styleFld = "style";
		public const string clrFld = "clr";
		public const string sizeFld = "size";

		public td_saled_dtData()
		{
			DataTable table = AddTable(td_saled_dtRowName, ref_noFld, lineFld, skuFld, qtyFld, priceFld, fpriceFld,
				amountFld, "discount", salesFld, styleFld, clrFld, sizeFld, "style_name", "SizeName", "ClrName",
				"skustatus", "MyStatus", "MyStatusText", "Ishand");
			// line and qty become integers, and the prices, amount and discount become doubles, so
			// arithmetic on them needs no parsing; every other column stays text.
			SetType(table, typeof(int), lineFld, qtyFld);
			SetType(table, typeof(double), priceFld, fpriceFld, amountFld, "discount");
		}
	}
}
