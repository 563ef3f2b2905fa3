/*
 * The member form of the multi-item policy stores the card number and the bundle and SKU options
 * in inherited fields. It then recalculates the price through the base helper with its flag set to
 * true.
 */
namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// 多品策略（会员）
	/// </summary>
	public class VipMultiPolicy : NormalMultiPolciy
	{
		protected VipMultiPolicy()
		{
		}
		public VipMultiPolicy(string store,System.Data.DataSet skudtdata,string cardno, bool IsMultiPolicy, bool IsSkuOut, int intSkuExt, System.Collections.SortedList arrSkuExt) : base(store,skudtdata)
		{
			_cardno=cardno;
			_IsMultiPolicy = IsMultiPolicy;//捆绑销售多品策略开关
            _IsSkuOut = IsSkuOut;
            _intSkuExt = intSkuExt;
            _arrSkuExt = arrSkuExt;
		}


		public override void CalcNewPrice()
		{
			//会员要重新计算价格
			this.CalcNewPrice_Helper(true);
		}



	}
}
