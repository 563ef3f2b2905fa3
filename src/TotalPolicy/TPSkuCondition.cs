using pos.ClientEntity.MultiPolicy;

namespace pos.ClientEntity.TotalPolicy
{
    /// <summary>
    /// 总条件sku条件行
    /// </summary>
    public class TPSkuCondition
    {
        string _sctext = string.Empty;//总条件sku条件原始串
        bool _error = false;//是否错误
        TPItem _tpitem = null;//当前sku行

        /// <summary>
        /// 防止直接调用默认构造函数
        /// </summary>
        protected TPSkuCondition()
        {

        }

        /// <summary>
        /// 初始化一行总条件sku条件--条件ExecType=0时使用 tpitem=null
        /// </summary>
        /// <param name="sctext">[商品条件](列与列之间用“/”分割)</param>
        public TPSkuCondition(string sctext)
        {
            _sctext = sctext;

            // An empty string is flagged as an error without building a TPItem, so ItemObj stays
            // null in that case.
            if (_sctext.Length == 0)
                _error = true;

            if (!_error)
            {
                // The row is valid only as far as TPItem's own parse; its error flag is copied
                // here.
                _tpitem = new TPItem(_sctext);
                _error = _tpitem.IsError;
            }
        }
        #region 属性
        /// <summary>
        /// tpitem 当前sku行
        /// </summary>
        public TPItem ItemObj
        {
            get { return _tpitem; }
        }
        /// <summary>
        /// 总条件sku条件原始串
        /// </summary>
        public string SCText
        {
            get { return _sctext; }
        }
        /// <summary>
        /// 是否错误
        /// </summary>
        public bool IsError
        {
            get { return _error; }
        }
        #endregion


    }//end class

}//end namespace
