/*
 * Splits condition text on commas into MPItem objects and parses each one at once. The whole
 * condition is flagged as erroneous when any item fails to parse.
 */
using System;
using System.Collections;
using pos.ClientLogic;

namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// Summary description for MPSkuCondition.
	/// </summary>
	public class MPSkuCondition
	{
		#region my variables...
		public const char SplitChar = ','; 
		private ArrayList _arrItems=new ArrayList();
		private bool _errorCondition=false;
		private string _conditionText=string.Empty;
		private MPItem[] _myItems=null;
		private int _count=0;
		#endregion
		
		/// <summary>
		///多销售策略Sku条件对象无参构造函数
		/// </summary>
		protected MPSkuCondition()
		{
		}

		/// <summary>
		///多销售策略Sku条件对象构造函数
		/// </summary>
		/// <param name="text"></param>
		public MPSkuCondition(string text)
		{
			this._conditionText=text.Trim();
			// Split always yields at least one element, so empty text still makes one item; "x,y"
			// gives two, which MPItem then trims.
			String[] arr=this._conditionText.Split(SplitChar);
			this._count=arr.Length;
			this._myItems=new MPItem[this._count];
			
			for (int i=0;i<this._count;i++)
			{
				this._myItems[i]=new MPItem(arr[i]);
				this._myItems[i].GetCondtions();
			}
			
			// The flag ends true exactly when some item has ErrorItem set, because the loop stops
			// at the first such item.
			for(int i=0;i<this._count;i++)
			{
				if(this._myItems[i].ErrorItem)
				{
					this._errorCondition=true;
					break;
				}
				this._errorCondition=false;	
			}
		}		

		#region check&set properties...
		/// <summary>
		/// 多销售条件文本属性只读
		/// </summary>
		public string ConditionText
		{
			get
			{
				return this._conditionText;
			}
		}

		/// <summary>
		/// 多销售条件是否错误文本属性只读
		/// </summary>
		public bool ErrorCondition
		{
			get
			{
				return this._errorCondition;
			}
		}

		/// <summary>
		/// 多销售条件子条件元素属性只读
		/// </summary>
		public MPItem[] MyItems
		{
			get
			{
				return this._myItems;
			}
		}
		#endregion
	}
}
