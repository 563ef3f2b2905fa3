/*
 * Splits one product-condition text on "and" into clauses, wraps each one as a TPSubItem and
 * records which clause kinds appear. NormalTotalPolicy reads SITypeObj to choose between its
 * quantity-and-amount, quantity-only and amount-only tests, then walks SubItemsObj to check each
 * clause in order.
 */
namespace pos.ClientEntity.TotalPolicy
{
	/// <summary>
	/// 商品条件分拆后对象
	/// </summary>
	public class TPItem
	{
		// 分割字符串
		public const string SPLITSTRING = "and";

		// 商品条件对象字符串
        private string _itemtext = string.Empty;
        // 是否错误
        private bool _error = false;
        // 从字符串中分拆出来后的数组
        private string[] _subitems = null;
        // 从字符串中分拆出来后的数组对象Array
        private TPSubItem[] _tpsubitemsobj = null;
        // 条件类型： 数量、金额、不含已折、不含已特
        private TPSubItemType _sitypeobj = new TPSubItemType();

        protected TPItem()
        { }
        /// <summary>
        /// 商品条件 初始化
        /// 全条件 ： 数量 and 金额 and 不含已折 and 不含已特 
        /// </summary>
        /// <param name="itemtext">商品条件 全条件</param>
        public TPItem(string itemtext)
        {
            this._itemtext = itemtext;
            // The number of pieces returned by TPSplit fixes how many sub-items are built, one per
            // piece in the same order.
            _subitems =  TPString.TPSplit(_itemtext, SPLITSTRING);
            _tpsubitemsobj = new TPSubItem[_subitems.Length];
            for (int i = 0; i < _tpsubitemsobj.Length; i++)
            {
                this._tpsubitemsobj[i] = new TPSubItem(_subitems[i]);
                // 设置类型标记
                SetThisSiTypeObj(_tpsubitemsobj[i].SubSiType);
            }
        }

        /// <summary>
        /// 设置商品条件的类型标记
        /// </summary>
        /// <param name="insitype"></param>
        private void SetThisSiTypeObj(TPSIType insitype)
        {
            // Flags only accumulate: a repeated clause kind sets the same flag again, and None or
            // any other kind sets nothing.
            switch (insitype)
            {
                case TPSIType.Qty :
                    this._sitypeobj.Qty = true;
                    break;
                case TPSIType.Amount :
                    this._sitypeobj.Amount = true;
                    break;
                case TPSIType.NoDiscount :
                    this._sitypeobj.NoDiscount = true;
                    break;
                case TPSIType.NoSpecial :
                    this._sitypeobj.NoSpecial = true;
                    break;
            }
        }

        public string ItemText
        { get { return _itemtext; } }
        public bool IsError
        { get { return _error; } }
        public string[] SubItemsText
        { get { return _subitems; } }
        public TPSubItem[] SubItemsObj
        { get { return _tpsubitemsobj; } }
        public TPSubItemType SITypeObj
        { get { return _sitypeobj; } }
	}
}
