/*
 * Holds one candidate policy's id, the line keys of the sale rows it covers and whether it passed
 * its tests. GetPolicyList fills it, and CalcNewPrice_Helper and the amount split read SkuAL to
 * find covered lines.
 */
using System.Collections;

namespace pos.ClientEntity.TotalPolicy
{
	/// <summary>
	/// 零售单中，有效的整单策略 保存该策略的 ID，及命中的SKU
	/// </summary>
	public class TPolicyRecInfo
	{
        // 策略ID
        private string _tpid = "0";
        // 命中的SKU LIST
        private ArrayList _skual = new ArrayList();
        // 是否命中有效的策略
        private bool _isvalid = false;
        public TPolicyRecInfo()
        { }
        public TPolicyRecInfo(string tpid)
        {
            this._tpid = tpid;
        }

        /// <summary>
        /// 添加商品行
        /// </summary>
        /// <param name="sline">商品行 lines 数据集中的字段line</param>
        public void AddSku(string sline)
        {
            // Duplicate keys are kept as added.
            _skual.Add(sline);
        }

        /// <summary>
        /// 清空保存的零售单中的商品行
        /// </summary>
        public void ClearSku()
        {
            // Clears the covered lines but leaves IsTPValid as it was.
            this._skual.Clear();
        }

        /// <summary>
        /// 将命中的商品行批量加入
        /// </summary>
        /// <param name="alsku">命中商品行集合</param>
        public void AddSkuAL(ArrayList alsku)
        {
            for (int i = 0; i < alsku.Count; i++)
                _skual.Add(alsku[i]);
        }

        public string TPId
        { get { return _tpid; } }
        /// <summary>
        /// Returns the live list, not a copy, so anything added through it changes this record.
        /// </summary>
        public ArrayList SkuAL
        { get { return _skual; } }
        public bool IsTPValid
        { get{return _isvalid;} set{_isvalid = value;} }

	}
}
