/*
 * Creates an empty td_saled table for a bill's header: reference number, dates, store, member,
 * totals, operator, state, remark and payment fields. Each column name is also a public constant,
 * so code that fills or reads the header can use these constants instead of literals. Every column
 * is created as text by AddTable, because nothing here sets a type. The columns appear in the
 * order of the constant list.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 零售小票主表
	/// </summary>
	public class td_saledData : PosDataSet
	{
		public const string td_saledRowName = "td_saled";
		public const string ref_noFld = "ref_no";
		public const string op_dateFld = "op_date";
		public const string storeFld = "store";
		public const string vipnoFld = "vipno";
		public const string t_qtyFld = "t_qty";
		public const string t_amountFld = "t_amount";
		public const string oprFld = "opr";
		public const string post_dateFld = "post_date";
		public const string stateFld = "state";
		public const string remarkFld = "remark";
		public const string transstateFld = "transstate";
		public const string paywayFld = "payway";
		public const string payamountFld = "payamount";
		public const string ticketamountFld = "ticketamount";
		public const string ticketfamountFld = "ticketfamount";
		public const string DisModifiedFld = "DisModified";
		public const string flagFld = "flag";

		public td_saledData()
		{
			AddTable(td_saledRowName, ref_noFld, op_dateFld, storeFld, vipnoFld, t_qtyFld, t_amountFld, oprFld,
				post_dateFld, stateFld, remarkFld, transstateFld, paywayFld, payamountFld, ticketamountFld,
				ticketfamountFld, DisModifiedFld, flagFld);
		}
	}
}
