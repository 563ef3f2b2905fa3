/*
 * Parses one comma-separated piece of a combination condition. GetCondtions must be called before
 * the flags and text properties carry meaning; until then they keep their defaults, and
 * MpConditions is a two-slot array of nulls. The text must contain SplitString and may name the
 * quantity field or the amount field, but not both. The field it names becomes the key that
 * MyString.MySplit splits on, giving the quantity-or-amount part and the barcode part.
 */
using System;
namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// Summary description for MPItem.
	/// </summary>
	public class MPItem
	{
		#region my variables...
		public const string SplitString="and";
		public const string QtyString="td_saled_dt.qty";
		public const string AmountString="td_saled_dt.amount";

		private string _keyString=string.Empty;
		private string _mpItemText=string.Empty;
		private string _qtyAmountText=string.Empty;
		private string _skuCondtionText=string.Empty;
		private string[] _conditions=new String[2];
		private bool _errorItem=false;
		private bool _hasQty=false;
		private bool _hasAmount=false;
		#endregion
		

		///<summary>
		///无参构造函数
		///</summary>
		protected MPItem()
		{}

		///<summary>
		///多条码销售策略Item对象构造函数
		///</summary>
		///<param name="itemText">多条码销售策略Item对象</param>
		public MPItem(string itemText)
		{
			// Trim runs on construction, so a null itemText throws here.
			this._mpItemText=itemText.Trim();
		}

		///<summary>
		///得到条件内部两字段字符数组
		///</summary>
		///<returns>条件内部两字段字符数组，长度为2</returns>
		public string[] GetCondtions()
		{
			// Text without SplitString is marked as an error, and both MpConditions and the return
			// value are null.
			int andCount=MyString.FindStringCount(this._mpItemText,SplitString);
			if(andCount==0)
			{
				this._errorItem=true;
				this._conditions=null;
				return null;
			}
			else
			{
				int qtyCount=MyString.FindStringCount(this._mpItemText,QtyString);
				int amountCount=MyString.FindStringCount(this._mpItemText,AmountString);
				// Naming both fields is an error. With neither field, _keyString stays empty, both
				// flags stay false and HasNoQtyAmount reports true.
				if(qtyCount>0 && amountCount>0)
				{
					this._errorItem=true;
					this._conditions=null;	
					return null;
				}
				else
				{
					if(qtyCount>0)
					{
						this._hasQty=true;
						this._hasAmount=false;
						this._keyString=QtyString;
					}
					else if(amountCount>0)
					{
						this._hasQty=false;
						this._hasAmount=true;
						this._keyString=AmountString;
					}
					this._conditions=MyString.MySplit(MyString.MyFormat(this._mpItemText,SplitString),this._keyString);
					// A null split result leaves QtyAmountText and SkuConditionText at their
					// previous values.
					if(this._conditions!=null)
					{
						this._qtyAmountText=this._conditions[0];
						this._skuCondtionText=this._conditions[1];
					}
					return this._conditions;	
				}
			}
		}

		#region check properties...
		///<summary>
		///多列销售策略Item文本属性只读
		///</summary>
		public string ItemText
		{
			get
			{
				return this._mpItemText;
			}
		}

		/// <summary>
		/// 多条码销售策略Item中是否有数量条件属性只读
		/// </summary>
		public bool HasQty
		{
			get
			{
				return this._hasQty;
			}
		}

		/// <summary>
		/// 多条码销售策略Item中是否有金额条件属性只读
		/// </summary>
		public bool HasAmount
		{
			get
			{
				return this._hasAmount;
			}
		}

		/// <summary>
		/// 多条码销售策略Item中是否不含有数量和金额条件属性只读
		/// </summary>
		public bool HasNoQtyAmount
		{
			get
			{
				return (!this.HasQty && !this.HasAmount);
			}
		}

		/// <summary>
		/// 多条码销售策略Item中数量或金额条件字符串属性只读
		/// </summary>
		public string QtyAmountText
		{
			get
			{
				return this._qtyAmountText;
			}
		}

		/// <summary>
		/// 多条码销售策略Item中条码集合条件属性只读
		/// </summary>
		public string SkuConditionText
		{
			get
			{
				return  this._skuCondtionText;
			}
		}

		/// <summary>
		/// 得到条件内部两字段字符数组
		/// </summary>
		public string[] MpConditions
		{
			get
			{
				return  this._conditions;
			}
		}

		/// <summary>
		/// 多条码销售策略Item中是否出错属性只读
		/// </summary>
		public bool ErrorItem
		{
			get
			{
				return  this._errorItem;
			}
		}

		#endregion
	}
}
