/*
 * Classifies one condition column text as quantity, amount, no-discount or no-special by searching
 * it for fixed column keys, and exposes those keys so TPQtyAmountSplitItem can skip past them by
 * length.
 */
using System;
using pos.ClientEntity.MultiPolicy;

namespace pos.ClientEntity.TotalPolicy
{
    /// <summary>
    /// 总条件sku条件列结构
    /// </summary>
    public class TPSubItem
    {
        public const string QTYTEXT = "td_saled.t_qty";//数量
        public const string AMOUNTTEXT = "td_saled.t_amount";//金额
        public const string NODISCOUNTTEXT = "td_saled_dt.ifdiscount";//不打折条件
        public const string NOSPECIALTEXT = "td_saled_dt.ifspecial";//不打折的特价商品;

        string _sitext = string.Empty;//子项文本
        TPSIType _sitype = TPSIType.None;//子项类型

        /// <summary>
        /// 防止直接调用默认构造函数
        /// </summary>
        protected TPSubItem()
        {

        }//default

        /// <summary>
        /// 总条件--一条商品条件分析
        /// </summary>
        /// <param name="sitext">一条商品条件</param>
        public TPSubItem(string sitext)
        {
            _sitext = sitext;
            // Empty text keeps the type None without searching.
            if (_sitext.Length == 0)
                return;
            GetSiTypeBySiText();
        }
        /// <summary>
        /// 按子项文本取得子项类型
        /// </summary>
        /// <returns>子项类型</returns>
        private TPSIType GetSiTypeBySiText()
        {
            _sitype = TPSIType.None;

            // Keys are searched for anywhere in the text, and the first match in this order wins,
            // so a text holding both the quantity and amount keys counts as Qty; text with none of
            // them stays None.
            if (_sitext.IndexOf(TPSubItem.QTYTEXT) > -1)//数量
                _sitype = TPSIType.Qty;
            else if (_sitext.IndexOf(TPSubItem.AMOUNTTEXT) > -1)//金额
                _sitype = TPSIType.Amount;
            else if (_sitext.IndexOf(TPSubItem.NODISCOUNTTEXT) > -1)//不打折
                _sitype = TPSIType.NoDiscount;
            else if (_sitext.IndexOf(TPSubItem.NOSPECIALTEXT) > -1)//不打折的特价商品
                _sitype = TPSIType.NoSpecial;
            // The return value repeats the field; the constructor uses only the field.
            return _sitype;
        }//End
        /// <summary>
        /// 子项类型
        /// </summary>
        public TPSIType SubSiType
        {
            get { return _sitype; }
        }
        /// <summary>
        /// 子项文本
        /// </summary>
        public string SubIText
        {
            get { return _sitext; }
        }

    }

}
