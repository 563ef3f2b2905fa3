using System.Collections;
namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// Summary description for MSRecRelation.
	/// </summary>
	public class  MSRecRelation
	{
		#region my variables..
		private ArrayList _mpal=new ArrayList();
		private ArrayList _skual=new ArrayList();
		#endregion

		public MSRecRelation()
		{
		}

		#region check&set properties...
		/// <summary>
		/// 组合策略集合属性只读
		/// </summary>
		public ArrayList MPAL
		{
			get
			{
				// Both getters return the live lists, which callers fill in place.
				return this._mpal;
			}
		}

		/// <summary>
		/// 条码集合属性只读
		/// </summary>
		public ArrayList SkuAL
		{
			get
			{
				return this._skual;
			}
		}
		#endregion

	}
}
