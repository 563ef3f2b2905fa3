/*
 * Reads a store's promotion policies, optionally narrowed by kind, date and register. Every query
 * goes through Query, which always binds the store as @p0 and sorts by id, so any added condition
 * must number its own placeholders from @p1.
 */
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 促销策略业务类：distype 1 单品，2 组合，3 整单
	/// </summary>
	public class tc_posdiscountBL : DataAccess
	{
		private tc_posdiscountData Query(string condition, params object[] values)
		{
			return Fill(new tc_posdiscountData(), "tc_posdiscount",
				"select * from tc_posdiscount where store=@p0" + condition + " order by id", values);
		}

		/// <summary>
		/// 某收银机（或所有收银机）的策略；billdate 为空时不按日期过滤
		/// </summary>
		private tc_posdiscountData QueryByPos(int distype, string store, string posid, string billdate)
		{
			// A policy applies when its posid equals the register or is null or empty, so shared
			// policies come back together with register-specific ones: with rows for P1, P2 and
			// blank, register P1 gets its own rows and the blank ones. An empty billdate is bound
			// as '' and switches the date test off.
			return Query(" and distype=@p1 and (posid=@p2 or ifnull(posid,'')='') and (@p3='' or (Datebegin<=@p3 and Dateend>=@p3))",
				store, distype, posid, billdate.Length == 0 ? billdate : DbDate(billdate));
		}

		public tc_posdiscountData GetDataSinglePolicy(string store)
		{
			// No date filter is applied: this returns every single-item policy of the store.
			return Query(" and distype=1", store);
		}

		/// <summary>
		/// Both ends of the date range are inclusive.
		/// </summary>
		public tc_posdiscountData GetDataSinglePolicy(string store, string billdate)
		{
			return Query(" and distype=1 and Datebegin<=@p1 and Dateend>=@p1", store, DbDate(billdate));
		}

		public tc_posdiscountData GetDataSinglePolicy(string store, string posid, string billdate)
		{
			return QueryByPos(1, store, posid, billdate);
		}

		public tc_posdiscountData GetDataMultiPolicy(string store)
		{
			return Query(" and distype=2", store);
		}

		public tc_posdiscountData GetDataMultiPolicy(string store, string posid, string billdate)
		{
			return QueryByPos(2, store, posid, billdate);
		}

		public tc_posdiscountData GetDataTotalPolicy(string store)
		{
			return Query(" and distype=3", store);
		}

		public tc_posdiscountData GetDataByStore(string store)
		{
			// No kind filter is applied: this returns every policy of the store.
			return Query(string.Empty, store);
		}

		/// <summary>
		/// 门店的单品临时促销
		/// </summary>
		public TDefPosDisSkuData GetDataSkuPolicy(string store)
		{
			// This reads TDefPosDisSku, not tc_posdiscount, and orders by flowno.
			return Fill(new TDefPosDisSkuData(), "TDefPosDisSku", "select * from TDefPosDisSku where store=@p0 order by flowno", store);
		}
	}
}
