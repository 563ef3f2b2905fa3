/*
 * Reads a sku's style price for a store, taken either from the store's own price row or from the
 * row filed under the store's buyer_id.
 */
using System.Data;
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 款号价格业务类
	/// </summary>
	public class tc_stylepriceBL : DataAccess
	{
		private const string SKUPRICESQL = "select tc_styleprice.* from tc_styleprice, tc_sku where tc_sku.style=tc_styleprice.style and tc_sku.sku=@p0 and tc_styleprice.store=";

		public DataSet GetDataBySku(string sku, string store)
		{
			return Fill(new tc_stylepriceData(), "tc_styleprice", SKUPRICESQL + "@p1", sku, store);
		}

		/// <summary>
		/// 取门店所属品牌（tc_store.buyer_id）的价格
		/// </summary>
		public DataSet GetDataBySkuFromBuyerId(string sku, string store)
		{
			// The subquery replaces the store with its tc_store.buyer_id, so a store without a
			// tc_store row matches no price.
			return Fill(new tc_stylepriceData(), "tc_styleprice",
				SKUPRICESQL + "(select buyer_id from tc_store where store=@p1)", sku, store);
		}
	}
}
