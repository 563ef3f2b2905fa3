/*
 * Loads the TDefDiscount rows for one viptype; Fill returns null if the query fails.
 */
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 会员类别折上折业务类
	/// </summary>
	public class TDefDiscountBL : DataAccess
	{
		public TDefDiscountData GetVIPDiscount(string viptype)
		{
			return Fill(new TDefDiscountData(), "TDefDiscount", "select * from TDefDiscount where viptype=@p0", viptype);
		}
	}
}
