using System.Collections;
using System.Data;
using pos.ClientEntity.VipInfo;

namespace pos.ClientEntity.TotalPolicy
{
    /// <summary>
    /// 多条件打折—会员专用
    /// </summary>
    public class VipTotalPolicy : NormalTotalPolicy
    {
        /// <summary>
        /// 不外面使用默认构造
        /// </summary>
        protected VipTotalPolicy()
        {
        }

        /// <summary>
        /// 初始化--促销条件全部载入
        /// </summary>
        /// <param name="store">卖场标识[店号]</param>
        /// <param name="skudtdata">要特价的结构</param>
        /// <param name="cardno">会员卡号</param>
        /// <param name="IsMultiPolicy">是否多条件</param>
        /// <param name="IsSkuOut">是否逐个打</param>
        /// <param name="intSkuExt">逐个打的品种数</param>
        /// <param name="arrSkuExt">逐个打的品种列表</param>
        public VipTotalPolicy(string store, DataSet skudtdata,string cardno,bool IsMultiPolicy, bool IsSkuOut, int intSkuExt, SortedList arrSkuExt)
            :base(store,skudtdata)
        {
            // _cardNo, _IsSkuOut and the other fields are inherited from NormalTotalPolicy;
            // IsMultiPolicy is accepted but not stored here.
            _cardNo = cardno;
            _IsSkuOut = IsSkuOut;
            _intSkuExt = intSkuExt;
            _arrSkuExt = arrSkuExt;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="store">卖场标识[店号]</param>
        /// <param name="skudtdata">要特价的结构</param>
        /// <param name="cardno">会员卡号</param>
        public VipTotalPolicy(string store, DataSet skudtdata,string cardno)
            :base(store,skudtdata)
        {
            // This form leaves the inherited per-item fields at the values the base gives them.
            _cardNo = cardno;
        }

        /// <summary>
        /// 计算新的SKU价格-总条件-覆盖
        /// </summary>
        public override void CalcNewPrice()
        {
            // The only change from the base class: the helper runs in member mode.
            CalcNewPrice_Helper(true);//如果是会员—置bool=TRUE
        }

    }//end
}
