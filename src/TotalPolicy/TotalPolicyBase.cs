/*
 * Base for whole-bill policies holding only the store id. Its constructor is protected, so only
 * subclasses can create it.
 */
namespace pos.ClientEntity.TotalPolicy
{
	/// <summary>
	/// TotalPolicyBase整单策略基类
	/// 为其有多种子类型，目前暂定为3种 普通(NormalTotalPolicy)，会员(VipTotalPolicy)，学生(StudentTotalPolicy)
	/// </summary>
	public class TotalPolicyBase
	{

		protected string _store=string.Empty;
		protected TotalPolicyBase()
		{
		}
		
		public virtual string StoreId
		{
			get{return _store;}
			set{_store =value;}
		}
	}
}
