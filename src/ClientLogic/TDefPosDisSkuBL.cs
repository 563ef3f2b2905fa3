/*
 * Finds the temporary promotions for one store and sku whose datebeg to dateend range contains the
 * bill date.
 */
using System.Data;
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 单品临时促销业务类
	/// </summary>
	public class TDefPosDisSkuBL : DataAccess
	{
		/// <summary>
		/// 门店、条码在 billdate 有效的促销
		/// </summary>
		public DataSet GetDataByProCondition(string store, string sku, string billdate)
		{
			// billdate is normalised by DbDate so that it compares as text with the stored dates;
			// both ends of the range are inclusive.
			return Fill(new TDefPosDisSkuData(), "TDefPosDisSku",
				"select * from TDefPosDisSku where store=@p0 and sku=@p1 and datebeg<=@p2 and dateend>=@p2",
				store, sku, DbDate(billdate));
		}
	}
}
