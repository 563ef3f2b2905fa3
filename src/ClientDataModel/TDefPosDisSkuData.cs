/*
 * Creates an empty TDefPosDisSku table of text columns; each row carries a store, a sku and a
 * datebeg to dateend range.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 单品临时促销
	/// </summary>
	public class TDefPosDisSkuData : PosDataSet
	{
		public TDefPosDisSkuData()
		{
			AddTable("TDefPosDisSku", "flowno", "posdisname", "datebeg", "dateend", "exetype", "execontent", "novipdisc", "store", "sku");
		}
	}
}
