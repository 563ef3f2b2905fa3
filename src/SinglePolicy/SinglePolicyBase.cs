/*
 * Base for single-item policies. It returns null policy lists and a price of 0 until a subclass
 * overrides these, and it holds the store id and the matched-policy flag.
 */
using System.Windows.Forms;
using System.Data;
using pos.ClientLogic;
using pos.ClientDataModel;
using pos.ClientEntity.VipInfo;

namespace pos.ClientEntity.SinglePolicy
{
	/// <summary>
	/// SinglePolicyBase(有多种子类型)
	/// </summary>
	public class SinglePolicyBase
	{
		protected string _store=string.Empty;		
		protected bool _hasNormalPolicy = false;//判断有没有获取正常单品策略
        /// <summary>
        /// A multiplier of 1 means no member discount. The member subclass replaces it with the
        /// card type's NormalDis.
        /// </summary>
        public double VIPNormalDis = 1; 

		public SinglePolicyBase()
		{
		}
		protected virtual DataTable GetSkuPolicyList(string skuText)
		{
			return null;
		}
		protected virtual DataTable GetSkuPolicyList(string skuText, string billdate)
		{
			return null;
		}
		public virtual double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo, bool Isexepolicy)
		{
			return 0;
		}
		public virtual double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo, bool Isexepolicy, string billdate)
		{
			return 0;
		}
		public string StoreId
		{
			get{return _store;}
			set{_store =value;}
		}

		public virtual bool HasNormalPolicy
		{
			get{return _hasNormalPolicy;}
			set{_hasNormalPolicy =value;}
		}
	}
}
