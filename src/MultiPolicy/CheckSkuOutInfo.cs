/*
 * Looks up an external barcode at construction through tc_skuBL.GetDataBySkuOut. When a row comes
 * back, SkuOutText is replaced by that row's sku and IsSkuOutExist becomes true. A null result or
 * a missing tc_sku table sets IsQueryError instead. If no rows come back, the text is left as
 * given and both flags stay false.
 */
using System.Data;
using System.Collections;
using System.Windows.Forms;
using pos.ClientLogic;

namespace pos.ClientEntity.MultiPolicy
{
	public class CheckSkuOutInfo
	{

		protected System.Collections.SortedList _arrSkuExt = null;

		private DataSet _skudata = new pos.ClientDataModel.tc_skuData();
		private string _skuOutText = string.Empty;
		private string _sku = string.Empty;

		protected bool _IsSkuOut = false;
		protected int _intSkuExt = 0;

		private bool _isQueryError = false;
		private bool _isExist = false;

		public CheckSkuOutInfo(string skuOut, bool IsSkuOut, int intSkuExt, System.Collections.SortedList arrSkuExt)
		{
			this._skuOutText = skuOut;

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

			this._skudata = tc_skuBl.GetDataBySkuOut(this._skuOutText);
			this._isQueryError = false;
			if (this._skudata == null || this._skudata.Tables["tc_sku"] == null)
				this._isQueryError = true;
			else if (this._skudata.Tables["tc_sku"].Rows.Count != 0)
			{
				// When several rows come back, only the first row's sku is used.
				this._skuOutText = this._skudata.Tables["tc_sku"].Rows[0]["sku"].ToString();
				this._isExist = true;
			}
		}

		public string SkuOutText
		{
			get
			{
				return this._skuOutText;
			}
			set
			{
				this._skuOutText = value;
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
		public bool IsSkuOutExist
		{
			get
			{
				return this._isExist;
			}
		}
	}
}
