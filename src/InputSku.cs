/*
 * Looks up one SKU for a store and loads its sku, style and price rows. It then builds a single
 * sale-line row in a tableFullSku table, and the pricing policies rewrite that row's fprice. The
 * constructors call LoadSkuData, then read the system flag. Unless the flag is set, they run
 * InitAddSinglePolicy and then InitSinglePolicy, and finally CopyData, which seeds both prices
 * from the price row. Callers then run ExecuteAddSinglePolicy before ExecuteSinglePolicy, because
 * the second starts from the price the first records. Both execute methods return false when the
 * lookup failed or the SKU was not found.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using pos.ClientDataModel;
using pos.ClientLogic;
using pos.ClientEntity.AddSinglePolicy;
using pos.ClientEntity.SinglePolicy;
using pos.ClientEntity.VipInfo;
using pos.ClientConfig;
namespace pos.ClientEntity
{
    /// <summary>
    /// Holds one scanned SKU line together with its prices and discount objects, keyed by store,
    /// SKU text and optional member card.
    /// </summary>
    public class InputSku
    {
        /// <summary>
        /// Stays 1 unless the VIP branch of the one-argument ExecuteSinglePolicy copies
        /// VIPNormalDis from the single policy into it.
        /// </summary>
        public double comtactful=1;
        private string _storeId = string.Empty;//门店
        private string _cardNo = string.Empty;//会员
        private string _brand = string.Empty;//品牌
        private string _skuText = string.Empty;
        /// <summary>
        /// Replaced by the result of GetDataBySku in LoadSkuData, and becomes null when that query
        /// fails.
        /// </summary>
        private DataSet _skuData = new tc_skuData();
        private DataRow _skuRow = null;
        /// <summary>
        /// CopyData adds exactly one row to its tableFullSku table, merging the sku columns with
        /// the price columns.
        /// </summary>
        private DataSet _skuNewData = new tc_skuData();//用于消费明细
        private System.Data.DataRow _skuNewRow = null;
        private DataSet _priceData = new tc_stylepriceData();
        private DataSet _styleData = new tc_styleData();
        private bool _queryDbError = false;
        private bool _isSkuExist = false;
        private bool _hasVip = false;
        private SinglePolicyBase _singlePolicy = null;
        private VipInfoIns _vipInfo = null;
        public AddSinglePolicyBase _addsinglePolicy = null;
        /// <summary>
        /// List price parsed from the first price row in CopyData; it stays 0.0 when no price row
        /// exists.
        /// </summary>
        private double _oldPrice = 0.0;
        private double _newPrice = 0.0;
        /// <summary>
        /// Price left after the single-item temporary discount, and the input to
        /// ExecuteSinglePolicy; it stays 0.0 until ExecuteAddSinglePolicy runs on a positive list
        /// price.
        /// </summary>
        private double _addpolicyexedPrice = 0.0;
        /// <summary>
        /// Promotion name found for a member in InitAddSinglePolicy, with the single-policy name
        /// appended later; null without a member or when the lookup throws.
        /// </summary>
        public string _posdisName = null;
        private VipTypeInfo _vtypeinfo = null;

        /// <summary>
        /// Set by SetJXYS from sys_parm 6228; when set, the constructors skip the policy setup.
        /// </summary>
        private bool _isJXYS = false;//判断是否是西服租赁程序调用

        //以下是新加的字段
        private string _stylename = string.Empty;
        /// <summary>
        /// The single-number attrib fields receive display names, and the doubled-digit fields hold
        /// the raw style codes they come from; for example _attrib110 holds raw attrib10 and
        /// _attrib1111 holds raw attrib1.
        /// </summary>
        private string _attrib20 = string.Empty;
        private string _attrib19 = string.Empty;
        private string _attrib10 = string.Empty;
        private string _attrib4 = string.Empty;
        private string _attrib5 = string.Empty;
        private string _attrib7 = string.Empty;
        private string _attrib8 = string.Empty;
        private string _attrib1 = string.Empty;
        private string _attrib2 = string.Empty;
        private string _attrib3 = string.Empty;
        private string _attrib6 = string.Empty;
        private string _attrib9 = string.Empty;
        private string _attrib11 = string.Empty;
        private string _attrib12 = string.Empty;
        private string _attrib13 = string.Empty;
        private string _attrib14 = string.Empty;
        private string _attrib15 = string.Empty;
        private string _attrib16 = string.Empty;
        private string _attrib17 = string.Empty;
        private string _attrib18 = string.Empty;
        private string _attrib1111 = string.Empty;
        private string _attrib22 = string.Empty;
        private string _attrib33 = string.Empty;
        private string _attrib44 = string.Empty;
        private string _attrib55 = string.Empty;
        private string _attrib66 = string.Empty;
        private string _attrib99 = string.Empty;
        private string _attrib77 = string.Empty;
        private string _attrib88 = string.Empty;
        private string _attrib110 = string.Empty;
        private string _attrib111 = string.Empty;
        private string _attrib122 = string.Empty;
        private string _attrib133 = string.Empty;
        private string _attrib144 = string.Empty;
        private string _attrib155 = string.Empty;
        private string _attrib166 = string.Empty;
        private string _attrib177 = string.Empty;
        private string _attrib188 = string.Empty;

        private string _style=string.Empty;  //款号

        private bool _isexeaddpolicy = false;//记录是否执行单品临时折扣
        
        /// <summary>
        /// Loads nothing, so IsSkuExist is false and every execute method returns false.
        /// </summary>
        protected InputSku() { }
      

        /// <summary>
        /// Only records the member flag; every data field keeps its default.
        /// </summary>
        protected InputSku(bool vip)
        {
            _hasVip = vip;
        }

        /// <summary>
        /// mystatus 1 resets fprice to the list price, 2 sets it to zero, and 0, 3 and any other
        /// value keep the CopyData price. On a failed lookup the constructor returns before storing
        /// the member flag, so HasVip reads false.
        /// </summary>
        public InputSku(string store, string skutext, bool hasvip, string cardNo, int mystatus)
        {
            _storeId = store;
            _skuText = skutext;

            // Passing false uses only the store price lookup, not the buyer-first lookup.
            LoadSkuData(false);
            if (_queryDbError || !_isSkuExist) return;
            _hasVip = hasvip;
            if (_hasVip) _cardNo = cardNo;

            // Must run before the policy setup, because the flag it sets skips both Init calls.
            SetJXYS();
            if (!_isJXYS)
            {
                // The order matters because InitSinglePolicy appends to the _posdisName set here,
                // and it also creates _vipInfo, which the execute methods read for members.
                InitAddSinglePolicy();
                InitSinglePolicy();
            }
            // Creates _skuNewRow, which the switch below writes into, so it has to precede the
            // switch.
            CopyData();

            switch (mystatus)
            {
                case 0: break;
                case 1:
                    _newPrice = _oldPrice;
                    _skuNewRow["fprice"] = _newPrice;
                    break;
                case 2:
                    _newPrice = 0;
                    _skuNewRow["fprice"] = _newPrice;
                    break;
                case 3: break;
            }
        }

        /// <summary>
        /// Same flow as the other public constructor, except that isDefprice chooses the
        /// buyer-first price lookup.
        /// </summary>
        public InputSku(string store, string skutext, bool hasvip, string cardNo, int mystatus, bool isDefprice)
        {
            _storeId = store;
            _skuText = skutext;

            LoadSkuData(isDefprice);
            if (_queryDbError || !_isSkuExist) return;
            _hasVip = hasvip;
            if (_hasVip) _cardNo = cardNo;

            SetJXYS();
            if (!_isJXYS)
            {
                InitAddSinglePolicy();
                InitSinglePolicy();
            }

            CopyData();

            switch (mystatus)
            {
                case 0: break;
                case 1:
                    _newPrice = _oldPrice;
                    _skuNewRow["fprice"] = _newPrice;
                    break;
                case 2:
                    _newPrice = 0;
                    _skuNewRow["fprice"] = _newPrice;
                    break;
                case 3: break;
            }
           
        }

        /// <summary>
        /// Outcomes: blank text marks the SKU as missing with no DB error; a null dataset sets the
        /// DB error; zero sku rows marks it missing; no style row sets the error and returns at
        /// once; a missing price row sets the error but still reaches the row writes at the end.
        /// </summary>
        private void LoadSkuData(bool isdefprice)
        {
            if (_skuText.Trim().Length == 0)
            {
                _isSkuExist = false;
                return;
            }

            tc_skuBL datal = new tc_skuBL();
            _skuData = datal.GetDataBySku(_skuText);

            if (_skuData == null)
            {
                _queryDbError = true;
                _isSkuExist = false;
                return;
            }

            _queryDbError = false;
            if (_skuData.Tables["tc_sku"].Rows.Count == 0)
            {
                _isSkuExist = false;
                return;
            }

            // Only the first matching row is used, and any further rows are ignored.
            _skuRow = _skuData.Tables["tc_sku"].Rows[0];
            _isSkuExist = true;
            if (_isSkuExist)
            {
                _style = _skuRow["style"].ToString();
                tc_styleBL datal1 = new tc_styleBL();
                // The style is fetched by the SKU text, not by the style code read just above.
                _styleData = datal1.GetDataBySku(_skuText);
                if (_styleData == null || _styleData.Tables["tc_style"].Rows.Count == 0)
                {
                    _queryDbError = true;
                    return;
                }
                tc_stylepriceBL datal2 = new tc_stylepriceBL();
                if (isdefprice)
                {
                    // Tries the buyer-specific price first; if that finds no rows, it falls back
                    // to the store price and clears the error flag only when the fallback returns
                    // rows.
                    _priceData = datal2.GetDataBySkuFromBuyerId(_skuText, _storeId);
                    if (_priceData == null || _priceData.Tables["tc_styleprice"].Rows.Count == 0)
                        _queryDbError = true;
                    if (_queryDbError)
                    {
                        _priceData = datal2.GetDataBySku(_skuText, _storeId);
                        if (_priceData == null || _priceData.Tables["tc_styleprice"].Rows.Count == 0)
                            _queryDbError = true;
                        else
                            _queryDbError = false;
                    }
                }
                else
                {
                    _priceData = datal2.GetDataBySku(_skuText, _storeId);
                    if (_priceData == null || _priceData.Tables["tc_styleprice"].Rows.Count == 0)
                        _queryDbError = true;
                }


            }

            //新加的语句 处理查询sku数据
            if (!_queryDbError && _isSkuExist)
            {
                // The brand comes from raw attrib1 and is later handed to VipInfoIns.
                _brand = _styleData.Tables["tc_style"].Rows[0]["attrib1"].ToString();
                _stylename = _styleData.Tables["tc_style"].Rows[0]["style_name"].ToString();
                _attrib20 = _styleData.Tables["tc_style"].Rows[0]["attrib20"].ToString();
                _attrib19 = _styleData.Tables["tc_style"].Rows[0]["attrib19"].ToString();
                _attrib110 = _styleData.Tables["tc_style"].Rows[0]["attrib10"].ToString();
                _attrib44 = _styleData.Tables["tc_style"].Rows[0]["attrib4"].ToString();
                _attrib77 = _styleData.Tables["tc_style"].Rows[0]["attrib7"].ToString();
                _attrib55 = _styleData.Tables["tc_style"].Rows[0]["attrib5"].ToString();
                _attrib88 = _styleData.Tables["tc_style"].Rows[0]["attrib8"].ToString();

                _attrib1111 = _styleData.Tables["tc_style"].Rows[0]["attrib1"].ToString();
                _attrib22 = _styleData.Tables["tc_style"].Rows[0]["attrib2"].ToString();
                _attrib33 = _styleData.Tables["tc_style"].Rows[0]["attrib3"].ToString();
                _attrib44 = _styleData.Tables["tc_style"].Rows[0]["attrib4"].ToString();
                _attrib66 = _styleData.Tables["tc_style"].Rows[0]["attrib6"].ToString();
                _attrib99 = _styleData.Tables["tc_style"].Rows[0]["attrib9"].ToString();
                _attrib111 = _styleData.Tables["tc_style"].Rows[0]["attrib11"].ToString();
                _attrib122 = _styleData.Tables["tc_style"].Rows[0]["attrib12"].ToString();
                _attrib133 = _styleData.Tables["tc_style"].Rows[0]["attrib13"].ToString();
                _attrib144 = _styleData.Tables["tc_style"].Rows[0]["attrib14"].ToString();
                _attrib155 = _styleData.Tables["tc_style"].Rows[0]["attrib15"].ToString();
                _attrib166 = _styleData.Tables["tc_style"].Rows[0]["attrib16"].ToString();
                _attrib177 = _styleData.Tables["tc_style"].Rows[0]["attrib17"].ToString();
                _attrib188 = _styleData.Tables["tc_style"].Rows[0]["attrib18"].ToString();






                // Each GetArrtibName call maps a raw code and an attribute number to a name; an
                // empty result keeps the raw code, so an unnamed code shows as itself.
                tc_styleBL tcs1 = new tc_styleBL();

                _attrib5 = tcs1.GetArrtibName(_attrib55, "5");
                if (_attrib5 == "")
                {
                    _attrib5 = _attrib55;
                }

                _attrib7 = tcs1.GetArrtibName(_attrib77, "7");
                if (_attrib7 == "")
                {
                    _attrib7 = _attrib77;
                }

                _attrib8 = tcs1.GetArrtibName(_attrib88, "8");
                if (_attrib8 == "")
                {
                    _attrib8 = _attrib88;
                }
                _attrib4 = tcs1.GetArrtibName(_attrib44, "4");
                if (_attrib4 == "")
                {
                    _attrib4 = _attrib44;
                }

                _attrib10 = tcs1.GetArrtibName(_attrib110, "10");
                if (_attrib10 == "")
                {
                    _attrib10 = _attrib110;
                }

                _attrib1 = tcs1.GetArrtibName(_attrib1111, "1");
                if (_attrib1 == "")
                {
                    _attrib1 = _attrib1111;
                }


                _attrib2 = tcs1.GetArrtibName(_attrib22, "2");
                if (_attrib2 == "")
                {
                    _attrib2 = _attrib22;
                }

                _attrib3 = tcs1.GetArrtibName(_attrib33, "3");
                if (_attrib3 == "")
                {
                    _attrib3 = _attrib33;
                }

                _attrib6 = tcs1.GetArrtibName(_attrib66, "6");
                if (_attrib6 == "")
                {
                    _attrib6 = _attrib66;
                }
                _attrib9 = tcs1.GetArrtibName(_attrib99, "9");
                if (_attrib9 == "")
                {
                    _attrib9 = _attrib99;
                }

                _attrib11 = tcs1.GetArrtibName(_attrib111, "11");
                if (_attrib11 == "")
                {
                    _attrib11 = _attrib111;
                }

                _attrib12 = tcs1.GetArrtibName(_attrib122, "12");
                if (_attrib12 == "")
                {
                    _attrib12 = _attrib122;
                }

                _attrib13 = tcs1.GetArrtibName(_attrib133, "13");
                if (_attrib13 == "")
                {
                    _attrib13 = _attrib133;
                }

                _attrib14 = tcs1.GetArrtibName(_attrib144, "14");
                if (_attrib14 == "")
                {
                    _attrib14 = _attrib144;
                }

                _attrib15 = tcs1.GetArrtibName(_attrib155, "15");
                if (_attrib15 == "")
                {
                    _attrib15 = _attrib155;
                }

                _attrib16 = tcs1.GetArrtibName(_attrib166, "16");
                if (_attrib16 == "")
                {
                    _attrib16 = _attrib166;
                }
                _attrib17 = tcs1.GetArrtibName(_attrib177, "17");
                if (_attrib17 == "")
                {
                    _attrib17 = _attrib177;
                }

                _attrib18 = tcs1.GetArrtibName(_attrib188, "18");
                if (_attrib18 == "")
                {
                    _attrib18 = _attrib188;
                }
            }
            // Writes the resolved names back into the sku row so that CopyData carries them into
            // tableFullSku; when the attribute block was skipped, the empty field defaults are
            // written instead.
            _skuRow["style_name"] = _stylename;
           
            _skuRow["attrib20"] = _attrib20;
          
            _skuRow["attrib19"] = _attrib19;
            _skuRow["attrib5"] = _attrib5;
    
            _skuRow["attrib7"] = _attrib7;
        
            _skuRow["attrib8"] = _attrib8;
       
            _skuRow["attrib4"] = _attrib4;
       
            _skuRow["attrib10"] = _attrib10;
         
            _skuRow["attrib1"] = _attrib1;
         
            _skuRow["attrib2"] = _attrib2;
           
            _skuRow["attrib3"] = _attrib3;
           
            _skuRow["attrib6"] = _attrib6;
          
            _skuRow["attrib9"] = _attrib9;

            _skuRow["attrib11"] = _attrib11;
          
            _skuRow["attrib12"] = _attrib12;
       
            _skuRow["attrib13"] = _attrib13;
     
            _skuRow["attrib14"] = _attrib14;
          
            _skuRow["attrib15"] = _attrib15;
       
            _skuRow["attrib16"] = _attrib16;
     
            _skuRow["attrib17"] = _attrib17;
        
            _skuRow["attrib18"] = _attrib18;
        }

        /// <summary>
        /// Always creates the normal add-policy object, whether or not there is a member. Only for
        /// a member does it read posdisname from the first promotion row, matched by store, SKU and
        /// the current time as text; any exception, including an empty table, leaves the name null.
        /// </summary>
        private void InitAddSinglePolicy()
        {
            
            _addsinglePolicy = new NormalAddSinglePolicy(_storeId);

            if (_hasVip)
            {
                //添加当前单品促销码
                try
                {
                    TDefPosDisSkuBL tbl = new TDefPosDisSkuBL();
                    DataSet spos = tbl.GetDataByProCondition(_storeId, _skuText, DateTime.Now.ToString()); ;
                    _posdisName = spos.Tables[0].Rows[0]["posdisname"].ToString();
                }
                catch
                {
                    _posdisName = null;
                }

            }
        }

        //单品促销
        public bool ExecuteAddSinglePolicy()
        {
            // Returns false on a failed lookup. A non-positive list price returns true and leaves
            // the price as it is.
            if (_queryDbError || !_isSkuExist) return false;
            if (_oldPrice <= 0)
            {
                _newPrice = _oldPrice;
                return true;
            }
            //判断是否为会员，设置状态参数  
            AppDomain.CurrentDomain.SetData("_hasVipState", _hasVip.ToString());
            // The member flag is stored as the text "True" or "False" under "_hasVipState" in the
            // current AppDomain first; the member branch reads _vipInfo, which only
            // InitSinglePolicy creates.
            if (!_hasVip)
                _newPrice = _addsinglePolicy.GetSkuNewPrice(_skuText, _oldPrice, null);
            else
                _newPrice = _addsinglePolicy.GetSkuNewPrice(_skuText, _oldPrice, _vipInfo.TypeInfo);
            _skuNewRow["fprice"] = _newPrice;
            //记录单品折扣价
            _addpolicyexedPrice = _newPrice;

            // For example, a list price of 200 discounted to 160 sets the flag true and writes 160
            // into fprice, while an unchanged 200 leaves it false.
            if (_addpolicyexedPrice == _oldPrice)
                this._isexeaddpolicy = false;
            else
                this._isexeaddpolicy = true;
            
            return true;
        }
        /// <summary>
        /// Same as the parameterless overload, except that billdate is passed only on the
        /// non-member path.
        /// </summary>
        public bool ExecuteAddSinglePolicy(string billdate)
        {
            if (_queryDbError || !_isSkuExist) return false;
            if (_oldPrice <= 0)
            {
                _newPrice = _oldPrice;
                return true;
            }
            //判断是否为会员，设置状态参数  
            AppDomain.CurrentDomain.SetData("_hasVipState", _hasVip.ToString());
            if (!_hasVip)
                _newPrice = _addsinglePolicy.GetSkuNewPrice(_skuText, _oldPrice, null, billdate);
            else
                _newPrice = _addsinglePolicy.GetSkuNewPrice(_skuText, _oldPrice, _vipInfo.TypeInfo);
            _skuNewRow["fprice"] = _newPrice;
            //记录单品折扣价
            _addpolicyexedPrice = _newPrice;

            if (_addpolicyexedPrice == _oldPrice)
                this._isexeaddpolicy = false;
            else
                this._isexeaddpolicy = true;

            return true;
        }

        /// <summary>
        /// A member gets a VipSinglePolicy and a VipInfoIns built from the card and brand; anyone
        /// else gets a NormalSinglePolicy. The store's single-policy name is read from the first
        /// row, and any exception leaves it null.
        /// </summary>
        private void InitSinglePolicy()
        {
            if (_hasVip)
            {
                string disname2 = null;
                _singlePolicy = new VipSinglePolicy(_storeId, _cardNo);
                
                tc_posdiscountBL tpDL = new tc_posdiscountBL();
                try
                {
                    disname2 = tpDL.GetDataSinglePolicy(_storeId).Tables[0].Rows[0]["name"].ToString();
                }
                catch
                {
                    disname2 = null;
                }
                // The name is appended only when InitAddSinglePolicy already found one; appending
                // a null disname2 leaves the text unchanged.
                if (_posdisName != null)
                    _posdisName += disname2;
                
                _vipInfo = new VipInfoIns(_cardNo, _brand);
            }
            else _singlePolicy = new NormalSinglePolicy(_storeId);
        }

        /// <summary>
        /// Copies every tc_sku column by name into a new tableFullSku row, then overlays the style
        /// name, attrib20 and the price fields, and finally adds the row.
        /// </summary>
        private void CopyData()
        {
            if (_queryDbError || !_isSkuExist) return;
            _skuNewRow = _skuNewData.Tables["tableFullSku"].NewRow();
            foreach (DataColumn col in _skuData.Tables["tc_sku"].Columns)
                _skuNewRow[col.ColumnName] = _skuRow[col.ColumnName];


            _skuNewRow["style_name"] = _skuRow["style_name"];
            _skuNewRow["attrib20"] = _skuRow["attrib20"];
            
            DataRow tcp;
            // Without a price row, fprice, fob, convip and pot stay unset and both prices stay 0,
            // so the execute methods return true and change nothing.
            if (_priceData.Tables["tc_styleprice"].Rows.Count != 0)
            {
                tcp = _priceData.Tables["tc_styleprice"].Rows[0];
                _skuNewRow["fprice"] = tcp["fprice"];
                _skuNewRow["fob"] = tcp["fob"];
                _skuNewRow["convip"] = tcp["convip"];
                _skuNewRow["pot"] = tcp["pot"];
                // The price is parsed from its text form; a DBNull becomes an empty string that
                // double.Parse rejects with a FormatException.
                _oldPrice = double.Parse(tcp["fprice"].ToString());
                _newPrice = _oldPrice;
            }
            _skuNewData.Tables["tableFullSku"].Rows.Add(_skuNewRow);
            
        }

        /// <summary>
        /// Starts from _addpolicyexedPrice, not the list price, so ExecuteAddSinglePolicy must run
        /// first; for example, after an add-policy price of 160 the single policy works on 160.
        /// </summary>
        public bool ExecuteSinglePolicy(bool isexepolicy)
        {
            if (_queryDbError || !_isSkuExist) return false;
            if (_oldPrice <= 0)
            {
                _newPrice = _oldPrice;
                return true;
            }
            if (!_hasVip)
                _newPrice = _singlePolicy.GetSkuNewPrice(_skuText, _addpolicyexedPrice, null, isexepolicy);
            else
            {
                _newPrice = _singlePolicy.GetSkuNewPrice(_skuText, _addpolicyexedPrice, _vipInfo.TypeInfo, isexepolicy);

                // Only this member path records the normal member discount in comtactful.
                comtactful=  _singlePolicy.VIPNormalDis;
            }
            _skuNewRow["fprice"] = _newPrice;
            return true;
        }
        /// <summary>
        /// billdate reaches the policy only on the non-member path, and this overload never updates
        /// comtactful.
        /// </summary>
        public bool ExecuteSinglePolicy(bool isexepolicy,string billdate)
        {
            if (_queryDbError || !_isSkuExist) return false;
            if (_oldPrice <= 0)
            {
                _newPrice = _oldPrice;
                return true;
            }
            if (!_hasVip)
                _newPrice = _singlePolicy.GetSkuNewPrice(_skuText, _addpolicyexedPrice, null, isexepolicy, billdate);
            else
                _newPrice = _singlePolicy.GetSkuNewPrice(_skuText, _addpolicyexedPrice, _vipInfo.TypeInfo, isexepolicy);
            _skuNewRow["fprice"] = _newPrice;
            return true;
        }

        /// <summary>
        /// Scans every sys_parm row for pid "6228". A value equal to "YES" in any letter case sets
        /// the flag, any other value clears it, and the scan stops at the first match. No table, no
        /// rows or no match leaves the flag false.
        /// </summary>
        private void SetJXYS()
        {
            sys_parmData tdsd = new sys_parmData();
            sys_parmBL tdsl = new sys_parmBL();
            tdsd = tdsl.GetDataAll();

            if (tdsd != null && tdsd.Tables["sys_parm"] != null && tdsd.Tables["sys_parm"].Rows.Count!=0)
                foreach (DataRow d in tdsd.Tables["sys_parm"].Rows)
                    if (d["pid"].ToString() == "6228")
                    {
                        if (d["pvalue"].ToString().ToUpper() == "YES")
                            _isJXYS = true;
                        else
                            _isJXYS = false;
                        break;
                    }
        }
       
        public string StyleName { set { _stylename = value; } get { return _stylename; } }
        public string SkuText { set { _skuText = value; } get { return _skuText; } }
        public bool IsQueryDbError { get { return _queryDbError; } }
        public bool IsSkuExist { get { return _isSkuExist; } }
        /// <summary>
        /// Returns null whenever the SKU was not found, even if a row was read earlier.
        /// </summary>
        public DataRow SkuRow { get { if (_isSkuExist) return _skuRow; else return null; } }
        public DataSet SkuData { get { return _skuData; } }
        public bool HasVip { get { return _hasVip; } }
        public DataSet SkuNewData { get { return _skuNewData; } }
        public DataRow SkuNewRow { get { return _skuNewRow; } }
        public SinglePolicyBase SinglePolicyObject { get { return _singlePolicy; } }
        /// <summary>
        /// Reads _singlePolicy, which is created only when the lookup succeeded and the system flag
        /// is off.
        /// </summary>
        public bool HasSinglePolciy { get { return _singlePolicy.HasNormalPolicy; } }
        public double OldPrice { get { return _oldPrice; } }
        public double NewPrice
        {
            get { return _newPrice; }
            set { _newPrice = value; }
        }

        public string Style { get { return _style; }  set { _style = value; } }

        /// <summary>
        /// True when the temporary discount changed the price away from the list price.
        /// </summary>
        public bool IsexeaddPolicy { get { return _isexeaddpolicy; } set { _isexeaddpolicy=value; } }
    }
}
