/*
 * Looks up members by card_no or vipno into an untyped set, so its tc_customer columns come
 * entirely from the query. Also checks a policy's member condition.
 */
using System.Data;

namespace pos.ClientLogic
{
	/// <summary>
	/// 会员业务类
	/// </summary>
	public class tc_customerBL : DataAccess
	{
		public DataSet GetDataByCardNo(string cardNo)
		{
			return Fill(new DataSet(), "tc_customer", "select * from tc_customer where card_no=@p0", cardNo);
		}

		public DataSet GetDataByVipNo(string vipNo)
		{
			return Fill(new DataSet(), "tc_customer", "select * from tc_customer where vipno=@p0", vipNo);
		}

		/// <summary>
		/// 执行策略中的会员条件 SQL，有行返回 true
		/// </summary>
		public bool CheckVipCondition(string sql)
		{
			// The SQL runs as given, with no parameters bound, and an error counts as no row.
			return HasRow(sql);
		}
	}
}
