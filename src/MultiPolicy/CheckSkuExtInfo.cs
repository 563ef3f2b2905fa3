/*
 * Resolves an entered SKU that may carry a trailing extension code, and does all of this at
 * construction. With a list of extension lengths, it strips each length in turn and keeps the
 * first remainder that tc_skuBL.ExistsSku returns as non-empty. Without such a list, it looks the
 * SKU up directly and trims _intSkuExt characters if no row is found. Callers then read SkuText,
 * IsSkuExist and IsQueryError.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using pos.ClientLogic;

namespace pos.ClientEntity.MultiPolicy
{
	public class CheckSkuExtInfo
	{
		protected System.Collections.SortedList _arrSkuExt = null;

		private DataSet _skudata = new pos.ClientDataModel.tc_skuData();
		private string _skuText = string.Empty;

		protected bool _IsSkuOut = false;
		protected int _intSkuExt = 0;

		private bool _isQueryError = false;
		private bool _isExist = false;

		public CheckSkuExtInfo(string sku, bool IsSkuOut, int intSkuExt, System.Collections.SortedList arrSkuExt)
		{
			this._skuText =sku;
			this._IsSkuOut = IsSkuOut;
			this._intSkuExt = intSkuExt;
			this._arrSkuExt = arrSkuExt;

			this.LoadData();
		}

		/// <summary>
		/// 取扩展码sku
		/// </summary>
		protected virtual void LoadData() 
		{
			tc_skuBL tc_skuBl = new tc_skuBL();

			if(this._arrSkuExt != null && this._arrSkuExt.Count > 0)
			{
				string _tempSku ;
				int len;

				foreach(string sLen in this._arrSkuExt.Keys)
				{
					// The list's values are the lengths to strip. SortedList yields them in sorted
					// key order, and the first hit wins. For example, "ABCDE12" with length 2 is
					// checked as "ABCDE".
					len = Convert.ToInt32(this._arrSkuExt[sLen]);
					//取得除去扩展码后剩余的SKU
					if (this._skuText.Length > len)
					{
						_tempSku =this._skuText.Substring(0, this._skuText.Length - len);
						_tempSku = tc_skuBl.ExistsSku(_tempSku, len);
						if(_tempSku.Length >0)
						{
							this._skuText = _tempSku;
							this._isExist = true;
							break;
						}
					}
				}
			}
			else
			{
				this._skudata = tc_skuBl.GetDataBySkuStyle(this._skuText);
				this._isQueryError = false;
				if (this._skudata == null || this._skudata.Tables["tc_sku"] == null)
					this._isQueryError= true;
				else if (this._skudata.Tables["tc_sku"].Rows.Count == 0)
				{
					try
					{
						// Substring throws when _intSkuExt exceeds the SKU length or is negative.
						// The error is logged, SkuText keeps the entered text, and IsSkuExist
						// stays false.
						this._skuText =this._skuText.Substring(0, this._skuText.Length - this._intSkuExt );
					}
					catch(Exception e)
					{
						ClientConfig.ClientLogManager.WriteError(e);
					}
				}
				else
					this._isExist = true;
			}
		}

		public string SkuText
		{
			get
			{
				return this._skuText;
			}
			set
			{
				this._skuText = value;
			}
		}
		/// <summary>
		/// 查询出错
		/// </summary>
		public bool IsQueryError
		{
			get
			{
				return this._isQueryError;
			}
            set
            {
                this._isQueryError = value;
            }
		}

		/// <summary>
		/// 当前条码是否存在
		/// </summary>
		public bool IsSkuExist
		{
			get
			{
				return this._isExist;
			}
		}
	}
}
