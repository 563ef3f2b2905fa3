/*
 * Holds one retail receipt as data sets for the header, the item lines and the payments, plus an
 * optional card-offset set, together with scalar header fields, and turns them into saved or
 * delimited form. Callers set the scalar properties, then call MakeMainData, MakeSkuData and
 * MakePayData to copy the serial number and line numbers into the data sets, before SaveData or
 * SaveDataYS hands the sets to td_saledBillBL. The MakeXxxDataDB methods flatten the same state
 * into strings in the public str fields, using comma between fields and # between records. Any
 * ASCII comma inside a value is replaced by a full-width comma so those delimiters stay
 * unambiguous.
 */
using System;
using System.Data;
using System.Windows.Forms;
using pos.ClientConfig;
using pos.ClientLogic;
using pos.ClientDataModel;

namespace pos.ClientEntity
{
	/// <summary>
	/// 当前零售小票对象
	/// </summary>
	public class RetailBillInfo : IDisposable
	{
		private DataSet _mainData = null;		//当前小票数据集
		private DataSet _skuDtData = null;		//当前小票－明细数据集
		private DataSet _payDtData = null;		//当前小票－付款方式数据集

        private DataSet _payDtYSData=null;      //当前小票-卡抵价

        /// <summary>
        /// These strings start empty, and the sku and payment strings are appended to, so each
        /// MakeXxxDataDB method expects to run once per instance.
        /// </summary>
        public string strMainData = "";
        public string strSkuDtData = "";
        public string strPayDtData = "";
        public string strCountData = "";

		private string _refno = string.Empty;	//当前小票的流水号
		private string _opdate = string.Empty;	//当前小票的销售时间
		private string _storeId = string.Empty;	//当前小票的柜台号
		private string _vipno = string.Empty;	//当前小票的会员卡号
		private int _tqty = 0;					//商品总数量
		private double _tamount = 0;			//商品总金额
		private string _opr = string.Empty;		//当前小票的操作者
		private string _billdate = string.Empty;//当前小票的操作日期
		/// <summary>
		/// Starts at 1 and is overwritten by MakeMainData: 0 for a hung-up bill, 1 otherwise.
		/// </summary>
		private int _billState = 1;				//当前小票的状态
		private string _remark = string.Empty;	//当前小票的备注
		private int _transtate = 0;				//当前小票的上传状态
		private int _payway = 0;				//当前主付款方式编码
		private double _payamount = 0;			//当前主付款业务面额
		private double _ticketamount = 0;		//当前找零金额
        private double _ticketfamount = 0;		//当前实际消费金额
        private int _tonyFlag = 0;                              //政策的额外标记：1为使用指定折扣政策，0为不使用
		private string _styleName = string.Empty;//款名（仅用于新页面的文本打印）

		#region 类构造函数

		/// <summary>
		/// 当前小票对象的受保护构造函数
		/// </summary>
		protected RetailBillInfo() 
		{ 
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		public void Dispose()
		{
			// Suppressing finalization is harmless here because the finalizer only calls
			// Dispose(false), which does nothing.
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path clears references; the data sets are dropped, not disposed,
			// so anyone else holding them can still use them.
			if (disposing)
			{
				_mainData = null;
				_skuDtData = null;
				_payDtData = null;
                _payDtYSData = null;
				_refno = null;
				_opdate= null;
				_storeId= null;
				_vipno= null;
				_opr= null;
				_billdate= null;
				_remark= null;
			}
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		~RetailBillInfo() 
		{
			Dispose(false);
		}

		/// <summary>
		/// 公开的构造函数-目前版中只使用带有明细数据集的构造函数
		/// </summary>
		/// <param name="skudtdata">包含商品明细的数据集</param>
		public RetailBillInfo(DataSet skudtdata)
		{
			// The header and payment sets start as new, empty td_saledData and td_saled_dt1Data
			// instances; only the item lines come from the caller.
			_skuDtData = skudtdata;
			_mainData = new td_saledData();
			_payDtData = new td_saled_dt1Data();
		}

		/// <summary>
		/// Same as the item-only constructor, except that the payment set comes from the caller, so
		/// MakePayData renumbers its existing rows.
		/// </summary>
		public RetailBillInfo(DataSet skudtdata,DataSet paywaydata)
		{
			_skuDtData = skudtdata;
			_mainData = new td_saledData();
			_payDtData = paywaydata;
		}

		/// <summary>
		/// 公开的构造函数
		/// </summary>
		/// <param name="mainData">主数据集</param>
		/// <param name="skudtData">明细数据集</param>
		/// <param name="paydtData">付款数据集</param>
		public RetailBillInfo(DataSet mainData, DataSet skudtData, DataSet paydtData)
		{
			// No set is created here, so any null argument stays null and SaveData then returns
			// false.
			_mainData = mainData;
			_skuDtData = skudtData;
			_payDtData = paydtData;
		}
        /// <summary>
        /// 带卡抵价数据的构造函数
        /// </summary>
        /// <param name="skudtData"></param>
        /// <param name="paydtData"></param>
        /// <param name="paydtYsData"></param>
        /// <param name="IsJXYS"></param>
        public RetailBillInfo(DataSet skudtData, DataSet paydtData,DataSet paydtYsData, Boolean IsJXYS)
        {
            // When IsJXYS is false nothing is assigned: every set stays null and both save methods
            // return false until the properties are set.
            if(IsJXYS)
            {
                _mainData = new td_saledData();
                _skuDtData = skudtData;
                _payDtData = paydtData;
                _payDtYSData = paydtYsData;
            }
        }

		#endregion //类构造函数

		/// <summary>
		/// 数据保存函数
		/// </summary>
		public bool SaveData()
		{
			// A missing set makes the save return false instead of throwing; the card-offset set
			// is not required by this path.
			if (_mainData == null || _skuDtData == null || _payDtData == null)
			{
				return false;
			}

			td_saledBillBL saleBll = new td_saledBillBL();

			return saleBll.SaveBillData(_mainData,_skuDtData,_payDtData);
		}
        public bool SaveDataYS()
        {
            // Also requires the card-offset set, which is passed as the fourth argument to the
            // four-argument SaveBillData overload.
            if (_mainData == null || _skuDtData == null || _payDtData == null || _payDtYSData == null)
            {
                return false;
            }

            td_saledBillBL saleBll = new td_saledBillBL();

            return saleBll.SaveBillData(_mainData, _skuDtData, _payDtData,_payDtYSData);
        }

		/// <summary>
		/// Saves exactly as SaveData does; the only difference in the stored row is the state that
		/// MakeMainData(true) set to 0 beforehand.
		/// </summary>
		public bool HangUpData()
		{
			return SaveData();
		}

		#region 公开属性

		/// <summary>
		/// 当前主数据DataSet
		/// </summary>
		public DataSet MainData
		{
			// Replacing a set through these properties bypasses the constructors, so later Make or
			// Save calls use whatever was assigned, including null.
			get { return _mainData; }
			set { _mainData = value; }
		}

		/// <summary>
		/// 当前小票明细数据集
		/// </summary>
		public DataSet SkuDtData
		{
			get { return _skuDtData; }
			set { _skuDtData= value; }
		}

		/// <summary>
		/// 当前小票付款方式数据集
		/// </summary>
		public DataSet PayDtData
		{
			get { return _payDtData; }
			set { _payDtData = value; }
		}

        public DataSet PayDtYSData
        {   
            get{return _payDtYSData;}
            set{_payDtYSData = value; }
        }


		/// <summary>
		/// The serial number is copied into every header, item and payment row by the Make methods,
		/// so it must be set before they are called.
		/// </summary>
		public string curRefNo
		{
			get
            { 
                return _refno;
            }
			set { _refno = value; }
		}

		/// <summary>
		/// 取得当前流水号
		/// </summary>
		/// <returns></returns>
		private string GetCurRefNo()
		{
			_refno = "KST01000000030";	//test

			return _refno;
		}

		/// <summary>
		/// 本单的销售日期
		/// </summary>
		public string OpDate
		{
			get { return _opdate; }
			set { _opdate = value; }
		}

		/// <summary>
		/// 本单的柜台号
		/// </summary>
		public string StoreId
		{
			get { return _storeId; }
			set { _storeId = value; }
		}

		/// <summary>
		/// 会员卡卡号
		/// </summary>
		public string VipNo
		{
			get { return _vipno; }
			set { _vipno = value; }
		}

		/// <summary>
		/// 商品总数量
		/// </summary>
		public int TotalQty
		{
			// Neither the total quantity nor the total amount is computed from the item rows;
			// MakeMainData copies whatever was assigned here.
			get { return _tqty; }
			set { _tqty = value; }
		}

		/// <summary>
		/// 商品总业务面额
		/// </summary>
		public double TotalAmount
		{
			get { return _tamount; }
			set { _tamount = value; }
		}

		/// <summary>
		/// 操作者
		/// </summary>
		public string Opr
		{
			get { return _opr; }
			set { _opr = value; }
		}

		/// <summary>
		/// 小票所属日期
		/// </summary>
		public string BillDate
		{
			get { return _billdate; }
			set { _billdate = value; }
		}

		/// <summary>
		/// 小票状态
		/// </summary>
		public int BillState
		{
			get { return _billState; }
			set { _billState = value; }
		}

		/// <summary>
		/// 小票备注
		/// </summary>
		public string Remark
		{
			get { return _remark; }
			set { _remark = value; }
		}

		/// <summary>
		/// 小票数据上传状态
		/// </summary>
		public int TransState
		{
			get { return _transtate; }
			set { _transtate = value; }
		}

		/// <summary>
		/// 主付款方式
		/// </summary>
		public int PayWay
		{
			get { return _payway; }
			set { _payway = value; }
		}
		
		/// <summary>
		/// 付款业务面额
		/// </summary>
		public double PayAmount
		{
			get { return _payamount; }
			set { _payamount = value; }
		}

		/// <summary>
		/// 找零业务面额
		/// </summary>
		public double TicketAmount
		{
			get { return _ticketamount; }
			set { _ticketamount = value; }
		}

        /// <summary>
        /// 实收金额
        /// </summary>
        public double TicketFAmount
        {
            // Written to the header's ticketfamount column by MakeMainData, but not included in
            // the delimited header record built by MakeMainDataDB.
            get { return _ticketfamount; }
            set { _ticketfamount = value; }
        }

        /// <summary>
        /// 政策的额外标记：1为使用指定折扣政策，0为不使用
        /// </summary>
        public int TonyFlag {
            get { return _tonyFlag; }
            set { _tonyFlag = value; }
        }
        /// <summary>
		/// 文本小票打印时的款名
		/// </summary>
		public string StyleName
		{
			get { return _styleName; }
			set { _styleName = value; }
		}

		#endregion

		#region 数据集组织成Dataset类型

		/// <summary>
		/// 将主数据表组织成DataSet
		/// </summary>
		/// <param name="isHangUp">是否为“挂帐”</param>
		public void MakeMainData(bool isHangUp)
		{
			// Every scalar field is copied into the header row, so all properties must be set
			// before this call.
			_billState = isHangUp ? 0 : 1;

			DataTable mainTable = _mainData.Tables[td_saledData.td_saledRowName];
			DataRow rowMainData = null;

			// The header table holds at most one row: the first existing row is updated in place,
			// otherwise a new row is filled in.
			if (mainTable.Rows.Count == 0)
				rowMainData = mainTable.NewRow();
			else
				rowMainData = mainTable.Rows[0];
				


			rowMainData[td_saledData.ref_noFld] = _refno;
			rowMainData[td_saledData.op_dateFld] = _opdate;
			rowMainData[td_saledData.storeFld] = _storeId;
			rowMainData[td_saledData.vipnoFld] = _vipno;
			rowMainData[td_saledData.t_qtyFld] = _tqty;
			rowMainData[td_saledData.t_amountFld] = _tamount;
			rowMainData[td_saledData.oprFld] = _opr;
			rowMainData[td_saledData.post_dateFld] = _billdate;
			rowMainData[td_saledData.stateFld] = _billState;
			rowMainData[td_saledData.remarkFld] = _remark;
			rowMainData[td_saledData.transstateFld] = _transtate;
			rowMainData[td_saledData.paywayFld] = _payway;
			rowMainData[td_saledData.payamountFld] = _payamount;
			rowMainData[td_saledData.ticketamountFld] = _ticketamount;
			rowMainData[td_saledData.ticketfamountFld] = _ticketfamount;
			rowMainData[td_saledData.DisModifiedFld] = 0;	//0为不允许修改折扣，
		    rowMainData[td_saledData.flagFld] = _tonyFlag;
			// A new row is added only after all its columns are set, and only when the table was
			// empty; a reused row is already attached.
			if (mainTable.Rows.Count == 0)
				mainTable.Rows.Add(rowMainData);
		}

		/// <summary>
		/// 将明细数据表组织成Dataset
		/// </summary>
		public void MakeSkuData()
		{
			int lines = 0;
            foreach (DataRow row in _skuDtData.Tables[td_saled_dtData.td_saled_dtRowName].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    row[td_saled_dtData.ref_noFld] = _refno;
                    row[td_saled_dtData.lineFld] = lines;
                    lines++;
                }
            }
		}

		/// <summary>
		/// 将付款表数据组织成Dataset
		/// </summary>
		public void MakePayData()
		{
			// Uses the same numbering as the item lines: live payment rows get consecutive lines
			// from 0 and the current serial number.
			int lines = 0;
            foreach (DataRow row in _payDtData.Tables[td_saled_dt1Data.td_saled_dt1RowName].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    row[td_saled_dt1Data.ref_noFld] = _refno;
                    row[td_saled_dt1Data.lineFld] = lines;
                    lines++;
                }
            }
		}

		public void MakePayData1()
		{
			DataSet newdata = _payDtData;
			
			DataRow row = newdata.Tables[td_saled_dt1Data.td_saled_dt1RowName].NewRow();
			
			row[td_saled_dt1Data.ref_noFld]	= this._refno;
			row[td_saled_dt1Data.lineFld]	= 1;
			row[td_saled_dt1Data.paywayFld] = this._payway;
			row[td_saled_dt1Data.paynumFld] = this._payamount;
			
			newdata.Tables[td_saled_dt1Data.td_saled_dt1RowName].Rows.Add(row);

			row = newdata.Tables[td_saled_dt1Data.td_saled_dt1RowName].NewRow();
			
			row[td_saled_dt1Data.ref_noFld] = this._refno;
			row[td_saled_dt1Data.lineFld]	= 2;
			row[td_saled_dt1Data.paywayFld] = -1;
			row[td_saled_dt1Data.paynumFld] = this._ticketamount;
			
			newdata.Tables[td_saled_dt1Data.td_saled_dt1RowName].Rows.Add(row);

			_payDtData = newdata;
		}
        /// <summary>
        /// Numbers the card-offset rows the same way, but the table and column names are literal
        /// strings, so the set must have a td_saled_dt1ys table with ref_no and line columns.
        /// </summary>
        public void MakePayDataYS()
        {
            int lines = 0;
            foreach (DataRow row in _payDtYSData.Tables["td_saled_dt1ys"].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    row["ref_no"] = _refno;
                    row["line"] = lines;
                    lines++;
                }
            }
        }

		#endregion

        #region 写入存储过程的数据
        //保存用
        public void MakeMainDataDB()
        {
            // Builds one header record of ten comma-separated fields in a fixed order, with a
            // literal 1 as the eighth field. BillDate must parse as a date, or DateTime.Parse
            // throws; it is rewritten as yyyy-MM-dd. Each string property must be non-null because
            // Replace is called on it. For example, a remark "a,b" is written as "a，b".
            strMainData = DateTime.Parse(this._billdate).ToString("yyyy-MM-dd") + "," +//日期
                this._storeId.Replace(",", "，") + "," +//柜台
                this._vipno.Replace(",", "，") + "," +//会员卡
                this._tamount.ToString().Replace(",", "，") + "," +//金额
                this._opr.Replace(",", "，") + "," +//收银员
                this._opdate.Replace(",", "，") + "," +//销售时间
                this._payamount.ToString().Replace(",", "，") + "," +//实收金额
                "1" + "," +//是否为新消费
                this._remark.Replace(",", "，") + "," +//备注
                this._refno.Replace(",", "，");//流水号
        }

        public void MakeSkuDataDB()
        {
            

            // Each live item row becomes eight comma-separated fields ending in #, so two rows
            // give "r1#r2" once the trailing # is cut. The rows must have MyStatusText and Ishand
            // columns, and only sku and sales get the comma substitution.
            foreach (DataRow row in _skuDtData.Tables[td_saled_dtData.td_saled_dtRowName].Rows)
            {
                if (row.RowState != DataRowState.Deleted) 
                {
                   
                    string sku = row[td_saled_dtData.skuFld].ToString().Replace(",", "，");
                    string qty = row[td_saled_dtData.qtyFld].ToString();
                    string price = row[td_saled_dtData.priceFld].ToString();
                    string fprice = row[td_saled_dtData.fpriceFld].ToString();
                    string amount = row[td_saled_dtData.amountFld].ToString();
                    string sales = row[td_saled_dtData.salesFld].ToString().Replace(",", "，");
                    string style = row[td_saled_dtData.styleFld].ToString();//款号
                    string clr = row[td_saled_dtData.clrFld].ToString();//颜色
                    string size = row[td_saled_dtData.sizeFld].ToString();//尺码
                    string status = row["MyStatusText"].ToString();
                    string isHand = row["Ishand"].ToString();
                    this.strSkuDtData = this.strSkuDtData + sku + "," +
                        qty + "," +
                        price + "," +
                        fprice + "," +
                        amount + "," +
                        sales + "," +
                        status + ","+
                        isHand+
                        "#";
                }

            }
           
            // With no live rows the string is still empty, and Substring(0, -1) throws
            // ArgumentOutOfRangeException, so at least one live row is required.
            this.strSkuDtData = this.strSkuDtData.Substring(0, this.strSkuDtData.Length - 1);
        }

        //销售付金
        public void MakePayDataDB()
        {

            // Each live payment row becomes payway, paynum, paynum again and line, ending in #;
            // both the second and third fields are read from paynum.
            foreach (DataRow row in _payDtData.Tables[td_saled_dt1Data.td_saled_dt1RowName].Rows)
            {
                if (row.RowState != DataRowState.Deleted)//不为删除状态
                {
                    string payway = row[td_saled_dt1Data.paywayFld].ToString();
                    string paynum = row[td_saled_dt1Data.paynumFld].ToString();
                    string realy_paynum = row[td_saled_dt1Data.paynumFld].ToString();
                    string line = row[td_saled_dt1Data.lineFld].ToString().Replace(",","，");

                    this.strPayDtData = this.strPayDtData + payway + "," +
                       paynum + "," +
                       realy_paynum + "," +
                       line + "#";
                }
            }
            // As with the item lines, an empty payment table leaves the string empty and this
            // Substring throws.
            this.strPayDtData = this.strPayDtData.Substring(0, this.strPayDtData.Length - 1);
        }
        
        //统计数据
        public void MakeCountDataDB(string vipno, string viptype, string date, string famount, string amount, string count, string opr)
        {
            // Joins the seven arguments in order with commas after the full-width substitution.
            // Unlike the other DB methods it replaces strCountData instead of appending, and any
            // null argument throws.
            this.strCountData = vipno.Replace(",", "，") +","+
                viptype.Replace(",", "，") + "," +
                date.Replace(",", "，") + "," +
                famount.Replace(",", "，") + "," +
                amount.Replace(",", "，") + "," +
                count.Replace(",","，") + "," +
                opr.Replace(",", "，");
        }

        #endregion
    }
}
