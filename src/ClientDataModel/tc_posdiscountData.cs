/*
 * Creates an empty tc_posdiscount table of text columns; each row is one policy, with its kind in
 * distype and its scope in store and posid.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 促销策略：distype 1 单品，2 组合，3 整单
	/// </summary>
	public class tc_posdiscountData : PosDataSet
	{
		public tc_posdiscountData()
		{
			AddTable("tc_posdiscount", "id", "name", "Describe", "Message", "Datebegin", "Dateend", "Vipcondition", "Skucondition", "Exestyle", "Execontent", "Novipdiscount", "distype", "store", "posid");
		}
	}
}
