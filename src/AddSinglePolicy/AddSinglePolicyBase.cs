/*
 * Base class for single-item price policies. It holds the store id and a flag that records whether
 * a normal policy matched, and it declares virtual lookup and pricing hooks. In this base class
 * the lookups return null and GetSkuNewPrice returns 0.0, so overriding classes supply the real
 * behaviour.
 */
using System.Data;
using System.Windows.Forms;

using pos.ClientLogic;
using pos.ClientEntity.SinglePolicy;
using pos.ClientEntity.VipInfo;
using pos.ClientDataModel;

namespace pos.ClientEntity.AddSinglePolicy
{
	/// <summary>
	/// 实现单品策略
	/// </summary>
	public class AddSinglePolicyBase
	{
		protected string _store=string.Empty;
		/// <summary>
		/// The overriding GetSkuNewPrice sets this after each lookup. HasNormalPolicy reads it, and
		/// its setter can overwrite it.
		/// </summary>
		protected bool _hasNormalPolicy = false;

		public AddSinglePolicyBase()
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

		/// <summary>
		/// 策略实现
		/// </summary>
		/// <param name="skuText">输入的sku</param>
		/// <param name="oldPrice">原来的价格</param>
		/// <returns>新的sku价格</returns>
		public virtual double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo)
		{
			return 0.0;
		}
		public virtual double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo, string billdate)
		{
			return 0.0;
		}

		/// <summary>
		/// 门店号
		/// </summary>
		public string StoreId
		{
			get
			{
				return _store;
			}
			set
			{
				_store = value;
			}
		}
		/// <summary>
		/// 如果是专柜销售, 输入的sku是否适用策略
		/// </summary>
		public virtual bool HasNormalPolicy
		{
			get
			{
				return _hasNormalPolicy;
			}
			set
			{
				_hasNormalPolicy = value;
			}
		}
	}
}
