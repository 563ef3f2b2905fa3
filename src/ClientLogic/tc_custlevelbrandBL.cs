/*
 * Loads the tc_custlevelbrand discounts for one disc_type and brand pair; no match leaves the
 * table empty, and a failed query returns null.
 */
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 会员类别品牌折扣业务类
	/// </summary>
	public class tc_custlevelbrandBL : DataAccess
	{
		public tc_custlevelbrandData GetDataByTypeBrand(int discType, string brand)
		{
			return Fill(new tc_custlevelbrandData(), "tc_custlevelbrand",
				"select * from tc_custlevelbrand where disc_type=@p0 and brand=@p1", discType, brand);
		}
	}
}
