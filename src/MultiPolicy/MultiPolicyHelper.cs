/*
 * Applies price policies to sale lines: it checks a date window, computes a new unit price by
 * policy type, and spreads either a fixed reduction or a target total across the amount column of
 * the rows named in a list. Both spreading methods match each list entry to the first non-deleted
 * row whose line value equals it, ignoring case, and whose price is positive. In single mode a row
 * must also have fprice equal to price. Each matched row except the last gets a share of the total
 * cut to a whole number, and the last row takes what is left, so the shares add up exactly. After
 * every change SetSkuRowAmount recomputes the row's fprice and discount from amount, qty and
 * price, so the rows need line, amount, qty, price, fprice and discount columns.
 */
using System;
using System.Data;
using System.Collections;


namespace pos.ClientEntity.MultiPolicy
{
    /// <summary>
    /// MultiPolicyHelper - 帮 助 器
    /// </summary>
    public class MultiPolicyHelper
    {
        /// <summary>
        /// A private constructor, so the class is used only through its static methods.
        /// </summary>
        private MultiPolicyHelper(){}

        #region 成员方法
        /// <summary>
        /// 判断多品优惠政策是否有效
        /// </summary>
        public static bool CheckPolicyValid(string dateBegin,string dateEnd)
        {
            // DateTime.Parse throws FormatException on text it cannot read, so both strings must
            // be valid dates.
            DateTime dtbegin = DateTime.Parse(dateBegin);
            DateTime dtend = DateTime.Parse(dateEnd);
            // Both ends are inclusive. An end value with no time part means midnight, so a sale
            // later that same day falls outside the window.
            if( dtbegin <= DateTime.Now  && DateTime.Now <= dtend)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 执行业务 : 打折，金额，实际价
        /// </summary>
        public static double ExecutePolicyContent(int type, double exeContent, double oldPrice)
        {
        // This stays 0 for Exchange, so an exchange line is priced at zero.
        double NewPrice=0 ;
            switch (type)//1 打折，2特价 3优惠，4换货
            {
                // Here exeContent is a factor: 0.8 on an old price of 100 gives 80.
                case (int)PosExeType.Discount:
                    NewPrice = oldPrice * exeContent;
                    break;
                case (int)PosExeType.SpecialPrice:
                    // Here exeContent is the new price itself, whatever oldPrice is.
                    NewPrice = exeContent;
                    break;
                case (int)PosExeType.Exchange:
                    break;
                // Any other type, MinusPrice included, leaves the price unchanged.
                default:
                    NewPrice = oldPrice ;   
                    break;
            }
            return NewPrice;
        }
        /// <summary>
        /// 减少金额策略执行
        /// </summary>
        public static bool ExecutePolicyContent_MinusAmount(double exeContent, ArrayList skual,DataTable skutable,double totalskuamount, bool _IsMultiPolicy)
        {
        double policyprice;
        int  count2 ,tmpNum , p;
        DataRow lastrow = null;
            // This guards the share formula below, which divides by totalskuamount; the method
            // returns false and changes no row.
            if (totalskuamount == 0)
            {
                return false;
            }
  
            count2 = skual.Count;
            // tmpNum sums the truncated shares already taken, and p counts the lines changed so
            // far.
            tmpNum = 0;
            p = 0;
            for (int i = 0; i < count2; i++)
            {
                if( p == count2){break;}
                string sku = skual[i].ToString();
                // Each branch breaks out of this row loop once it has applied a share, so only the
                // first eligible row for each entry is changed.
                foreach (DataRow row in skutable.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        // Line values are compared in upper case, and lines with a zero or
                        // negative price are skipped.
                        if (sku.ToUpper() == row["line"].ToString().ToUpper() && double.Parse (row["price"].ToString ()) >0)
                        {
                            if (_IsMultiPolicy) //多品
                            {
                                // The remainder goes to the line reached when p equals count2 - 1.
                                // If fewer lines match than skual holds, the last line changed
                                // takes it after the loop.
                                if (p != count2 - 1)
                                {
                                    // The share is in proportion to the line's amount, cut to a
                                    // whole number: exeContent 10, total 30 and amount 10 give 3,
                                    // leaving 7.
                                    policyprice = (int)(double.Parse(row["amount"].ToString()) * exeContent / totalskuamount);
                                    row["amount"] = double.Parse(row["amount"].ToString()) - policyprice;
                                    tmpNum += (int)policyprice;
                                }
                                else
                                {
                                    // This line takes what the other shares left: with tmpNum 3
                                    // and exeContent 10 it loses 7, so a second line of 20 becomes
                                    // 13 and the total drops by exactly 10.
                                    row["amount"] = double.Parse(row["amount"].ToString()) - (exeContent - tmpNum);
                                }
                                // This keeps fprice and discount in step with the new amount.
                                SetSkuRowAmount(row);  
                                lastrow = row;
                                p++;
                                break;
                            }
                            else   //单品
                            {
                                // In single mode only lines whose fprice still equals price get a
                                // share. A line already reduced is passed over, and the search
                                // goes on to later rows with the same line value.
                                if (double.Parse(row["fprice"].ToString()) == double.Parse(row["price"].ToString()))//原价
                                {
                                    if (p != count2 - 1)
                                    {
                                        policyprice = (int)(double.Parse(row["amount"].ToString()) * exeContent / totalskuamount);
                                        row["amount"] = double.Parse(row["amount"].ToString()) - policyprice;
                                        tmpNum += (int)policyprice;
                                    }
                                    else
                                    {
                                        row["amount"] = double.Parse(row["amount"].ToString()) - (exeContent - tmpNum);
                                    }
                                    SetSkuRowAmount(row);
                                    lastrow = row;
                                    p++;
                                    break;
                                }
                            }
                            
                        }
                    }
                }
            }
            // lastrow is null when no row matched; then no row changes and true is still returned.
            if (p < count2 && lastrow != null)
            {
                lastrow["amount"] = double.Parse(lastrow["amount"].ToString()) - (exeContent - tmpNum);
                SetSkuRowAmount(lastrow);
            }
            return true;
        }
        /// <summary>
        /// 实际金额
        /// </summary>
        public static bool ExecutePolicyContent_SpecialAmount(double exeContent, ArrayList skual, DataTable skutable,bool _IsMultiPolicy)
        {
        double policyprice;
        int tmpNum1, count1, count2;
        double totalskuamount1, exeContent1;
            count2 = skual.Count;

            tmpNum1 = 0;
            count1 = 0;
            totalskuamount1 = 0;
            int i;
            string sku;
            // The first pass sums the amounts of the eligible rows and counts them, using the same
            // matching rules as the second pass.
            for (i = 0; i < count2; i++)//计算SKU总价
            {
                if (count1 == count2)
                {
                    break;
                }
                sku = skual [i].ToString ();
                foreach( DataRow row in skutable.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (sku.ToUpper() == row["line"].ToString().ToUpper() && double.Parse(row["price"].ToString()) > 0)
                        {
                            if (_IsMultiPolicy)//多品
                            {
                                totalskuamount1 += double.Parse(row["amount"].ToString());
                                count1++;
                                break;
                            }
                            else //单品
                            {
                                 if (double.Parse(row["fprice"].ToString()) == double.Parse(row["price"].ToString()))
                                {
                                    totalskuamount1 += double.Parse(row["amount"].ToString());
                                    count1++;
                                    break;
                                 }
                            }
                        }
                    }
                }
            }

            // This is the amount to remove so the eligible lines add up to exeContent: lines of 10
            // and 20 with a target of 24 give 6.
            exeContent1 = totalskuamount1 - exeContent;
            double policydebt = 0;
            // The last eligible line found above takes the remainder.
            tmpNum1 = count1;
            // count1 is reset so it now numbers the rows as the second pass changes them.
            count1 = 0;

            for (i = 0; i < count2; i++)
            {
                if (count1 == count2)
                {
                    break;
                }
                sku = skual [i].ToString ();
                foreach (DataRow row in skutable.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (sku.ToUpper() == row["line"].ToString().ToUpper() && double.Parse(row["price"].ToString()) > 0)
                        {
                            if (_IsMultiPolicy)//多品
                            {
                                if (count1 != tmpNum1 - 1)
                                {
                                    // With the numbers above, the line of 10 loses (int)(10*6/30)
                                    // = 2 and becomes 8.
                                    policyprice=(int)(double.Parse(row["amount"].ToString()) * exeContent1 / totalskuamount1);
                                    row["amount"] = double.Parse(row["amount"].ToString()) - policyprice;
                                    policydebt = policydebt + policyprice;
                                }
                                else
                                {
                                    // The last line loses 6 - 2 = 4, so 20 becomes 16 and the
                                    // lines total 24.
                                    row["amount"] = double.Parse(row["amount"].ToString()) - (exeContent1 - policydebt);
                                }
                                SetSkuRowAmount(row);  
                                count1++;
                                break;
                            }
                            else   //单品
                            {
                                // A row whose fprice differs from price is skipped, and the search
                                // continues with later rows.
                                if( double.Parse ( row["fprice"].ToString())== double.Parse ( row["price"].ToString ()))//原价
                                {
                                    if (count1 != tmpNum1 - 1)
                                    {
                                        policyprice = (int)(double.Parse(row["amount"].ToString()) * exeContent1 / totalskuamount1);
                                       row["amount"] =double.Parse ( row["amount"].ToString()) - policyprice;
                                        policydebt = policydebt + policyprice;
                                    }
                                    else
                                    {
                                        row["amount"]= double.Parse(row["amount"].ToString()) - (exeContent1 - policydebt);		
                                    }
                                    SetSkuRowAmount(row);  
                                    count1++;
                                    break;
                                }    
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// select amount,qty,price,fprice,discount
        /// </summary>
        /// <param name="skurow"></param>
        public static void SetSkuRowAmount(DataRow skurow)
        {
            // qty is read as an integer; a zero quantity sets fprice to 0 instead of dividing.
            if (int.Parse (skurow["qty"].ToString ())==0)
            {
                skurow["fprice"] =0;
            }
            else
            {
                // This is the unit price after the policy: amount 7 and qty 2 give fprice 3.5.
                skurow["fprice"] = double.Parse(skurow["amount"].ToString()) / int.Parse(skurow["qty"].ToString());
            }
            // A zero list price gives a discount of 1.
            if (double.Parse(skurow["price"].ToString()) == 0)
            {
                skurow["discount"] = 1;
            }
            else
            {
                // This is the ratio of actual to list unit price, read back from the fprice just
                // written: fprice 3.5 and price 5 give 0.7.
                skurow["discount"] = double.Parse(skurow["fprice"].ToString()) / double.Parse(skurow["price"].ToString());
            }
        }
        /// <summary>
        /// 获取策略执行内容
        /// </summary>
        public static string GetDisTypeText(int type)
        {
            // Types not listed below return this empty string.
            string typetext=string.Empty ;
            switch(type)
            {
                case (int)PosExeType.Discount:
                    typetext = "打折";
                    break;
                case (int)PosExeType.SpecialPrice:
                    typetext = "特价";
                    break;
                case (int)PosExeType.MinusPrice:
                    typetext = "优惠";
                    break;
                case (int)PosExeType.Exchange:
                    typetext = "换货";
                    break;
            }
            return typetext;
        }
        #endregion
    }
}
