/*
 * Creates an empty tc_store table of text columns; the table name and two field names are
 * constants, so tc_storeBL and callers use the same strings.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 专柜资料
	/// </summary>
	public class tc_storeData : PosDataSet
	{
		public const string tc_storeRowName = "tc_store";
		public const string stNameFld = "st_name";
		public const string buyerIdFld = "buyer_id";

		public tc_storeData()
		{
			AddTable(tc_storeRowName, "store", stNameFld, buyerIdFld, "storebuyer");
		}
	}
}
