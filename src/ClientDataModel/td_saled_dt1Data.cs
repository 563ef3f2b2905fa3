/*
 * Creates an empty td_saled_dt1 table for a bill's payment lines, with ref_no, line, payway and
 * paynum as text columns and constants naming the table and its fields.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 零售小票付款方式
	/// </summary>
	public class td_saled_dt1Data : PosDataSet
	{
		public const string td_saled_dt1RowName = "td_saled_dt1";
		public const string ref_noFld = "ref_no";
		public const string lineFld = "line";
		public const string paywayFld = "payway";
		public const string paynumFld = "paynum";

		public td_saled_dt1Data()
		{
			AddTable(td_saled_dt1RowName, ref_noFld, lineFld, paywayFld, paynumFld);
		}
	}
}
