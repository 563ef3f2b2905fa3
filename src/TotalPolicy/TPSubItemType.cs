/*
 * Holds four independent yes/no flags for which condition column kinds apply; all start false, and
 * nothing here stops more than one from being set at once, unlike TPSubItem, which picks a single
 * type.
 */
namespace pos.ClientEntity.TotalPolicy
{
    /// <summary>
    /// 总条件子项类型结构
    /// </summary>
    public class TPSubItemType
    {
        bool _qty = false;//是否数量
        bool _amount = false;//是否金额
        bool _nodiscount = false;//是否不打折条件
        bool _nospecial = false;//是否不打折的特价商品
        /// <summary>
        /// 初始化
        /// </summary>
        public TPSubItemType()
        {
        }

        public bool Qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

        public bool Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public bool NoDiscount
        {
            get { return _nodiscount; }
            set { _nodiscount = value; }
        }

        public bool NoSpecial
        {
            get { return _nospecial; }
            set { _nospecial = value; }
        }
    }
}
