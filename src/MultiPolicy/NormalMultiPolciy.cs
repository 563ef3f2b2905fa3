/*
 * Applies the store's multi-condition price policies to a copy of a sales slip. GetPolicyList
 * loads the policy table and keeps the policies that are in date and, when asked, meet their VIP
 * condition. It marks a policy valid when the matched lines' quantity or amount passes every item
 * test, and records those lines on the policy. GenSkuRecInfos and GetConCurrentList find lines
 * claimed by two or more policies, and CalcNewPrice_Helper lets the cashier choose among those
 * policies in a dialog. It then applies each remaining policy's discount, reduction, special price
 * or exchange to the slip rows. A separate viptype path applies one VIP discount to lines whose
 * price is unchanged, and callers read the result back through SkuData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using pos.ClientDataModel;

namespace pos.ClientEntity.MultiPolicy
{
    /// <summary>
    /// 普通的多重优惠处理类
    /// </summary>
    public class NormalMultiPolciy:MultiPolicyBase
    {

        /// <summary>
        /// Query head that joins each SKU to its style. It ends in "and " so that an item's SKU
        /// filter and a test on one SKU code can be appended, and the finished query goes to
        /// CheckSkuCondition, whose boolean result decides whether the line matches the item.
        /// </summary>
        protected const string SKUTESTSQLPREFIX = "select 1 from tc_sku,tc_style where tc_sku.style=tc_style.style and ";
        /// <summary>
        /// 延尺id 列表 key为b1 中一级延尺的id
        /// </summary>
        protected SortedList _arrSkuExt = null;

        /// <summary>
        /// Runs the VIP condition queries in GetPolicyList. A policy with a non-blank VIP condition
        /// is kept only when CheckVipCondition returns true for the card number held in _cardno.
        /// </summary>
        protected pos.ClientLogic.tc_customerBL myVipObj = new pos.ClientLogic.tc_customerBL();
        /// <summary>
        /// Card number tested against VIP conditions. It starts empty, and while it is blank every
        /// policy that carries a VIP condition is dropped whenever GetPolicyList runs with ishasvip
        /// set to true.
        /// </summary>
        protected String _cardno = String.Empty;


        /// <summary>
        /// Handed to SkuChangeForMPForm when an exchange policy runs, and readable and writable
        /// through SkuExt.
        /// </summary>
        protected int _skuExt = 0;

        /// <summary>
        /// Runs the per-line SKU test queries that GetPolicyList builds from SKUTESTSQLPREFIX while
        /// it counts matching quantity or amount.
        /// </summary>
        protected pos.ClientLogic.tc_skuBL myskuobj = new pos.ClientLogic.tc_skuBL();


        /// <summary>
        /// Set to true when the policy table cannot be loaded and reset at the start of each
        /// GetPolicyList call. It is exposed as IsQueryError, so a caller can tell a failed load,
        /// which changes nothing, from a load that found no applicable policy.
        /// </summary>
        protected Boolean _queryError = false;
        //小票商品表
        protected DataSet _skuData = null;
        //小票的商品件数
        protected int _skuQty=0;
        //小票的商品处理
        protected double _skuAmount = 0;


        /// <summary>
        /// When false, a line whose fprice no longer equals its price is left out of condition
        /// counts and is not touched by Discount policies, so a line takes at most one such
        /// discount. When true, those lines still count and a Discount policy applies on top of the
        /// current fprice. The flag is also passed to the MinusPrice and SpecialPrice helpers.
        /// </summary>
        protected Boolean _IsMultiPolicy = false;

        /// <summary>
        /// _IsSkuOut and _intSkuExt are only passed on to SkuChangeForMPForm when an exchange
        /// policy runs; no method here changes them.
        /// </summary>
        protected Boolean _IsSkuOut = false;
        protected int _intSkuExt = 0;

        /// <summary>
        /// Leaves _skuData null. A derived class that uses this constructor must set _skuData, with
        /// a td_saled_dt table, before any pricing method runs, because each of them reads that
        /// table.
        /// </summary>
        protected NormalMultiPolciy()
        { }
        /// <summary>
        /// store 当前店铺
        /// skudtdata 销售商品详细
        /// </summary>
        /// <param name="store"></param>
        /// <param name="skudtdata"></param>
        public NormalMultiPolciy(string store, System.Data.DataSet skudtdata)
        {
            // The store code selects which policy table GetPolicyList loads and is also passed to
            // the exchange dialog.
            this._store = store;
            // Works on a DataSet.Copy of the caller's slip. Price changes land in this copy, and
            // the caller reads them back through SkuData while its own DataSet keeps the rows it
            // passed in.
            this._skuData = skudtdata.Copy();
            this._skuQty = 0;
            this._skuAmount = 0;
            // Without a td_saled_dt table the totals stay at zero.
            if (_skuData != null && _skuData.Tables["td_saled_dt"] != null)
            {
                // Example: live lines with qty 2, amount 300 and qty 1, amount 120 give _skuQty 3
                // and _skuAmount 420.
                foreach (System.Data.DataRow dr in _skuData.Tables["td_saled_dt"].Rows)
                {
                    // Rows marked Deleted are skipped here and in every row loop below, because
                    // reading the current values of a deleted DataRow throws.
                    if (dr.RowState == DataRowState.Deleted) continue;
                    // Totals are taken once, at construction, from live rows. qty must be an
                    // integer string and amount a number, or parsing throws.
                    this._skuQty+=int.Parse(dr["qty"].ToString());
                    this._skuAmount += double.Parse(dr["amount"].ToString());
                }
            }
        }

        /// <summary>
        /// Policy table loaded by the latest GetPolicyList call. CalcNewPrice_Helper looks up each
        /// chosen policy in it by id to read Exestyle, Execontent and name, and it hands a copy of
        /// the table to MPChooseForm.
        /// </summary>
        protected System.Data.DataTable table = null;
        /// <summary>
        /// Returns the store's policies that apply to the current slip, in table order, or null
        /// when the table cannot be loaded. A policy is dropped when its row is deleted, its dates
        /// fail CheckPolicyValid, or, with ishasvip, its VIP condition fails. Each remaining policy
        /// gets an MPolicyRecInfo that records the matched slip lines through AddSku, and it is
        /// returned only if IsMPValid holds after all its items. The returned array has no null
        /// entries and can be empty.
        /// </summary>
        protected virtual MPolicyRecInfo[] GetPolicyList(bool ishasvip)
        {
            // passed and failed are the constants the pass and fail branches AND into IsMPValid.
            // ANDing with passed leaves the flag unchanged, so a single failed item keeps the
            // policy invalid whatever later items do.
            bool passed = true, failed = false;
            pos.ClientLogic.tc_posdiscountBL BLObj = new pos.ClientLogic.tc_posdiscountBL();
            // The policy table is fetched again on every call to this method, for the store given
            // at construction.
            pos.ClientDataModel.tc_posdiscountData data = BLObj.GetDataMultiPolicy(this._store);

            // Cleared first so that IsQueryError describes only this call.
            this._queryError = false;
            // A null result or a missing tc_posdiscount table counts as a failed load. The flag is
            // set and null is returned, and both policy-applying CalcNewPrice_Helper overloads
            // then stop without changing the slip.
            if (data == null || data.Tables["tc_posdiscount"] == null)
            {
                this._queryError = true;
                return null;
            }

            // Kept in a field because the pricing step later needs the execution columns of the
            // chosen policies.
            table = data.Tables["tc_posdiscount"];
            // One slot per policy row, at the row's own index. A slot stays null when its row is
            // deleted, out of date, or fails the VIP test, and the compaction at the end drops
            // those slots.
            MPolicyRecInfo[] myreclist = new MPolicyRecInfo[table.Rows.Count];
            for (int j = 0; j < table.Rows.Count; j++)
            {
                DataRow drone = table.Rows[j];
                myreclist[j] = null;
                if (drone.RowState == DataRowState.Deleted) continue;

                //在有效期内
                if (!MultiPolicyHelper.CheckPolicyValid(drone["Datebegin"].ToString(), drone["Dateend"].ToString()))
                     continue;

                // With ishasvip, a blank Vipcondition lets the policy through, while a non-blank
                // one needs both a card number and a match. The CalcNewPrice overloads in this
                // class pass false, so those paths skip this branch.
                if (ishasvip)
                {
                    String vcsql0 = drone["Vipcondition"].ToString().Trim();
                    if (vcsql0.Length > 0)
                    {
                        //需要会员  而没有填会员编号
                        if (this._cardno.Trim().Length == 0) continue;
                        // The stored condition is narrowed to one customer by appending a card_no
                        // test. Single quotes in the card number are doubled, as SQL string
                        // literals require: card 12'3 is written as '12''3'.
                        vcsql0 = vcsql0 + " and tc_customer.card_no='" + this._cardno.Replace("'", "''") + "' ";
                        if (!this.myVipObj.CheckVipCondition(vcsql0))
                            continue;
                    }
                }
                
                // Skucondition holds the item conditions. The id is later compared, ignoring case,
                // with the table's id column when the policy is applied.
                String skuconText = drone["Skucondition"].ToString();
                String policyid = drone["id"].ToString();
                //每个优惠的Sku说明		
                myreclist[j] = new MPolicyRecInfo(policyid);
                MPolicyRecInfo mrecone = myreclist[j];

                //多重优惠的商品条件
                MPSkuCondition skucon = new MPSkuCondition(skuconText);
                // Each MPItem is one condition: a SKU filter in SkuConditionText, appended to the
                // query head, plus a quantity or amount test in QtyAmountText.
                MPItem[] mpitems = skucon.MyItems;
                mrecone.ClearSku();
                mrecone.ClearSku();
                // Starts out valid. Items can only turn it false and never back to true, because
                // passes AND with true and failures assign false.
                mrecone.IsMPValid = true;
                // Items are tested one after another. A continue inside the comparison switches
                // jumps straight to the next item, while a break only leaves the switch. Lines
                // matched by an item are recorded even when that item's test then fails.
                for (int i = 0; i < mpitems.Length; i++)
                {
                    int skuqty = 0;
                    double skuamount = 0;

                    //当前的一件商品条件
                    MPItem mpone = mpitems[i];
                    // A quantity test takes precedence. When HasQty is set the amount branch is
                    // not entered for the same item, even if HasAmount is also set.
                    if (mpone.HasQty)
                    {
                        // Counts the qty of every live line that is eligible and matches the
                        // item's SKU filter. A line is eligible when _IsMultiPolicy is on, or when
                        // its fprice and price parse to equal numbers; otherwise a line with a
                        // changed fprice is ignored.
                        foreach (DataRow draft in this._skuData.Tables["td_saled_dt"].Rows)
                        {
                            if (draft.RowState == DataRowState.Deleted) continue;

                            //如果可以同时参加优惠，那么可以直接统计该优惠下所有符合条件的商品件数
                            if (_IsMultiPolicy || double.Parse(draft["price"].ToString()) == double.Parse(draft["fprice"].ToString()))
                            {
                                // Each line is tested with its own query: the prefix, then the
                                // item filter, then this line's SKU. Example: item filter F and
                                // SKU ABC give the prefix followed by F and tc_sku.sku='ABC'.
                                // Quotes in the SKU are doubled as in the card test.
                                String newskucontext = mpone.SkuConditionText;
                                String skuline = draft["sku"].ToString();
                                newskucontext = newskucontext + " and tc_sku.sku='" + skuline.Replace("'", "''") + "' ";
                                String valuesql = SKUTESTSQLPREFIX + newskucontext;
                                // A matching line adds its qty to the count and is passed to
                                // AddSku by its line value, whether or not the item's test later
                                // passes.
                                if (this.myskuobj.CheckSkuCondition(valuesql))
                                {
                                    skuqty = skuqty + int.Parse(draft["qty"].ToString());
                                    //附加规则
                                    mrecone.AddSku(draft["line"].ToString());
                                }
                            }
                        }


                        
                        // Parses the item's comparison. When the text cannot be parsed (IsError),
                        // the switch is skipped and the item neither passes nor fails, so the
                        // policy's validity stays as it was.
                        SubQtyAmountItem subitem = new SubQtyAmountItem(mpone.QtyAmountText, mpone.HasQty, mpone.HasAmount);
                        if (!subitem.IsError)
                        {
                            // Compares the counted quantity with QtyValue using the parsed
                            // operator. A pass leaves IsMPValid as it is and a fail sets it false.
                            // Example: BigAndEqual with QtyValue 3 and matched lines of qty 1 and
                            // 2 gives skuqty 3, which passes; with only the qty 1 line it fails.
                            switch (subitem.CurOperator)
                            {
                                // Strictly greater: with QtyValue 2, a skuqty of 2 fails and a
                                // skuqty of 3 passes.
                                case QAOperater.Bigger://>
                                    {
                                        if (skuqty > subitem.QtyValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.Smaller://<
                                    {
                                        if (skuqty < subitem.QtyValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.Equal://==   
                                    {
                                        if (skuqty == subitem.QtyValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                // Inequality on quantity also passes at zero. With no matched
                                // lines skuqty is 0, which passes any QtyValue other than 0,
                                // unlike the amount NotEqual test further down.
                                case QAOperater.NotEqual://!=
                                    {
                                        if (skuqty != subitem.QtyValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.BigAndEqual://>=
                                    {
                                        if (skuqty >= subitem.QtyValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.SmallAndEqual://<=
                                    {
                                        if (skuqty <= subitem.QtyValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                // An operator outside the six handled ones makes the item, and so
                                // the policy, invalid.
                                default:
                                    {
                                        mrecone.IsMPValid = false;
                                        break;
                                    }
                            }//end switch

                        }//end if   subitem.IsError
                    }
                    else if (mpone.HasAmount)
                    {
                        // Uses the same line eligibility and matching as the quantity branch, but
                        // sums each matched line's amount column instead of its qty.
                        foreach (DataRow draft in this._skuData.Tables["td_saled_dt"].Rows)
                        {
                            if (draft.RowState == DataRowState.Deleted) continue;

                            if (_IsMultiPolicy || double.Parse(draft["price"].ToString()) == double.Parse(draft["fprice"].ToString()))
                            {
                                String newskucontext = mpone.SkuConditionText;
                                String skuline = draft["sku"].ToString();
                                newskucontext = newskucontext + " and tc_sku.sku='" + skuline.Replace("'", "''") + "' ";
                                String valuesql = SKUTESTSQLPREFIX + newskucontext;
                                if (this.myskuobj.CheckSkuCondition(valuesql))
                                {
                                    // amount is parsed as a double. For lines it has repriced,
                                    // SetSkuRowPrice keeps this column equal to fprice times qty.
                                    skuamount = skuamount + double.Parse(draft["amount"].ToString());

                                    //附加规则
                                    mrecone.AddSku(draft["line"].ToString());
                                }
                            }
                        }

                        // The first check compares the total with AmountValue alone. When the item
                        // also carries a second comparison (IsError1 false), the block after this
                        // switch tests the total against both values.
                        SubQtyAmountItem subitem = new SubQtyAmountItem(mpone.QtyAmountText, mpone.HasQty, mpone.HasAmount);
                        if (!subitem.IsError)
                        {
                            switch (subitem.CurOperator)
                            {
                                // Example: with AmountValue 500, matched amounts 300 and 250 give
                                // skuamount 550, which passes; the 300 line alone fails.
                                case QAOperater.Bigger://>
                                    {
                                        if (skuamount > subitem.AmountValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            // ANDing with failed, which is false, gives the same
                                            // result as assigning false.
                                            mrecone.IsMPValid &= failed;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.Smaller://<
                                    {
                                        if (skuamount < subitem.AmountValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.Equal://==   
                                    {
                                        if (skuamount == subitem.AmountValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.NotEqual://!=
                                    {
                                        // A matched total under 0.00001 fails inequality outright,
                                        // so this test needs a positive total. Example: no matched
                                        // lines give 0, which fails even against AmountValue 100.
                                        if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                        if (skuamount != subitem.AmountValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.BigAndEqual://>=
                                    {
                                        if (skuamount >= subitem.AmountValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                case QAOperater.SmallAndEqual://<=
                                    {
                                        if (skuamount <= subitem.AmountValue)
                                            mrecone.IsMPValid &= passed;
                                        else
                                        {
                                            mrecone.IsMPValid = false;
                                            continue;
                                        }
                                        break;
                                    }
                                // Unknown operator: the policy is marked invalid. The range block
                                // below still runs but cannot make it valid again.
                                default:
                                    {
                                        mrecone.IsMPValid = false;
                                        break;
                                    }
                            }//end switch

                        }//end if   subitem.IsError

                        // Range check for items with two comparisons. The total must meet the
                        // first operator against AmountValue and the second against AmountValue1.
                        // It is not reached when the first check failed, because each failing
                        // branch above continues to the next item. Example: BigAndEqual 100 with
                        // SmallAndEqual 500 accepts 300, while 600 passes the first check and
                        // fails here.
                        if ((!subitem.IsError && !subitem.IsError1))
                        {
                            // Outer cases pick the first operator and inner cases the second. Each
                            // inner condition repeats the first comparison, so it decides both
                            // parts on its own.
                            switch (subitem.CurOperator)
                            {
                                // Example: Bigger 100 with Smaller 500 accepts a total of 300, and
                                // 500 itself fails the second part.
                                case QAOperater.Bigger://>
                                    {
                                        switch (subitem.CurOperator1)
                                        {
                                            case QAOperater.Bigger://>
                                                {
                                                    if (skuamount > subitem.AmountValue && skuamount > subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Smaller://<
                                                {
                                                    if (skuamount > subitem.AmountValue && skuamount < subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Equal://==   
                                                {
                                                    if (skuamount > subitem.AmountValue && skuamount == subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.NotEqual://!=
                                                {
                                                    // A total above AmountValue but under 0.00001 fails
                                                    // here, which can only occur when AmountValue is
                                                    // negative.
                                                    if (skuamount > subitem.AmountValue && skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount > subitem.AmountValue && skuamount != subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.BigAndEqual://>=
                                                {
                                                    if (skuamount > subitem.AmountValue && skuamount >= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.SmallAndEqual://<=
                                                {
                                                    if (skuamount > subitem.AmountValue && skuamount <= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            default:
                                                {
                                                    mrecone.IsMPValid = false;
                                                    break;
                                                }

                                        }


                                        // Each handled first operator ends with continue, which
                                        // moves on to the next item once the inner switch has
                                        // decided.
                                        continue;
                                    }
                                // Smaller as the first operator; both parts must hold. Example:
                                // Smaller 500 with BigAndEqual 100 accepts 100 and 499.99 and
                                // rejects 500.
                                case QAOperater.Smaller://<
                                    {
                                        switch (subitem.CurOperator1)
                                        {
                                            case QAOperater.Bigger://>
                                                {
                                                    if (skuamount < subitem.AmountValue && skuamount > subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Smaller://<
                                                {
                                                    if (skuamount < subitem.AmountValue && skuamount < subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Equal://==   
                                                {
                                                    if (skuamount < subitem.AmountValue && skuamount == subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.NotEqual://!=
                                                {
                                                    if (skuamount < subitem.AmountValue && skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount < subitem.AmountValue && skuamount != subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.BigAndEqual://>=
                                                {
                                                    if (skuamount < subitem.AmountValue && skuamount >= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.SmallAndEqual://<=
                                                {
                                                    if (skuamount < subitem.AmountValue && skuamount <= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            default:
                                                {
                                                    mrecone.IsMPValid = false;
                                                    break;
                                                }

                                        }


                                        continue;
                                    }
                                // Equal as the first operator: the total must equal AmountValue
                                // exactly and also meet the second test. Example: Equal 200 with
                                // SmallAndEqual 300 accepts only 200.
                                case QAOperater.Equal://==   
                                    {
                                        switch (subitem.CurOperator1)
                                        {
                                            case QAOperater.Bigger://>
                                                {
                                                    if (skuamount == subitem.AmountValue && skuamount > subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Smaller://<
                                                {
                                                    if (skuamount == subitem.AmountValue && skuamount < subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Equal://==   
                                                {
                                                    if (skuamount == subitem.AmountValue && skuamount == subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.NotEqual://!=
                                                {
                                                    if (skuamount == subitem.AmountValue && skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount == subitem.AmountValue && skuamount != subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.BigAndEqual://>=
                                                {
                                                    if (skuamount == subitem.AmountValue && skuamount >= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.SmallAndEqual://<=
                                                {
                                                    if (skuamount == subitem.AmountValue && skuamount <= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            default:
                                                {
                                                    mrecone.IsMPValid = false;
                                                    break;
                                                }

                                        }


                                        continue;
                                    }
                                // NotEqual as the first operator. Each inner case first fails a
                                // total under 0.00001, like the single NotEqual check, and then
                                // tests both comparisons.
                                case QAOperater.NotEqual://!=
                                    {
                                        switch (subitem.CurOperator1)
                                        {
                                            case QAOperater.Bigger://>
                                                {
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount != subitem.AmountValue && skuamount > subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Smaller://<
                                                {
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount != subitem.AmountValue && skuamount < subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Equal://==   
                                                {
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount != subitem.AmountValue && skuamount == subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.NotEqual://!=
                                                {
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    // A second check on the same value before the main
                                                    // test: an amount equal to either value fails.
                                                    if (skuamount == subitem.AmountValue || skuamount == subitem.AmountValue1) { mrecone.IsMPValid = false; continue; }    // 销售数完全一样，则可以问题     因为数量为浮点型。注意。

                                                    if (skuamount != subitem.AmountValue && skuamount != subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.BigAndEqual://>=
                                                {
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount != subitem.AmountValue && skuamount >= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.SmallAndEqual://<=
                                                {
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount != subitem.AmountValue && skuamount <= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            default:
                                                {
                                                    mrecone.IsMPValid = false;
                                                    break;
                                                }
                                        }

                                        continue;
                                    }
                                // BigAndEqual as the first operator. Example: BigAndEqual 100 with
                                // Smaller 200 accepts 100 and 199 and rejects 99 and 200.
                                case QAOperater.BigAndEqual://>=
                                    {
                                        switch (subitem.CurOperator1)
                                        {
                                            case QAOperater.Bigger://>
                                                {
                                                    if (skuamount >= subitem.AmountValue && skuamount > subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Smaller://<
                                                {
                                                    if (skuamount >= subitem.AmountValue && skuamount < subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Equal://==   
                                                {
                                                    if (skuamount >= subitem.AmountValue && skuamount == subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.NotEqual://!=
                                                {
                                                    // As in every NotEqual amount test, a total under
                                                    // 0.00001 fails before anything else is checked.
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    // An amount equal to the excluded value fails.
                                                    if (skuamount == subitem.AmountValue1)
                                                    { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount >= subitem.AmountValue && skuamount != subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.BigAndEqual://>=
                                                {
                                                    if (skuamount >= subitem.AmountValue && skuamount >= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.SmallAndEqual://<=
                                                {
                                                    if (skuamount >= subitem.AmountValue && skuamount <= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            default:
                                                {
                                                    mrecone.IsMPValid = false;
                                                    break;
                                                }
                                        }

                                        continue;
                                    }
                                // SmallAndEqual as the first operator. Example: SmallAndEqual 300
                                // with Bigger 100 accepts 300 and rejects 100.
                                case QAOperater.SmallAndEqual://<=
                                    {
                                        switch (subitem.CurOperator1)
                                        {
                                            case QAOperater.Bigger://>
                                                {
                                                    if (skuamount <= subitem.AmountValue && skuamount > subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Smaller://<
                                                {
                                                    if (skuamount <= subitem.AmountValue && skuamount < subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.Equal://==   
                                                {
                                                    if (skuamount <= subitem.AmountValue && skuamount == subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid &= failed;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.NotEqual://!=
                                                {
                                                    // Same order as the BigAndEqual case above: fail a
                                                    // total under 0.00001, fail a total equal to
                                                    // AmountValue1, then require the total to be at most
                                                    // AmountValue.
                                                    if (skuamount < 0.00001) { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount == subitem.AmountValue1)
                                                    { mrecone.IsMPValid = false; continue; }
                                                    if (skuamount <= subitem.AmountValue && skuamount != subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.BigAndEqual://>=
                                                {
                                                    if (skuamount <= subitem.AmountValue && skuamount >= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            case QAOperater.SmallAndEqual://<=
                                                {
                                                    if (skuamount <= subitem.AmountValue && skuamount <= subitem.AmountValue1)
                                                        mrecone.IsMPValid &= passed;
                                                    else
                                                    {
                                                        mrecone.IsMPValid = false;
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            default:
                                                {
                                                    mrecone.IsMPValid = false;
                                                    break;
                                                }

                                        }


                                        continue;
                                    }
                                // Unknown first operator: the item fails.
                                default:
                                    {
                                        mrecone.IsMPValid = false;
                                        break;
                                    }
                            }//end switch

                        }//end if   subitem.IsError

                        //end compare

                    }

                }//end for for sku conditions

            }




            // Compacts myreclist into VALIDMPS. The first pass counts the non-null valid records
            // and the second copies them in their original order. Example: slots [A valid, null, B
            // invalid, C valid] give VALIDCOUNT 2 and VALIDMPS [A, C].
            MPolicyRecInfo[] VALIDMPS = null;
            int VALIDCOUNT = 0;
            //获取有效的数目
            for (int i = 0; i < myreclist.Length; i++)
                if (myreclist[i] != null && myreclist[i].IsMPValid) VALIDCOUNT++;

            VALIDMPS = new MPolicyRecInfo[VALIDCOUNT];
            // Where the next search starts: just past the last record copied, so each record is
            // copied once and order is kept.
            int NEXTNULLCURSOR = 0;
            for (int i = 0; i < VALIDCOUNT; i++)
            {
                for (int j = NEXTNULLCURSOR; j < myreclist.Length; j++)
                {
                    if (myreclist[j] == null) continue;
                    if (myreclist[j].IsMPValid)
                    {
                        VALIDMPS[i] = myreclist[j];
                        NEXTNULLCURSOR = j + 1;
                        break;
                    }
                }
            }//endfor int i

            return VALIDMPS;
        }

        protected virtual SkuRecInfo[] GenSkuRecInfos(MPolicyRecInfo[] mps)
        {
            // Sized by all rows, deleted ones included, so index i here matches row i of
            // td_saled_dt.
            SkuRecInfo[] skurecs = new SkuRecInfo[ this._skuData.Tables["td_saled_dt"].Rows.Count];
            for (int i = 0; i <  this._skuData.Tables["td_saled_dt"].Rows.Count; i++)
            {
                DataRow drone = this._skuData.Tables["td_saled_dt"].Rows[i];
                skurecs[i] = null;
                if (drone.RowState == DataRowState.Deleted) continue;

                // mps is not null here: the callers return when GetPolicyList fails.
                for (int j = 0; j < mps.Length; j++)
                {
                    if (mps[j] == null)
                    {
                        continue;
                    }
                    // Lines are compared by IsSkuInSkuAL as strings, ignoring case.
                    if (this.IsSkuInSkuAL(drone["line"].ToString(), mps[j].SkuAL ))
                    {
                        // The record is created for the first policy that claims the line, and the
                        // line column must parse as an int here.
                        if (skurecs[i]==null)
                        skurecs[i] = new SkuRecInfo(drone["sku"].ToString(), 
                            int.Parse(drone["line"].ToString()));
                        skurecs[i].AddMP(mps[j].MPId);
                    }
                }
            }


            return skurecs;

        }
        /// <summary>
        /// The amount of the lines in al, which a reduction is shared over.
        /// </summary>
        protected double GetSkuALAmount(ArrayList al)
        {
            // Reads the amount column as it is now. When called during the pricing loop, it sees
            // the changes made by policies applied earlier in the same pass.
            double amount = 0;
            foreach (DataRow dr in this._skuData.Tables["td_saled_dt"].Rows)
                if (dr.RowState != DataRowState.Deleted && this.IsSkuInSkuAL(dr["line"].ToString(), al))
                    amount += double.Parse(dr["amount"].ToString());
            return amount;
        }

        /// <summary>
        /// Linear search of al that compares each entry's string form with skuline in upper case.
        /// An empty list returns false.
        /// </summary>
        protected virtual Boolean IsSkuInSkuAL(string skuline, ArrayList al)
        {
            for (int i = 0; i < al.Count; i++)
                if (al[i].ToString().ToUpper() == skuline.ToUpper())
                    return true;
            return false;

        }
        /// <summary>
        /// 返回skurecs中那些参与了多优惠的商品
        /// 这些skurecs 应该对应了优惠A、优惠B
        /// 也就是说，某商品同时参与了
        /// </summary>
        /// <param name="skurecs"></param>
        /// <returns></returns>
        protected virtual SkuRecInfo[] GetConCurrentList(SkuRecInfo[] skurecs)
        {
            // Makes two passes over skurecs. The first counts the records claimed by more than one
            // policy, and the second copies those records, in order, into an array of exactly that
            // size. Null entries are skipped in both passes. Example: MPAL counts [1, null, 2, 3]
            // give a two-element result holding the last two records.
            int count = 0;
            for (int i = 0; i < skurecs.Length; i++)
            {
                if (skurecs[i] == null)
                {
                    continue;
                }
                // MPAL holds the ids added by AddMP in GenSkuRecInfos, so a count above one means
                // the line is claimed by several policies.
                if (skurecs[i].MPAL.Count > 1)
                    count++;
            }
            SkuRecInfo[] skuscon = new SkuRecInfo[count];

            int c = 0;
            for (int i = 0; i < skurecs.Length; i++)
            {
                if (skurecs[i]== null)
                {
                    continue;
                }
                // Stops once every counted record is copied, so the result has no null slots.
                if (c == count)
                {
                    break;
                }

                if (skurecs[i].MPAL.Count > 1)
                {
                    skuscon[c] = skurecs[i];
                    c++;
                }
            }

            return skuscon;
        }

        /// <summary>
        /// Overlap exists when at least one slip line is claimed by two or more policies, and only
        /// then is the choice dialog shown.
        /// </summary>
        protected virtual Boolean IsMPSkuConCurrent(SkuRecInfo[] skuscon)
        {
            return skuscon.Length > 0;
        }


        /// <summary>
        /// The working copy of the slip, with any changes made by CalcNewPrice. After an exchange
        /// policy it is a different DataSet object and the old one has been cleared, so read it
        /// after pricing instead of keeping an earlier reference.
        /// </summary>
        public System.Data.DataSet SkuData
        {
            get { return this._skuData; }
        }
        /// <summary>
        /// True when the latest policy load failed.
        /// </summary>
        public Boolean IsQueryError
        {
            get { return this._queryError; }
        }

        /// <summary>
        /// Appends each entry of alorig that is not already in aldest, comparing string forms, so
        /// aldest becomes an ordered union without duplicates. Example: aldest [A, B] and alorig
        /// [B, C, C] leave aldest as [A, B, C].
        /// </summary>
        protected virtual void AddNewMptoAL(ArrayList aldest,ArrayList alorig)
        {
            for (int i = 0; i < alorig.Count; i++)
            {
                Boolean bFound = false;
                for (int j = 0; j < aldest.Count; j++)
                    if (alorig[i].ToString() == aldest[j].ToString())
                    {
                        bFound = true;
                        break;
                    }
                if (!bFound) aldest.Add(alorig[i]);
            }
        }

        /// <summary>
        /// Collects the distinct policy ids found on the overlapping lines, in first-seen order,
        /// and returns a new MPolicyRecInfo for each, with its line list copied from the matching
        /// record in inmplists. Example: lines holding ids [P1, P2] and [P2, P3] give records P1,
        /// P2 and P3.
        /// </summary>
        protected virtual MPolicyRecInfo[] GetMpFromSkucons(SkuRecInfo[] skucons, MPolicyRecInfo[] inmplists)
        {
            MPolicyRecInfo[] mps = null;
            ArrayList mpids = new ArrayList();
            for (int i = 0; i < skucons.Length; i++)
            {
                if (skucons[i] == null)
                {
                    continue;
                }
                AddNewMptoAL(mpids, skucons[i].MPAL);
            }
            mps = new MPolicyRecInfo[mpids.Count];
            for (int i = 0; i < mpids.Count; i++)
                mps[i] = new MPolicyRecInfo(mpids[i].ToString());

            // Ids are matched exactly, case included. When called from CalcNewPrice_Helper, each
            // id reached the SkuRecInfo records from inmplists through GenSkuRecInfos, so each new
            // record finds its source.
            for (int i = 0; i < mps.Length; i++)
            {
                for (int j = 0; j < inmplists.Length; j++)
                {
                    if (mps[i].MPId == inmplists[j].MPId)
                    {
                        mps[i].ClearSku();
                        mps[i].AddSkuAL(inmplists[j].SkuAL);
                        break;
                    }
                }
            }

            return mps;
        }
        /// <summary>
        /// called multi policy engine
        /// </summary>
        public virtual void CalcNewPrice()
        {
            // Runs the full policy pass without the VIP filter and uses special prices as stored.
            CalcNewPrice_Helper(false);
        }

        /// <summary>
        /// Runs the same pass, but multiplies each SpecialPrice value by _comtactful before
        /// applying it; Discount, MinusPrice and Exchange policies do not use the factor.
        /// </summary>
        public virtual void CalcNewPrice(double _comtactful)
        {
            CalcNewPrice_Helper(false, _comtactful);
        }

        /// <summary>
        /// Applies the valid policies in five steps: load and test the policies, map lines to
        /// policies, find the lines claimed by several policies, let the cashier choose among the
        /// overlapping policies, then apply each remaining policy by its Exestyle. When loading
        /// fails, or the cashier cancels the choice, the slip is left as it was.
        /// </summary>
        protected void CalcNewPrice_Helper(Boolean ishasvip,double _comtactful)
        {
            //获取有效的优惠
            MPolicyRecInfo[] allmps = GetPolicyList(ishasvip);
            // Null means the load failed. An empty array does not stop here but leads to no
            // changes.
            if (allmps == null) return;
            //生成优惠区间的商品情况
            SkuRecInfo[] skurecs = GenSkuRecInfos(allmps);
            //2、抽取出slist里边可以合并参加的
            SkuRecInfo[] skuscon = GetConCurrentList(skurecs);
            MPolicyRecInfo[] realmps = null;
            // Without overlapping lines every valid policy is applied, in table order.
            if (IsMPSkuConCurrent(skuscon))
            {
                MPolicyRecInfo[] mpconcur = GetMpFromSkucons(skuscon, allmps);
                MPChooseForm mychoose = new MPChooseForm(skuscon, mpconcur);
                // The dialog gets a copy of the policy table, so nothing it does to that copy
                // reaches the table used below.
                mychoose.PosTable = this.table.Copy();
                if (mychoose.ShowDialog() == DialogResult.OK)
                {
                    int length = 0;
                    if (mychoose.RetValidMps != null)
                        length = mychoose.RetValidMps.Length;
                    // The result holds the policies that did not overlap plus the ones chosen.
                    // Example: allmps [A, B, C, D] with B and C overlapping and the dialog
                    // returning [C] gives 4 - 2 + 1 = 3 slots, filled as [A, D, C]. A null
                    // RetValidMps counts as none chosen, so only the non-overlapping policies
                    // remain.
                    realmps = new MPolicyRecInfo[allmps.Length - mpconcur.Length + length];

                    int cursorstart = 0;
                    // This fills the first slots with the policies that did not overlap, in their
                    // original order. cursorstart resumes just past the policy last taken.
                    for (int i = 0; i < realmps.Length - length; i++)
                    {
                        for (int j = cursorstart; j < allmps.Length; j++)
                        {
                            Boolean Isfound = false;
                            //如果不在 里边
                            for (int k = 0; k < mpconcur.Length; k++)
                                if (mpconcur[k].MPId == allmps[j].MPId)
                                {
                                    Isfound = true;
                                    break;
                                }
                            if (!Isfound)
                            {
                                realmps[i] = allmps[j];
                                cursorstart = j + 1;
                                break;
                            }
                        }//end for j
                    }//end for i

                    // Chosen policies go in the last slots, in the order the dialog returned them,
                    // so they are applied after all non-overlapping ones.
                    for (int idx = 0; idx < length; idx++)
                        realmps[realmps.Length - length + idx] = mychoose.RetValidMps[idx];

                    mychoose.Close();
                }
                // Disposed whether or not the cashier confirmed.
                mychoose.Dispose();
            }
            else
                realmps = allmps;

            // The policy table is needed to read each policy's execution settings.
            if (this.table == null) return;
            // realmps is null when the cashier cancelled the choice; the slip is then left
            // unchanged, as it is when GetPolicyList fails.
            if (realmps == null) return;
            // Policies are applied one at a time in realmps order, each on the rows as earlier
            // ones left them. With _IsMultiPolicy false, a line changed by an earlier Discount
            // policy is skipped by later Discount policies.
            foreach (MPolicyRecInfo tmpmpone in realmps)
            {
                if (tmpmpone == null)
                {
                    continue;
                }
                String mpoid = tmpmpone.MPId;
                System.Data.DataRow draft = null;
                // Finds the policy's row by id, ignoring case. A policy whose row is missing or
                // deleted is skipped without error.
                foreach (DataRow dr in this.table.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) continue;
                    if (dr["id"].ToString().ToUpper() == mpoid.ToUpper())
                    {
                        draft = dr;
                        break;
                    }
                }

                if (draft != null)
                {
                    //执行该优惠
                    int exestyle = int.Parse(draft["Exestyle"].ToString());
                    string execontent = draft["Execontent"].ToString();
                    // The policy's name is passed to the exchange dialog.
                    string tempid = draft["name"].ToString();
                    double exevalue = 0;
                    // Execontent is parsed as a number for every style except Exchange, whose
                    // content goes to the dialog as text. A non-numeric value for any other style
                    // makes double.Parse throw.
                    if (exestyle != (int)PosExeType.Exchange)
                        exevalue = double.Parse(execontent);
                    // An Exestyle value outside the four handled styles matches no case, and the
                    // policy changes nothing.
                    switch (exestyle)
                    {
                        // Discount: for each recorded line, the first eligible live row with that
                        // line value and a positive price gets a new fprice from
                        // ExecutePolicyContent, computed from its current fprice, and
                        // SetSkuRowPrice then updates its discount and amount. Rows with a price
                        // of 0 or below are never discounted.
                        case (int)PosExeType.Discount:
                            {
                                //折扣优惠处理
                                for (int j = 0; j < tmpmpone.SkuAL.Count; j++)
                                {

                                    double oldvalue = 0;
                                    //对这个商品进行操作，并且不取消前边的价格
                                    foreach (DataRow dr in this._skuData.Tables["td_saled_dt"].Rows)
                                    {
                                        if (dr.RowState == DataRowState.Deleted) continue;
                                        if (dr["line"].ToString().ToUpper() == tmpmpone.SkuAL[j].ToString().ToUpper() && double.Parse(dr["price"].ToString()) > 0)
                                        {
                                            // In multi mode the discount builds on whatever fprice
                                            // is now, so two Discount policies on one line both
                                            // apply in turn.
                                            if (this._IsMultiPolicy)
                                            {

                                                //直接取fprice
                                                oldvalue = double.Parse(dr["fprice"].ToString());
                                                double newvalue = MultiPolicyHelper.ExecutePolicyContent(exestyle, exevalue, oldvalue);
                                                dr["fprice"] = newvalue;
                                                SetSkuRowPrice(dr);
                                                break;
                                            }
                                            else
                                            {
                                                // Otherwise the row changes only while fprice still
                                                // equals price, so the first Discount policy to
                                                // reach a line sets it and later ones leave it
                                                // alone.
                                                if (double.Parse(dr["fprice"].ToString()) == double.Parse(dr["price"].ToString()))
                                                {
                                                    //直接取fprice
                                                    oldvalue = double.Parse(dr["fprice"].ToString());
                                                    double newvalue = MultiPolicyHelper.ExecutePolicyContent(exestyle, exevalue, oldvalue);
                                                    dr["fprice"] = newvalue;
                                                    SetSkuRowPrice(dr);
                                                    break;
                                                }

                                            }
                                        }
                                    }// end foreach
                                }//end for j
                            }
                            break;
                        // MinusPrice: the current total of the policy's lines is computed at this
                        // point, after the policies applied earlier in the loop, and is passed to
                        // the helper together with the value, the lines, the slip table and the
                        // multi flag.
                        case (int)PosExeType.MinusPrice:
                            MultiPolicyHelper.ExecutePolicyContent_MinusAmount(exevalue, tmpmpone.SkuAL, this._skuData.Tables["td_saled_dt"], GetSkuALAmount(tmpmpone.SkuAL), this._IsMultiPolicy);
                            break;
                        // SpecialPrice: the stored value is scaled by _comtactful first. Example:
                        // a value of 100 with _comtactful 0.9 is applied as 90, and with 1 it is
                        // unchanged.
                        case (int)PosExeType.SpecialPrice:
                            {
                                //底线
                                exevalue = exevalue * _comtactful;
                                MultiPolicyHelper.ExecutePolicyContent_SpecialAmount(exevalue, tmpmpone.SkuAL, this._skuData.Tables["td_saled_dt"], this._IsMultiPolicy);
                            }
                            break;
                        // Exchange: opens SkuChangeForMPForm with the slip and Execontent as text.
                        // On OK the slip is replaced by a copy of the dialog's RetData, so
                        // policies applied after this one work on the new rows; on cancel the slip
                        // stays as it was.
                        case (int)PosExeType.Exchange:
                            {
                                SkuChangeForMPForm skuextchangeform = new SkuChangeForMPForm(this._skuData, this._store, execontent, this._skuExt, tempid, this._IsSkuOut, this._intSkuExt, this._arrSkuExt);
                                if (skuextchangeform.ShowDialog() == DialogResult.OK)
                                {
                                    // The old DataSet is cleared before the field points at the
                                    // copy, so any reference to the old object held elsewhere sees
                                    // an empty slip.
                                    this._skuData.Clear();
                                    this._skuData = skuextchangeform.RetData.Copy();
                                    skuextchangeform.Close();
                                }
                                skuextchangeform.Dispose();
                            }
                            break;

                    }//end switch($=exestyle)

                }
            }
        }

        /// <summary>
        /// Same steps as the overload above, except that SpecialPrice values are applied unscaled.
        /// The two bodies differ only in that case, so a change to one needs the same change in the
        /// other to keep them alike.
        /// </summary>
        protected void CalcNewPrice_Helper(Boolean ishasvip)
        {
            //获取有效的优惠
            MPolicyRecInfo[] allmps = GetPolicyList(ishasvip);
            // Stops on a failed load and leaves IsQueryError set.
            if (allmps == null) return;
            //生成优惠区间的商品情况
            SkuRecInfo[] skurecs = GenSkuRecInfos(allmps);
            //2、抽取出slist里边可以合并参加的
            SkuRecInfo[] skuscon = GetConCurrentList(skurecs);
            MPolicyRecInfo[] realmps = null;
            if (IsMPSkuConCurrent(skuscon))
            {
                MPolicyRecInfo[] mpconcur = GetMpFromSkucons(skuscon, allmps);
                MPChooseForm mychoose = new MPChooseForm(skuscon, mpconcur);
                // The dialog gets a copy; the field itself is read further down to find each
                // chosen policy's settings.
                mychoose.PosTable = this.table.Copy();
                if (mychoose.ShowDialog() == DialogResult.OK)
                {
                    int length = 0;
                    if (mychoose.RetValidMps != null)
                        length = mychoose.RetValidMps.Length;
                    realmps = new MPolicyRecInfo[allmps.Length - mpconcur.Length + length];

                    int cursorstart = 0;
                    for (int i = 0; i < realmps.Length - length; i++)
                    {
                        for (int j = cursorstart; j < allmps.Length; j++)
                        {
                            Boolean Isfound = false;
                            //如果不在 里边
                            for (int k = 0; k < mpconcur.Length; k++)
                                if (mpconcur[k].MPId == allmps[j].MPId)
                                {
                                    Isfound = true;
                                    break;
                                }
                            if (!Isfound)
                            {
                                realmps[i] = allmps[j];
                                cursorstart = j + 1;
                                break;
                            }
                        }//end for j
                    }//end for i
                    for (int idx = 0; idx < length; idx++)
                        realmps[realmps.Length - length + idx] = mychoose.RetValidMps[idx];
                    mychoose.Close();
                }
                mychoose.Dispose();
            }
            else
                realmps = allmps;

            if (this.table == null) return;
            if (realmps == null) return;
            foreach (MPolicyRecInfo tmpmpone in realmps)
            {
                if (tmpmpone == null)
                {
                    continue;
                }

                String mpoid = tmpmpone.MPId;
                System.Data.DataRow draft = null;
                foreach (DataRow dr in this.table.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) continue;
                    if (dr["id"].ToString().ToUpper() == mpoid.ToUpper())
                    {
                        draft = dr;
                        break;
                    }
                }

                if (draft != null)
                {
                    //执行该优惠
                    int exestyle = int.Parse(draft["Exestyle"].ToString());
                    string execontent = draft["Execontent"].ToString();
                    string tempid = draft["name"].ToString();
                    double exevalue = 0;
                    if (exestyle != (int)PosExeType.Exchange)
                        exevalue = double.Parse(execontent);
                    switch (exestyle)
                    {
                        case (int)PosExeType.Discount:
                            {
                                //折扣优惠处理
                                for (int j = 0; j < tmpmpone.SkuAL.Count; j++)
                                {

                                    double oldvalue = 0;
                                    //对这个商品进行操作，并且不取消前边的价格
                                    foreach (DataRow dr in this._skuData.Tables["td_saled_dt"].Rows)
                                    {
                                        if (dr.RowState == DataRowState.Deleted) continue;
                                        if (dr["line"].ToString().ToUpper() == tmpmpone.SkuAL[j].ToString().ToUpper() && double.Parse(dr["price"].ToString()) > 0)
                                        {
                                            if (this._IsMultiPolicy)
                                            {

                                                //直接取fprice
                                                oldvalue = double.Parse(dr["fprice"].ToString());
                                                double newvalue = MultiPolicyHelper.ExecutePolicyContent(exestyle, exevalue, oldvalue);
                                                dr["fprice"] = newvalue;
                                                SetSkuRowPrice(dr);
                                                // The break stops at the first row changed for this
                                                // line value, so each entry in SkuAL reprices at
                                                // most one row.
                                                break;
                                            }
                                            else
                                            {
                                                if (double.Parse(dr["fprice"].ToString()) == double.Parse(dr["price"].ToString()))
                                                {
                                                    //直接取fprice
                                                    oldvalue = double.Parse(dr["fprice"].ToString());
                                                    double newvalue = MultiPolicyHelper.ExecutePolicyContent(exestyle, exevalue, oldvalue);
                                                    dr["fprice"] = newvalue;
                                                    SetSkuRowPrice(dr);
                                                    break;
                                                }

                                            }
                                        }
                                    }// end foreach
                                }//end for j
                            }
                            break;
                        case (int)PosExeType.MinusPrice:
                            MultiPolicyHelper.ExecutePolicyContent_MinusAmount(exevalue, tmpmpone.SkuAL, this._skuData.Tables["td_saled_dt"], GetSkuALAmount(tmpmpone.SkuAL), this._IsMultiPolicy);
                            break;
                        case (int)PosExeType.SpecialPrice:
                            // The stored special value is used as is; the overload that takes
                            // _comtactful scales it first.
                            MultiPolicyHelper.ExecutePolicyContent_SpecialAmount(exevalue, tmpmpone.SkuAL, this._skuData.Tables["td_saled_dt"], this._IsMultiPolicy);
                            break;
                        case (int)PosExeType.Exchange:
                            {
                                // The exchange dialog receives the slip DataSet held in _skuData,
                                // together with the settings in _skuExt, _IsSkuOut, _intSkuExt and
                                // _arrSkuExt.
                                SkuChangeForMPForm skuextchangeform = new SkuChangeForMPForm(this._skuData, this._store, execontent, this._skuExt, tempid, this._IsSkuOut, this._intSkuExt, this._arrSkuExt);
                                if (skuextchangeform.ShowDialog() == DialogResult.OK)
                                {
                                    this._skuData.Clear();
                                    this._skuData = skuextchangeform.RetData.Copy();
                                    skuextchangeform.Close();
                                }
                                skuextchangeform.Dispose();
                            }
                            break;

                    }//end switch($=exestyle)

                }
            }
        }

        /// <summary>
        /// Recomputes a line's derived columns from fprice: discount as fprice / price, or 1 when
        /// price is 0, and amount as fprice * qty. Example: price 200, fprice 150 and qty 2 give
        /// discount 0.75 and amount 300.
        /// </summary>
        protected virtual void SetSkuRowPrice(DataRow skurow)
        {
            if (double.Parse(skurow["price"].ToString()) == 0)
                skurow["discount"] = 1;
            else
                skurow["discount"] = double.Parse(skurow["fprice"].ToString()) / double.Parse(skurow["price"].ToString());
            // qty must parse as an int, and the product is stored without rounding.
            skurow["amount"] = double.Parse(skurow["fprice"].ToString()) * int.Parse(skurow["qty"].ToString());
        }

        /// <summary>
        /// Exposes _skuExt, which this class passes only to the exchange dialog.
        /// </summary>
        public int SkuExt
        {
            get { return this._skuExt; }
            set { this._skuExt = value; }
        }

        /// <summary>
        /// Applies the VIP discount defined for viptype to each line whose price is unchanged,
        /// without running the policy pass.
        /// </summary>
        public virtual void CalcNewPrice(String viptype)
        {
            CalcNewPrice_Helper(false, viptype);
        }
        /// <summary>
        /// Loads the discount rows for viptype. With none it returns, and with several it asks the
        /// user to pick one. It then applies normaldis * twicedis as a single Discount to each live
        /// line with a positive price whose fprice still equals price. Unlike the policy pass it
        /// does not read _IsMultiPolicy, so lines already repriced are never discounted again here.
        /// </summary>
        protected void CalcNewPrice_Helper(Boolean ishasvip, String viptype)
        {


            pos.ClientLogic.TDefDiscountBL bl = new pos.ClientLogic.TDefDiscountBL();
            pos.ClientDataModel.TDefDiscountData dsTDefDiscount = bl.GetVIPDiscount(viptype);
            // No data, no table or no rows means there is no VIP discount for this type, and the
            // slip is left as it was.
            if (dsTDefDiscount == null || dsTDefDiscount.Tables["TDefDiscount"] == null || dsTDefDiscount.Tables["TDefDiscount"].Rows.Count <=0)
                return;
            // Several discount rows: MdicountForm picks one. On OK the table is cleared and
            // refilled with one row holding the chosen id, viptype, normaldis and twicedis, so row
            // 0 below is the chosen discount; on cancel nothing is applied.
            if (dsTDefDiscount.Tables["TDefDiscount"].Rows.Count > 1)
            {
                // The using statement covers the whole if/else, so the form is disposed after
                // either branch, including the early return.
                using (MdicountForm myRetForm = new MdicountForm(dsTDefDiscount))
                if (myRetForm.ShowDialog() == DialogResult.OK)
                {

                    dsTDefDiscount.Tables["TDefDiscount"].Clear();

                    DataRow drNew = dsTDefDiscount.Tables["TDefDiscount"].NewRow();
                    // Only the first row of the form's didataset is read, as the chosen discount.
                    drNew["id"] = myRetForm.didataset.Tables["TDefDiscount"].Rows[0]["id"].ToString();
                    drNew["viptype"] = myRetForm.didataset.Tables["TDefDiscount"].Rows[0]["viptype"].ToString();
                    drNew["normaldis"] = myRetForm.didataset.Tables["TDefDiscount"].Rows[0]["normaldis"].ToString();
                    drNew["twicedis"] = myRetForm.didataset.Tables["TDefDiscount"].Rows[0]["twicedis"].ToString();
                    dsTDefDiscount.Tables["TDefDiscount"].Rows.Add(drNew);
                }
                else
                {
                    return;
                }
            }

            // The two rates are multiplied into one value. Example: normaldis 0.9 and twicedis
            // 0.95 give 0.855, passed as the Discount value for every eligible line.
            double f = double.Parse(dsTDefDiscount.Tables["TDefDiscount"].Rows[0]["normaldis"].ToString()) * double.Parse(dsTDefDiscount.Tables["TDefDiscount"].Rows[0]["twicedis"].ToString());
            double oldPrice = 0;

            foreach (DataRow draft in this._skuData.Tables["td_saled_dt"].Rows)
            {
                if (draft.RowState == DataRowState.Deleted) continue;
                //非循环优惠价格
                if ((double.Parse(draft["price"].ToString()) > 0)
                    && double.Parse(draft["fprice"].ToString()) == double.Parse(draft["price"].ToString()))
                {
                    //直接取fprice
                    oldPrice = double.Parse(draft["fprice"].ToString());
                    // Each eligible line is repriced from its current fprice, which equals price
                    // at this point, and SetSkuRowPrice then updates its discount and amount.
                    double newprice = MultiPolicyHelper.ExecutePolicyContent((int)PosExeType.Discount, f, oldPrice);
                    draft["fprice"] = newprice;
                    SetSkuRowPrice(draft);
                }
            }
        }
    }
}
