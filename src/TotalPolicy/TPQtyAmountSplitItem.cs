/*
 * Parses one quantity or amount sub-condition, a column key followed by a comparison operator and
 * a number, into an operator and a value. The constructor does all the work: the two flags choose
 * ExecQty or ExecAmount, which skip the key by the length of the matching TPSubItem constant, read
 * the operator, and parse the rest. Callers then read CurOperator together with QtyValue or
 * AmountValue, after checking IsError, which stays true unless a number was parsed.
 */
using System;
using System.Globalization;

namespace pos.ClientEntity.TotalPolicy
{
    /// <summary>
    /// 总条件拆分的sku-子项
    /// </summary>
    public class TPQtyAmountSplitItem
    {
        string _qatext = string.Empty;//子条件语句
        bool _hasqty = false;//是否数量
        bool _hasamount = false;//是否金额
        /// <summary>
        /// Starts true and is cleared only after a value parses, so text that is empty, no longer
        /// than the key, or matched by neither flag leaves the item in error with operator None.
        /// </summary>
        bool _iserror = true;//是否错误
        //子条件功能属性
        //数量
        int _qtyvalue = 0;//子条件数量(大数)
        //金额
        double _amountvalue = 0;//子条件金额(大数)

        /// <summary>
        /// Left as None when parsing is skipped, and also set to None when the text after the key
        /// starts with none of the operators.
        /// </summary>
        QAOperater _curop = QAOperater.None;//当前子条件的运算符

        /// <summary>
        /// 私有默认构造
        /// </summary>
        TPQtyAmountSplitItem()
        {
        }

        /// <summary>
        /// 传入分析数量金额子条件内容
        /// </summary>
        /// <param name="qatext">要分析的子条件片段如:tosaled.t_qty=2</param>
        /// <param name="isqty">是否数量 数量时为true</param>
        /// <param name="isamount">是否金额 金额时为true</param>
        public TPQtyAmountSplitItem(string qatext, bool isqty, bool isamount)
        {
            _qatext = qatext;
            _hasqty = isqty;
            _hasamount = isamount;
            // When both flags are true only the quantity is parsed; when neither is true nothing
            // is parsed and IsError stays true.
            if (isqty)
                ExecQty();//数量处理
            else if (isamount)
                ExecAmount();//金额处理

        }

        #region 数量功能
        //数量处理
        private void ExecQty()
        {
            // Only the key's length is used: whatever follows that many characters is taken as the
            // operator and number. For example, "td_saled.t_qty>=3" is 14 characters of key plus
            // ">=3", which gives BigAndEqual and 3.
            if (_qatext.Length != 0 && _qatext.Length > TPSubItem.QTYTEXT.Length)
            {
                string chrq = _qatext.Substring(TPSubItem.QTYTEXT.Length, _qatext.Length - TPSubItem.QTYTEXT.Length);
                // Two-character operators are tested before the single ones because ">=" and "<="
                // also start with ">" or "<", and "<>" starts with "<".
                if (chrq.StartsWith("<>"))//不等于
                {
                    _curop = QAOperater.NotEqual;
                    string strvalue = chrq.Substring(2, chrq.Length - 2);
                    // Int32.Parse throws on a non-numeric remainder, so bad text ends the
                    // constructor with an exception rather than setting IsError; leading or
                    // trailing spaces are accepted.
                    this._qtyvalue = Int32.Parse(strvalue);//数量
                    _iserror = false;
                }
                else if (chrq.StartsWith(">="))//大于等于
                {
                    _curop = QAOperater.BigAndEqual;
                    string strvalue = chrq.Substring(2, chrq.Length - 2);
                    this._qtyvalue = Int32.Parse(strvalue);//数量
                    _iserror = false;
                }
                else if (chrq.StartsWith("<="))//小于等于
                {
                    _curop = QAOperater.SmallAndEqual;
                    string strvalue = chrq.Substring(2, chrq.Length - 2);
                    this._qtyvalue = Int32.Parse(strvalue);//数量
                    _iserror = false;
                }
                else
                {
                    if (chrq.StartsWith("="))//等于
                        _curop = QAOperater.Equal;
                    else if (chrq.StartsWith(">"))//大于
                        _curop = QAOperater.Bigger;
                    else if (chrq.StartsWith("<"))//小于
                        _curop = QAOperater.Smaller;
                    else//默认无运算符
                        _curop = QAOperater.None;

                    // One character is skipped here whether or not it was an operator; with
                    // "td_saled.t_qty=2" the remainder "=2" gives Equal and 2.
                    string strvalue = chrq.Substring(1, chrq.Length - 1);
                    this._qtyvalue = Int32.Parse(strvalue);//数量
                    _iserror = false;
                }
            }

        }

        #endregion

        #region 金额功能
        //金额处理
        private void ExecAmount()
        {
            if (_qatext.Length != 0 && _qatext.Length > TPSubItem.AMOUNTTEXT.Length)
            {
                // For example, "td_saled.t_amount<>100.5" loses its 17-character key and leaves
                // "<>100.5", which gives NotEqual and 100.5.
                string chramount = _qatext.Substring(TPSubItem.AMOUNTTEXT.Length, _qatext.Length - TPSubItem.AMOUNTTEXT.Length);
                if (chramount.StartsWith("<>"))//不等于
                {
                    _curop = QAOperater.NotEqual;
                    string strvalue = chramount.Substring(2, chramount.Length - 2);
                    // The value is read with the invariant culture, so a decimal point parses on a
                    // machine set to a comma separator too.
                    this._amountvalue = Double.Parse(strvalue, CultureInfo.InvariantCulture);//金额
                    _iserror = false;
                }
                else if (chramount.StartsWith(">="))//大于等于
                {
                    _curop = QAOperater.BigAndEqual;
                    string strvalue = chramount.Substring(2, chramount.Length - 2);
                    this._amountvalue = Double.Parse(strvalue, CultureInfo.InvariantCulture);//金额
                    _iserror = false;
                }
                else if (chramount.StartsWith("<="))//小于等于
                {
                    _curop = QAOperater.SmallAndEqual;
                    string strvalue = chramount.Substring(2, chramount.Length - 2);
                    this._amountvalue = Double.Parse(strvalue, CultureInfo.InvariantCulture);//金额
                    _iserror = false;
                }
                else
                {
                    if (chramount.StartsWith("="))//等于
                        _curop = QAOperater.Equal;
                    else if (chramount.StartsWith(">"))//大于
                        _curop = QAOperater.Bigger;
                    else if (chramount.StartsWith("<"))//小于
                        _curop = QAOperater.Smaller;
                    else//默认无运算符
                        _curop = QAOperater.None;

                    string strvalue = chramount.Substring(1, chramount.Length - 1);
                    // Double.Parse with its default styles also accepts a thousands separator, so
                    // "1,000" reads as 1000 under the invariant culture.
                    this._amountvalue = Double.Parse(strvalue, CultureInfo.InvariantCulture);//金额
                    _iserror = false;
                }
            }

        }//end ExecAmount
        #endregion

        #region 属性
        /// <summary>
        /// 子条件语句
        /// </summary>
        public string QtyAmountText
        {
            get { return _qatext; }
        }
        /// <summary>
        /// 子条件数量
        /// </summary>
        public int QtyValue
        {
            get { return _qtyvalue; }
        }
        /// <summary>
        /// 子条件金额
        /// </summary>
        public double AmountValue
        {
            get { return _amountvalue; }
        }
        /// <summary>
        /// 当前子条件的运算符
        /// </summary>
        public QAOperater CurOperator
        {
            get { return _curop; }
        }
        /// <summary>
        /// 是否错误
        /// </summary>
        public bool IsError
        {
            // True for text that was never parsed; a number that fails to parse throws instead of
            // reaching this flag.
            get { return _iserror; }
        }
        #endregion
    }
}
