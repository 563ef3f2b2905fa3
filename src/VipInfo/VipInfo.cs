/*
 * Looks up member records through the customer, member-type and brand-level business classes and
 * exposes the results as read-only properties. VipInfoByVipNo finds a member by number and yields
 * the card number; VipInfoIns finds one by card content, reads discount type, number, sex,
 * validity and type name, then builds a VipTypeInfo from that discount type, adding the brand when
 * given. VipTypeInfo reads the type's name and threshold amount and, with a brand, two discount
 * rates. All loading runs in the constructors; a null query result shows through error flags,
 * while unparseable values throw.
 */
using System;
using System.Data;
using pos.ClientLogic;
using pos.ClientConfig;
using pos.ClientDataModel;

namespace pos.ClientEntity.VipInfo
{
    /// <summary>
    /// 普通支付方式－非会员
    /// </summary>
    public class VipInfo
    {
        /// <summary>
        /// Both constructors are private and empty, so no instance can be created from outside.
        /// </summary>
        private VipInfo()
        {
        }

        static VipInfo()
        {
        }
    }

    /// <summary>
    /// 普通支付方式－通过会员号
    /// </summary>
    public class VipInfoByVipNo
    {
        string _vipno = string.Empty;//vip号
        bool _isqueryerror = false;//是否查询错误
        bool _isvipexist = false;//vip是否存在
        DataSet _data = null;//vip数据

        //属性
        string _cardno = string.Empty;//VIP磁道号

        /// <summary>
        /// 默认构造
        /// </summary>
        private VipInfoByVipNo()
        {
        }

        /// <summary>
        /// 带vip号初始化
        /// </summary>
        /// <param name="vipno">vip号</param>
        public VipInfoByVipNo(string vipno)
        {
            _vipno = vipno;
            LoadData();
        }

        /// <summary>
        /// 装载vip数据
        /// </summary>
        private void LoadData()
        {
            // An empty number skips the query: IsQueryError and IsVipExist both stay false and
            // CardNo stays empty.
            if (_vipno.Length != 0)
            {
                tc_customerBL obj = new tc_customerBL();
                _data = obj.GetDataByVipNo(_vipno);
                // A null result or a missing tc_customer table counts as a query error, and
                // IsVipExist stays false then too.
                if (_data == null || _data.Tables["tc_customer"] == null)
                    _isqueryerror = true;
                else if (_data.Tables["tc_customer"].Rows.Count == 0)
                    _isvipexist = false;//不存在的_vipno
                else
                {
                    _isvipexist = true;
                    // Only the first row is used if the number matches several.
                    DataRow dr = _data.Tables["tc_customer"].Rows[0];
                    _cardno = dr["card_no"].ToString();
                }
            }
        }

        #region 属性
        /// <summary>
        /// 是否查询错误
        /// </summary>
        public bool IsQueryError
        {
            get { return _isqueryerror; }
        }
        /// <summary>
        /// vip是否存在
        /// </summary>
        public bool IsVipExist
        {
            get { return _isvipexist; }
        }
        /// <summary>
        /// VIP磁道号
        /// </summary>
        public string CardNo
        {
            get { return _cardno; }
        }

        #endregion
    }

    /// <summary>
    /// 会员实例集合
    /// </summary>
    public class VipInfoIns
    {
        DataSet _vipData = null;
        DataTable _vipTable = null;
        bool _hasError = false;//是否有错误
        string _cardNo = string.Empty;//磁道卡内容

        //属性
        int _disType = -1;//会员折扣类别
        /// <summary>
        /// Built only by the constructors, and only when loading flagged no error; otherwise it
        /// stays null.
        /// </summary>
        VipTypeInfo _typeInfo = null;
        bool _isVipValid = false;//vip是否有效
        string _vipno = string.Empty;//vip号码
        string _vipcount = string.Empty;//vip卡号
        string _distypename = string.Empty;//折扣类别名称
        int _sex = 0;//性别
        string _sexname = string.Empty;//性别

        string _store = string.Empty;//来自哪个门店的客人 add at 2006-1-5 for day dis
        /// <summary>
        /// Set only by LoadVipPosDis.
        /// </summary>
        PosDisInfo _posDis = null; //add at 2006-1-5 for day dis

        /// <summary>
        /// 自己使用的构造---含初始化门店总数
        /// </summary>
        /// <param name="cardNo">磁道卡内容</param>
        public VipInfoIns(string cardNo, string brand)
        {
            _cardNo = cardNo;
            LoadData();
            // _hasError becomes true only when the customer query returns null, so an empty card
            // or a card with no rows still builds type info, with discount type -1.
            if (!_hasError)
                _typeInfo = new VipTypeInfo(_disType, brand);
        }

        /// <summary>
        /// 自己使用的构造 --不含门店总数
        /// </summary>
        /// <param name="vcardNo">磁道卡内容</param>
        public VipInfoIns(string vcardNo)
        {
            _cardNo = vcardNo;
            LoadData();
            if (!this._hasError)
                _typeInfo = new VipTypeInfo(_disType);
        }

        /// <summary>
        /// 初始化数据装载
        /// </summary>
        private void LoadData()
        {
            // With an empty card nothing is queried and no error is flagged; every property keeps
            // its default.
            if (_cardNo.Length != 0)
            {
                tc_customerBL obj = new tc_customerBL();
                _vipData = obj.GetDataByCardNo(_cardNo);
                if (_vipData == null)
                {
                    this._hasError = true;
                }
                if (!_hasError)
                {
                    _vipTable = _vipData.Tables["tc_customer"];
                    // No matching row leaves the defaults: discount type -1, empty number, sex 0
                    // and IsVipValid false.
                    if (_vipTable.Rows.Count != 0)
                    {
                        DataRow row = _vipTable.Rows[0];
                        // Int32.Parse throws on an empty or non-numeric disc_type or sex, and
                        // nothing here catches it, so such a row ends the constructor with an
                        // exception.
                        _disType = Int32.Parse(row["disc_type"].ToString());
                        _vipno = row["vipno"].ToString();
                        _sex = Int32.Parse(row["sex"].ToString());
                        _vipcount = row["vipcount"].ToString();

                        //折扣类别
                        tc_vipBL objVip = new tc_vipBL();
                        // The type name is optional: it stays empty unless the tc_vip lookup
                        // returns at least one row.
                        DataSet ds = objVip.GetDataByType(_disType);
                        _distypename = string.Empty;
                        if (ds != null && ds.Tables["tc_vip"] != null && ds.Tables["tc_vip"].Rows.Count != 0)
                            _distypename = ds.Tables["tc_vip"].Rows[0]["type_name"].ToString();

                        string validdate = row["valid_date"].ToString();
                        try
                        {
                            _isVipValid = false;
                            // DateTime.Parse uses the current culture; a date without a time
                            // parses as midnight, so a card is valid only up to the first moment
                            // of its expiry day, and an empty or unparseable date lands in the
                            // catch as invalid.
                            DateTime dt = DateTime.Parse(validdate);
                            if (dt >= DateTime.Now)
                                _isVipValid = true;
                        }
                        catch
                        {
                            _isVipValid = false;
                        }
                    }
                }
            }
        }//end

        #region 成员属性

        /// <summary>
        /// vip数据集
        /// </summary>
        public DataSet VipData
        {
            get { return _vipData; }
        }
        /// <summary>
        /// vip主资料表
        /// </summary>
        public DataTable VipTable
        {
            get { return _vipTable; }
        }
        /// <summary>
        /// 是否有错
        /// </summary>
        public bool IsError
        {
            get { return _hasError; }
        }
        /// <summary>
        /// 会员折扣实例
        /// </summary>
        public VipTypeInfo TypeInfo
        {
            get { return _typeInfo; }
        }
        /// <summary>
        /// 磁道卡号
        /// </summary>
        public string CardNo
        {
            get { return _cardNo; }
        }
        /// <summary>
        /// 会员折扣类别
        /// </summary>
        public int DisType
        {
            get { return _disType; }
        }
        /// <summary>
        /// vip号
        /// </summary>
        public string VipNo
        {
            get { return _vipno; }
        }
        /// <summary>
        /// vip卡号
        /// </summary>
        public string VipCount
        {
            get { return _vipcount; }
        }
        /// <summary>
        /// vip是否有效
        /// </summary>
        public bool IsVipValid
        {
            get { return _isVipValid; }
        }
        /// <summary>
        /// 会员折扣类别名称
        /// </summary>
        public string DisTypeName
        {
            get { return _distypename; }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public int Sex
        {
            get { return _sex; }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string SexName
        {
            get
            {
                // Any value other than 0 maps to the second label, and the field is refreshed on
                // every read.
                _sexname = _sex == 0 ? "女" : "男";
                return _sexname;
            }
        }

        #endregion --end

        /// <summary>
        /// 装载POS端机构数据---暂时只为日日折扣来取得门店总数
        /// </summary>
        private void LoadVipPosDis(string store)
        {
            // The store code is kept even when empty; the PosDisInfo is created only for a
            // non-empty code, otherwise _posDis stays null.
            _store = store;
            if (_store.Length != 0)
                _posDis = new PosDisInfo(_store);
        }//end
    }//end class VipInfoIns

    /// <summary>
    /// VIP相关折扣信息
    /// add at 2005-1-5
    /// </summary>
    public class VipTypeInfo
    {
        tc_custlevelbrandData _vipDefData = null;//会员折扣定义结构
        tc_vipData _vipTypeData = null;//会员类别定义结构
        int _vipDisType = -1;//会员折扣类别
        string _brand = string.Empty;//所属品牌 大写
        /// <summary>
        /// Both rates start at 1 and keep that value when no brand rule row is found or when only
        /// the type is loaded.
        /// </summary>
        double _normalDis = 1;//普通折扣打折
        double _twiceDis = 1;//会员打完后再打折特价
        bool _hasError = false;//是否错误

        string _typeName = string.Empty;//会员类别名称
        /// <summary>
        /// Stays 0 when no type row is found.
        /// </summary>
        double _upAmount = 0;//累计成为会员金额

        protected VipTypeInfo()
        {

        }

        //只读取会员类别
        public VipTypeInfo(int disType)
        {
            // This form never queries brand rules, so DefData stays null, Brand stays empty and
            // both rates stay 1.
            _vipDisType = disType;
            LoadOnlyDisData();
        }
        //只读取会员类别
        private void LoadOnlyDisData()
        {
            tc_vipBL objvip = new tc_vipBL();
            _vipTypeData = objvip.GetDataByType(_vipDisType);
            // A null result sets IsError and skips reading; an empty table leaves the name empty
            // and UpAmount at 0.
            if (_vipTypeData == null)
                _hasError = true;
            if (!_hasError)
            {
                if (_vipTypeData.tc_vip.Rows.Count != 0)
                {
                    DataRow typerow = _vipTypeData.tc_vip.Rows[0];
                    _typeName = typerow["type_name"].ToString();
                    // Double.Parse uses the current culture and throws on an empty or non-numeric
                    // up_amount.
                    _upAmount = Double.Parse(typerow["up_amount"].ToString());
                }

            }

        }


        //读取会员类别和会员折扣
        public VipTypeInfo(int disType, string brand)
        {
            _vipDisType = disType;
            // The brand is upper-cased with the current culture before the lookup, and that form
            // is what Brand returns; a null brand throws here.
            _brand = brand.ToUpper();
            LoadData();
        }

        private void LoadData()
        {
            tc_custlevelbrandBL objcutlevel = new tc_custlevelbrandBL();
            // Both queries run before either result is checked; if either is null, IsError is set
            // and nothing is read, so TypeName and UpAmount keep their defaults even when the type
            // query itself succeeded.
            _vipDefData = objcutlevel.GetDataByTypeBrand(_vipDisType, _brand);

            tc_vipBL objvip = new tc_vipBL();
            _vipTypeData = objvip.GetDataByType(_vipDisType);

            if (_vipDefData == null || _vipTypeData == null)
                _hasError = true;
            if (!_hasError)
            {
                // Rates and type details are read independently, each from its table's first row,
                // so one set may be filled while the other keeps its defaults.
                if (_vipDefData.tc_custlevelbrand.Rows.Count != 0)
                {
                    DataRow dischngrow = _vipDefData.tc_custlevelbrand.Rows[0];
                    // discount1 feeds NormalDis and discount2 feeds TwiceDis; an unparseable value
                    // throws out of the constructor.
                    _normalDis = Double.Parse(dischngrow["discount1"].ToString());
                    _twiceDis = Double.Parse(dischngrow["discount2"].ToString());

                }
                if (_vipTypeData.tc_vip.Rows.Count != 0)
                {
                    DataRow typerow = _vipTypeData.tc_vip.Rows[0];
                    _typeName = typerow["type_name"].ToString();
                    _upAmount = Double.Parse(typerow["up_amount"].ToString());
                }

            }

        }
        #region 属性
        /// <summary>
        /// 会员折扣定义结构
        /// </summary>
        public tc_custlevelbrandData DefData
        {
            get { return _vipDefData; }
        }
        /// <summary>
        /// 会员类别定义结构
        /// </summary>
        public tc_vipData TypeData
        {
            get { return _vipTypeData; }
        }
        /// <summary>
        /// 普通会员折扣率
        /// </summary>
        public double NormalDis
        {
            get { return _normalDis; }
        }
        /// <summary>
        /// 会员打完后再打折率
        /// </summary>
        public double TwiceDis
        {
            get { return _twiceDis; }
        }
        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand
        {
            get { return _brand; }
        }
        /// <summary>
        /// 会员类别
        /// </summary>
        public int DisType
        {
            get { return _vipDisType; }
        }

        /// <summary>
        /// 会员类别名称
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
        }
        /// <summary>
        /// 成为会员消费额
        /// </summary>
        public double UpAmount
        {
            get { return _upAmount; }
        }
        /// <summary>
        /// 是否错误
        /// </summary>
        public bool IsError
        {
            get { return _hasError; }
        }

        #endregion
    }//class VipTypeInfo
}
