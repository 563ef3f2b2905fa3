/*
 * Applies whole-order pricing policies to a private copy of a sale's line table. A caller builds
 * it with a store code and the sale dataset, calls CalcNewPrice, then reads the repriced lines
 * back through SkuData; IsQueryError tells a failed policy lookup apart from "nothing applied".
 * GetPolicyList loads the store's policy rows and keeps those inside their date window, and, when
 * a member card is in play, those matching their member condition. It totals the live sale lines
 * each kept policy covers and tests them against its quantity and amount clauses.
 * CalcNewPrice_Helper takes the single passing policy, or asks the cashier through TPChooseForm
 * when several pass, then rewrites the covered lines by discount, special price, reduction or
 * exchange.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;

using pos.ClientDataModel;
using pos.ClientLogic;
using pos.ClientConfig;

namespace pos.ClientEntity.TotalPolicy
{
	/// <summary>
	/// 整单策略
	/// </summary>
	public class NormalTotalPolicy : TotalPolicyBase
	{
		/// <summary>
		/// Only read here, as an argument to the exchange form in the Exchange branch; this class
		/// never assigns it.
		/// </summary>
		protected SortedList _arrSkuExt = null ;	// 商品扩展属性
        /// <summary>
        /// Card number used in the member-condition check; when a policy has a member condition and
        /// this is blank, that policy is skipped, and this class never assigns it.
        /// </summary>
        protected string _cardNo = string.Empty; // 储存卡号
        /// <summary>
        /// Runs the member-condition SQL built in GetPolicyList for one card number.
        /// </summary>
        protected tc_customerBL myVipObj = new tc_customerBL();// 会员处理类型
        // 判断是否查询错误
        private bool _queryError = false;
		/// <summary>
		/// Working copy of the sale; the MinusPrice and Exchange branches replace this reference,
		/// so SkuData must be read after CalcNewPrice rather than kept from before.
		/// </summary>
		private DataSet _skuData = null;
		private int _skuQty = 0;
		private double _skuAmount = 0.00;

		// 是否是出货单出的整单策略
		protected bool _IsSkuOut = false;
		/// <summary>
		/// Forwarded with _IsSkuOut and _arrSkuExt to the exchange form; nothing else here reads
		/// it.
		/// </summary>
		protected int _intSkuExt = 0;
        // 整单策略数据表
        private DataTable tptable = null;


        /// <summary>
        /// For derived types only; it leaves _skuData null and the totals at zero, so GetPolicyList
        /// has no lines until data is supplied.
        /// </summary>
        protected NormalTotalPolicy()
        { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="store">店号</param>
        /// <param name="skudtdata">商品数据集</param>
        public NormalTotalPolicy(string store, DataSet skudtdata)
        {
            _store = store;
			// Copy takes schema and rows, so every policy edit lands on this copy and the caller's
			// dataset is left as passed; results come back only through SkuData.
			_skuData = skudtdata.Copy();
            _skuQty = 0;
            _skuAmount = 0.00;
			// The totals cover all live lines before any policy runs.
			if (_skuData != null && _skuData.Tables["td_saled_dt"] != null)
			{
				// 输入的有效行的数量、金额
				foreach (DataRow dr in _skuData.Tables["td_saled_dt"].Rows)
				{
					// Deleted rows are skipped because reading a field of a deleted DataRow
					// throws.
					if (dr.RowState != DataRowState.Deleted)
					{
                        // qty is parsed as an integer and amount as a double; text that does not
                        // parse throws FormatException out of the constructor.
                        _skuQty += Int32.Parse(dr["qty"].ToString());
                        _skuAmount += Double.Parse(dr["amount"].ToString());
                    }
				}
			}
        }

		/// <summary>
        /// 获取符合策略的明细行
		/// <param name="ishasvip">是否有会员卡</param>
        /// </summary>
        private TPolicyRecInfo[] GetPolicyList(bool ishasvip)
        {
            // 是否包括换货商品(true:包括，false:不包括)
            bool isContainExchGoods = true;

            // 组装成TPCondition 加and 商品数> 金额> 不含已折 不含已特, 分别计算多个条件下的总计
            tc_posdiscountBL tmm = new tc_posdiscountBL();
            tc_posdiscountData tmdata = tmm.GetDataTotalPolicy(_store);

            // Cleared on each call so IsQueryError reflects only the latest lookup; a null return
            // is treated by CalcNewPrice_Helper the same as no policy.
            _queryError = false;
            if (tmdata == null || tmdata.Tables["tc_posdiscount"] == null)
            {
                _queryError = true;
                return null;
            }

            // Kept for CalcNewPrice_Helper, which finds the chosen policy's Exestyle and
            // Execontent in this table and hands a copy to the chooser form.
            this.tptable = tmdata.Tables["tc_posdiscount"];
            // One slot per policy row, by row index; slots for deleted, out-of-date or
            // member-rejected rows stay null and are dropped by the compaction at the end.
            TPolicyRecInfo[] tptmparray = new TPolicyRecInfo[tptable.Rows.Count];
            for (int i = 0; i < tptable.Rows.Count; i++)
            {
                DataRow dr = tptable.Rows[i];
                tptmparray[i] = null;
                if (dr.RowState != DataRowState.Deleted)
                {
                    // Parsing the stored dates throws on unreadable text, which ends the whole
                    // lookup rather than just this policy.
                    if (!TotalPolicyHelper.CheckPolicyValid(dr["Datebegin"].ToString(), dr["Dateend"].ToString()))
                    {
                        continue;
                    }
                    // 判断有无会员卡,有则判断该策略是否只是特定会员使用，没有则不判断
                    if (ishasvip)
                    {
                        // Vipcondition is an SQL fragment; an empty one lets any customer through,
                        // and the check runs only when ishasvip is true.
                        string vipsql = dr["Vipcondition"].ToString().Trim();
                        if (vipsql.Length != 0)
                        {
                            if (this._cardNo.Trim().Length == 0)
                            {
                                continue;
                            }

                            // Single quotes in the card number are doubled as SQL literal quoting
                            // requires, and the fragment is narrowed with a card_no match so
                            // CheckVipCondition tests only this customer.
                            vipsql += " and tc_customer.card_no='" + _cardNo.Replace("'", "''") + "' ";
                            if (!this.myVipObj.CheckVipCondition(vipsql))
                            {
                                continue;
                            }
                        }
                    }

                    // TPSkuCondition turns the Skucondition text into a TPItem whose flags pick
                    // one of the three branches below; with neither a quantity nor an amount
                    // clause no branch runs, IsTPValid keeps its false default and the policy is
                    // dropped.
                    string sptr = dr["Skucondition"].ToString();
                    string spid = dr["id"].ToString();
                    // 实例化 要返回的有效整单策略对象
                    tptmparray[i] = new TPolicyRecInfo(spid);
                    TPolicyRecInfo tptemp = tptmparray[i];
                    TPSkuCondition skucon = new TPSkuCondition(sptr);
                    TPItem itemobj = skucon.ItemObj;

                    // 先清空该策略命中的数量金额
                    tptemp.ClearSku();

                    // 数量 、 金额
                    if (itemobj.SITypeObj.Qty && itemobj.SITypeObj.Amount)
                    {
                        // 计算数量、金额是否符合， 数量金额 行列表
                        int tempqty = 0;
                        double tempamount = 0.00;
                        // Every live line counts unless a NoDiscount or NoSpecial clause is
                        // present, in which case lines whose discount is below 1 are left out;
                        // both clauses use this same test. Example: discounts 1, 0.8 and 1 with a
                        // NoDiscount clause total only the first and third lines.
                        foreach (DataRow skudr in this._skuData.Tables["td_saled_dt"].Rows)
                        {
                            if (skudr.RowState != DataRowState.Deleted)
                            {
                                // 如果指定不含已折且已折，则跳过, 特
                                if ((itemobj.SITypeObj.NoDiscount || itemobj.SITypeObj.NoSpecial) && Double.Parse(skudr["discount"].ToString()) < 1)
                                {
                                    continue;
                                }

                                tempqty += Int32.Parse(skudr["qty"].ToString());
                                tempamount += Double.Parse(skudr["amount"].ToString());
                                tptemp.AddSku(skudr["line"].ToString());
                            }
                        }
                        tptemp.IsTPValid = true;
                        // A policy that covers no line is invalid before any clause is tested, so
                        // the loop below breaks at once.
                        if(tptemp.SkuAL.Count == 0)tptemp.IsTPValid = false;
                        // Clauses are ANDed: flag clauses are skipped since they already filtered
                        // the lines, and the loop stops at the first failure. Example: a quantity
                        // clause ">= 3" and an amount clause "> 500" with 4 units totalling 450
                        // pass the first, fail the second, and the policy is dropped.
                        for (int subi = 0; subi < itemobj.SubItemsObj.Length; subi++)
                        {
                            if (itemobj.SubItemsObj[subi].SubSiType == TPSIType.NoDiscount ||
                                itemobj.SubItemsObj[subi].SubSiType == TPSIType.NoSpecial ||
                                itemobj.SubItemsObj[subi].SubSiType == TPSIType.None)
                            {
                                continue;
                            }
							if(!tptemp.IsTPValid)break;
                            if (itemobj.SubItemsObj[subi].SubSiType == TPSIType.Qty)
                            {
                                // The flags ask TPQtyAmountSplitItem for a quantity value; a
                                // clause it reports as IsError is passed over and does not fail
                                // the policy.
                                TPQtyAmountSplitItem tpqa = new TPQtyAmountSplitItem(itemobj.SubItemsObj[subi].SubIText, true, false);
                                if (!tpqa.IsError)
                                {
                                    switch (tpqa.CurOperator)
                                    {
                                        case QAOperater.Bigger:
                                            // The continue in each else targets the enclosing for
                                            // loop, since a switch is not a loop, so control moves
                                            // to the next clause, where the IsTPValid check breaks
                                            // out.
                                            if ((tempqty > tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.Smaller:
                                            if ((tempqty < tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.Equal:
                                            if ((tempqty == tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.NotEqual:
                                            if ((tempqty != tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.BigAndEqual:
                                            if ((tempqty >= tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.SmallAndEqual:
                                            if ((tempqty <= tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        // An operator outside the six comparisons invalidates the
                                        // policy.
                                        default:
                                            tptemp.IsTPValid = false;
                                            break;
                                    }
                                }
                            }
                            else if (itemobj.SubItemsObj[subi].SubSiType == TPSIType.Amount)
                            {
                                // Same test as the quantity clause but against the summed amount
                                // and AmountValue, using direct double comparisons.
                                TPQtyAmountSplitItem tpqa = new TPQtyAmountSplitItem(itemobj.SubItemsObj[subi].SubIText, false, true);
                                if (!tpqa.IsError)
                                {
                                    switch (tpqa.CurOperator)
                                    {
                                        case QAOperater.Bigger:
                                            if ((tempamount > tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.Smaller:
                                            if ((tempamount < tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.Equal:
                                            if ((tempamount == tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.NotEqual:
                                            if ((tempamount != tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.BigAndEqual:
                                            if ((tempamount >= tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        case QAOperater.SmallAndEqual:
                                            if ((tempamount <= tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                            break;
                                        default:
                                            tptemp.IsTPValid = false;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else if (itemobj.SITypeObj.Qty)
                    {
			            //   数量
                        // 计算数量、金额是否符合， 数量金额 行列表
                        int tempqty = 0;
                        // Quantity-only policy: same line filter as above, but only quantity is
                        // summed and every non-flag clause is read as a quantity clause.
                        foreach (DataRow skudr in this._skuData.Tables["td_saled_dt"].Rows)
                        {
                            if (skudr.RowState != DataRowState.Deleted)
                            {
                                // 如果指定不含已折且已折，则跳过, 特
                                if ((itemobj.SITypeObj.NoDiscount || itemobj.SITypeObj.NoSpecial) && Double.Parse(skudr["discount"].ToString()) < 1)
                                {
                                    continue;
                                }

                                tempqty += Int32.Parse(skudr["qty"].ToString());
                                tptemp.AddSku(skudr["line"].ToString());
                            }
                        }
                        tptemp.IsTPValid = true;
                        if(tptemp.SkuAL.Count == 0)tptemp.IsTPValid = false;
                        for (int subi = 0; subi < itemobj.SubItemsObj.Length; subi++)
                        {
                            if (itemobj.SubItemsObj[subi].SubSiType == TPSIType.NoDiscount ||
                                itemobj.SubItemsObj[subi].SubSiType == TPSIType.NoSpecial ||
                                itemobj.SubItemsObj[subi].SubSiType == TPSIType.None)
                            {
                                continue;
                            }
							if(!tptemp.IsTPValid)break;
                            TPQtyAmountSplitItem tpqa = new TPQtyAmountSplitItem(itemobj.SubItemsObj[subi].SubIText, true, false);
                            if (!tpqa.IsError)
                            {
                                switch (tpqa.CurOperator)
                                {
                                    case QAOperater.Bigger:
                                        if ((tempqty > tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.Smaller:
                                        if ((tempqty < tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.Equal:
                                        if ((tempqty == tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.NotEqual:
                                        if ((tempqty != tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.BigAndEqual:
                                        if ((tempqty >= tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.SmallAndEqual:
                                        if ((tempqty <= tpqa.QtyValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    default:
                                        tptemp.IsTPValid = false;
                                        break;
                                }
                            }
                        }
                    }
                    else if (itemobj.SITypeObj.Amount)
                    {
			            //   金额
                        // 计算数量、金额是否符合， 数量金额 行列表
                        double tempamount = 0.00;
                        // Amount-only policy: same line filter, only amount is summed and every
                        // non-flag clause is read as an amount clause.
                        foreach (DataRow skudr in this._skuData.Tables["td_saled_dt"].Rows)
                        {
                            if (skudr.RowState != DataRowState.Deleted)
                            {
                                // 如果指定不含已折且已折，则跳过, 特
                                if ((itemobj.SITypeObj.NoDiscount || itemobj.SITypeObj.NoSpecial) && Double.Parse(skudr["discount"].ToString()) < 1)
                                {
                                    continue;
                                }

                                tempamount += Double.Parse(skudr["amount"].ToString());
                                tptemp.AddSku(skudr["line"].ToString());
                            }
                        }
                        tptemp.IsTPValid = true;
                        if(tptemp.SkuAL.Count == 0)tptemp.IsTPValid = false;
                        for (int subi = 0; subi < itemobj.SubItemsObj.Length; subi++)
                        {
                            if (itemobj.SubItemsObj[subi].SubSiType == TPSIType.NoDiscount ||
                                itemobj.SubItemsObj[subi].SubSiType == TPSIType.NoSpecial ||
                                itemobj.SubItemsObj[subi].SubSiType == TPSIType.None)
                            {
                                continue;
                            }
							if(!tptemp.IsTPValid)break;
                            TPQtyAmountSplitItem tpqa = new TPQtyAmountSplitItem(itemobj.SubItemsObj[subi].SubIText, false, true);
                            if (!tpqa.IsError)
                            {
                                switch (tpqa.CurOperator)
                                {
                                    case QAOperater.Bigger:
                                        if ((tempamount > tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.Smaller:
                                        if ((tempamount < tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.Equal:
                                        if ((tempamount == tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.NotEqual:
                                        if ((tempamount != tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.BigAndEqual:
                                        if ((tempamount >= tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    case QAOperater.SmallAndEqual:
                                        if ((tempamount <= tpqa.AmountValue)) tptemp.IsTPValid &= isContainExchGoods; else { tptemp.IsTPValid = false; continue; }
                                        break;
                                    default:
                                        tptemp.IsTPValid = false;
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // 加载有效整单策略
            TPolicyRecInfo[] tpvalidarray = null;
            int tvalidnum = 0;

            // 计算总共符合策略数
            for (int ci = 0; ci < tptmparray.Length; ci++)
            {
                if (tptmparray[ci] != null && tptmparray[ci].IsTPValid)
                    tvalidnum ++;
            }
            tpvalidarray = new TPolicyRecInfo[tvalidnum];
            // 获取符合策略数组
            int j = 0;
            for (int tintvalidindex = 0; tintvalidindex < tvalidnum; tintvalidindex++)
            {
                int sj;
                for (sj = j; sj < tptmparray.Length; sj++ )
                {
                    if (tptmparray[sj] == null)
                    {
                        continue;
                    }

                    if (tptmparray[sj].IsTPValid)
                    {
                        tpvalidarray[tintvalidindex] = tptmparray[sj];
                        // j resumes the scan just past the last taken slot, so each valid record
                        // is taken once and order follows the policy table. Example: slots [null,
                        // A valid, B invalid, C valid] give [A, C].
                        j = sj + 1;
                        break;
                    }
                }
            }
            // An empty array means the lookup worked but nothing passed; null is returned only on
            // query failure.
            return tpvalidarray;
        }

        /// <summary>
        /// 判断数组中策略是否有同时存在的策略
        /// </summary>
        /// <param name="tpsvalid">整单策略对象数组</param>
        /// <returns></returns>
        private bool IsTPConCurrent(TPolicyRecInfo[] tpsvalid)
        {
            // More than one passing policy means the cashier must choose; exactly one is applied
            // directly.
            if (tpsvalid.Length > 1)
                return true;

            return false;
        }

        /// <summary>
        /// 计算整单策略后的最新价格
        /// </summary>
        public virtual void CalcNewPrice()
        {
            // Base pricing runs without the member-condition check; derived types can call the
            // helper with true.
            CalcNewPrice_Helper(false);
        }

		/// <summary>
		/// 计算整单策略后的最新价格，共用部分
		/// </summary>
        /// <param name="ishasvip">是否有会员卡</param>
        protected void CalcNewPrice_Helper(bool ishasvip)
        {
			TPolicyRecInfo[] tpall = GetPolicyList(ishasvip);
			// Both a failed lookup and an empty result leave the sale unchanged; callers tell them
			// apart through IsQueryError.
			if(tpall == null || tpall.Length == 0)return;	// 无整单策略
			TPolicyRecInfo recInfo = null;
			if (IsTPConCurrent(tpall))
			{
				// 有多个策略同时存在
				TPChooseForm chooseForm = new TPChooseForm(tpall);
                // The form builds its grid from this copy by policy id during Load, so it has to
                // be assigned before ShowDialog.
                chooseForm.PosTable = this.tptable.Copy();
				// Cancel, or OK with no candidate matching the selected row, leaves recInfo null
				// and the method returns below without repricing.
				if (chooseForm.ShowDialog() == DialogResult.OK)
					recInfo = chooseForm.RetValidTps;
				chooseForm.Dispose();
			}
			else
            {
				// 只有一个策略
				recInfo = tpall[0];
			}

            if (this.tptable == null)
            {
                return;
            }
			if (null == recInfo)return;
			string tempIdValue = recInfo.TPId;
			DataRow tpRow = null;
			foreach (DataRow temptpdr in this.tptable.Rows)
            {
				// Ids are compared case-insensitively by upper-casing both sides; the first live
				// match wins.
				if (temptpdr.RowState != DataRowState.Deleted && temptpdr["id"].ToString().ToUpper() == tempIdValue.ToUpper())
                {
					tpRow = temptpdr;
					break;
				}
			}
			if (null == tpRow)return;



            // 获取明细行数据，计算，不含特，不含折 参数确定
			int exestyle = int.Parse(tpRow["Exestyle"].ToString());
			// For every style but Exchange this text is parsed as a number below (rate, target
			// total or reduction); for Exchange it is passed unparsed to the exchange form.
			string exeContent = tpRow["Execontent"].ToString();
			// 打折、特价
			double contentvalue = 0.00;
			// The special-price and reduction branches split their amount against the pre-policy
			// total of the lines the policy covers.
			double policyAmount = 0.00;
			foreach (DataRow skudrp in this._skuData.Tables["td_saled_dt"].Rows)
				if (skudrp.RowState != DataRowState.Deleted && recInfo.SkuAL.Contains(skudrp["line"].ToString()))
					policyAmount += double.Parse(skudrp["amount"].ToString());
			// A non-numeric Execontent throws FormatException here for the numeric styles.
			if(exestyle != (int)PosExeType.Exchange)contentvalue = double.Parse(exeContent);
			if(exestyle == (int)PosExeType.Discount)
            {
				// 打折
                double tempOldPrice2 = 0.00;
                // Each covered line's current fprice is multiplied by the rate, then
                // SetSkuRowPrice rederives discount and amount from it. Example: price 100, fprice
                // 80, rate 0.9 and qty 2 give fprice 72, discount 0.72 and amount 144.
                foreach (DataRow skudrp in this._skuData.Tables["td_saled_dt"].Rows)
                {
                    if (skudrp.RowState != DataRowState.Deleted && recInfo.SkuAL.Contains(skudrp["line"].ToString()))
                    {
                        tempOldPrice2 = double.Parse(skudrp["fprice"].ToString());
                        double temp = TotalPolicyHelper.ExecutePolicyContent(exestyle, contentvalue, tempOldPrice2);
						skudrp["fprice"] = temp;
						SetSkuRowPrice(skudrp);
					}
				}
			}
			else if(exestyle == (int)PosExeType.SpecialPrice)
            {
                // 特价
				TotalPolicyHelper.ExecutePolicyContent_SpecialAmount(contentvalue, this._skuData.Tables["td_saled_dt"], policyAmount, recInfo.SkuAL);
			}
			else if(exestyle == (int)PosExeType.MinusPrice)
            {
                // 优惠
				// 按金额升序重新排列商品行
				DataRow[] sortedRows = this._skuData.Tables["td_saled_dt"].Select("", "amount asc");
				// Clone copies only the schema, so rows are imported back in ascending amount
				// order, and deleted rows, which Select does not return, drop out. The split gives
				// its rounding remainder to the last covered line, which is thus the largest one.
				this._skuData = this._skuData.Clone();
				foreach (DataRow skudrp in sortedRows)
					this._skuData.Tables["td_saled_dt"].ImportRow(skudrp);
				// Example: covered lines of 30 and 70 with a reduction of 15 become 26 and 59.
				TotalPolicyHelper.ExecutePolicyContent_MinusAmount(contentvalue, this._skuData.Tables["td_saled_dt"], policyAmount, recInfo.SkuAL);
			}
			else if(exestyle == (int)PosExeType.Exchange)
            {
                // 换货
                pos.ClientEntity.MultiPolicy.SkuChangeForMPForm skucForm = new pos.ClientEntity.MultiPolicy.SkuChangeForMPForm(_skuData, _store, exeContent, 0, string.Empty, _IsSkuOut, _intSkuExt, _arrSkuExt);
				// On OK the form's data replaces the working copy; on cancel the sale is left as
				// it was.
				if (skucForm.ShowDialog() == DialogResult.OK)
                {
					// 清空
					this._skuData.Clear();
					// Copying detaches the result from the form's dataset before the form is
					// disposed.
					this._skuData = skucForm.RetData.Copy();
					skucForm.Close();
				}
				skucForm.Dispose();
			}
        }

        /// <summary>
        /// 按定义好的规则，设置商品 折扣， 总价
        /// </summary>
        /// <param name="skurow">商品行</param>
        private void SetSkuRowPrice(DataRow skurow)
        {
			// A zero list price gives discount 1 instead of dividing by zero; amount is rebuilt as
			// fprice times quantity, so any earlier amount is overwritten.
			if(double.Parse(skurow["price"].ToString()) == 0)
				skurow["discount"] = 1;
			else
				skurow["discount"] = double.Parse(skurow["fprice"].ToString()) / double.Parse(skurow["price"].ToString());
            skurow["amount"] = double.Parse(skurow["fprice"].ToString()) * int.Parse(skurow["qty"].ToString());
        }

        // 返回零售单据集
        public DataSet SkuData
        { get { return _skuData; } }

        /// <summary>
        /// 判断是否查询错误
        /// </summary>
        public bool IsQueryError
        { get { return _queryError; } }
    }
}
