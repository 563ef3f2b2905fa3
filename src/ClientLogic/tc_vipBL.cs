/*
 * Loads the tc_vip rows for one disc_type, or returns null if the query fails.
 */
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 会员类别业务类
	/// </summary>
	public class tc_vipBL : DataAccess
	{
		public tc_vipData GetDataByType(int discType)
		{
			return Fill(new tc_vipData(), "tc_vip", "select * from tc_vip where disc_type=@p0", discType);
		}
	}
}
