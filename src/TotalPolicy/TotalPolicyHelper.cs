/*
 * Static helpers for whole-order pricing: a date-window test, a per-price rule for discount and
 * special price, an amount split that spreads a fixed reduction across covered lines, and a label
 * lookup for policy types. The split rewrites each covered row's amount and then rederives fprice
 * and discount through SetSkuRowAmount. The special-price path reuses it by turning the target
 * total into a reduction.
 */
using System;
using System.Data;
using System.Collections;

using pos.ClientDataModel;
using pos.ClientLogic;
using pos.ClientConfig;

namespace pos.ClientEntity.TotalPolicy
{
    public class TotalPolicyHelper
    {
        static TotalPolicyHelper()
        { }

        /// <summary>
        /// 判断是否在有效期之内
        /// </summary>
        /// <param name="dateBegin">开始日期</param>
        /// <param name="dateEnd">结束日期</param>
        /// <returns>是否有效</returns>
        public static bool CheckPolicyValid(string dateBegin, string dateEnd)
        {
            DateTime dtBegin = DateTime.Parse(dateBegin);
            DateTime dtEnd = DateTime.Parse(dateEnd);
            // Both ends are inclusive; DateTime.Parse throws on unreadable text, and a date-only
            // end value parses as midnight at the start of that day.
            if (dtBegin <= DateTime.Now && DateTime.Now <= dtEnd)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 执行策略动作
        /// </summary>
        /// <param name="type">策略类型，打折、特价、优惠、换货</param>
        /// <param name="exeContent">执行内容</param>
        /// <param name="oldPrice">原始价格</param>
        /// <returns></returns>
        public static double ExecutePolicyContent(int type, double exeContent, double oldPrice)
        {
            double curprice = 0.00;
            // MinusPrice falls to the default and keeps the old price, and Exchange yields 0.
            switch (type)
			{
				// 打折
                case (int)PosExeType.Discount:
					{
						curprice = oldPrice*exeContent;
						break;
					}
				// 特价
				case (int)PosExeType.SpecialPrice:
					{
						curprice = exeContent;
						break;
					}
				// 换货
				case (int)PosExeType.Exchange:
					{
						break;
					}
				// 默认
				default:
					curprice = oldPrice;
					break;
			}
			return curprice;
        }

        /// <summary>
        /// 整单启用的优惠
        /// </summary>
        /// <param name="exeContent"></param>
        /// <param name="skual">策略命中的商品行</param>
        /// <returns></returns>
        public static bool ExecutePolicyContent_MinusAmount(double exeContent, DataTable skutable, double totalskuamount, ArrayList skual)
        {
            // A zero covered total would divide by zero below; returning false leaves every row
            // unchanged.
            if(totalskuamount == 0) // 防止出错
            {
                return false;
            }
            
			// 带dr.line 的优惠价格，最后计算剩余金额， 并造成重新计算价格参数
			ArrayList lineal = new ArrayList();
			// 获取数据列表：只取策略命中的行
			foreach (DataRow saledr in skutable.Rows)
				if (saledr.RowState != DataRowState.Deleted && skual.Contains(saledr["line"].ToString()))
					lineal.Add(saledr["line"]);

			// Lines are collected in table row order, so the last collected line is the one that
			// takes the remainder.
			int lcount = lineal.Count;
			// 优惠价格
			double tempminusamount = 0.00;
			int mi = 0;
			for (int i = 0; i < lcount; i++)
			{
				if (mi == lcount)
				break;
				string templine = lineal[i].ToString();
				// 循环行
				foreach (DataRow dr in skutable.Rows)
				{
					if (dr.RowState == DataRowState.Deleted)continue;
					// Line keys are matched case-insensitively, and only the first live row with
					// that key is changed.
					if (templine.ToUpper() == dr["line"].ToString().ToUpper())
					{
						// 按比例计算减少部分，舍去小数，最后行补加上，防止出现小数
						if (mi != lcount-1)
						{
							int tempminus = (int)((double.Parse(dr["amount"].ToString()) * exeContent)/ totalskuamount);
							dr["amount"] = double.Parse(dr["amount"].ToString()) - tempminus;
							tempminusamount = tempminusamount + tempminus;
						}
						else
						{
							dr["amount"] = double.Parse(dr["amount"].ToString()) - (exeContent - tempminusamount);
						}
						SetSkuRowAmount(dr);
						mi++;
						break;
					}
				}
			}
            return true;
        }

        /// <summary>
        /// 整单启用的特价，特价部分不变，用原来的总和减去该优惠价格，得到优惠金额，然后执行优惠操作
        /// </summary>
        /// <param name="exeContent"></param>
        /// <param name="skutable"></param>
        /// <param name="totalskuamount"></param>
        /// <param name="skual">策略命中的商品行</param>
        /// <returns></returns>
        public static bool ExecutePolicyContent_SpecialAmount(double exeContent, DataTable skutable, double totalskuamount, ArrayList skual)
        {
            // The reduction is the covered total minus the target, so the covered lines end up
            // summing to exeContent. Example: a covered total of 200 and a special price of 150
            // split a reduction of 50; a target above the total gives a negative reduction, which
            // raises the amounts.
            return ExecutePolicyContent_MinusAmount(totalskuamount - exeContent, skutable, totalskuamount, skual);
        }

        #region 工具类函数
        //根据内容、数量 更新总价与折扣
        /// <summary>
        /// 按照规则设置 商品行折扣、总价
        /// </summary>
        /// <param name="skurow">商品行</param>
        public static void SetSkuRowAmount(DataRow skurow)
        {
			// Works back from amount: fprice is amount divided by qty, or 0 when qty is 0, then
			// discount is fprice over price, or 1 when price is 0. Example: amount 59, qty 2 and
			// price 35 give fprice 29.5 and discount about 0.843.
			if(int.Parse(skurow["qty"].ToString()) == 0)
				skurow["fprice"] = 0;
			else
				skurow["fprice"] = double.Parse(skurow["amount"].ToString()) / int.Parse(skurow["qty"].ToString());
			if(double.Parse(skurow["price"].ToString()) == 0)
				skurow["discount"] = 1;
			else
				skurow["discount"] = double.Parse(skurow["fprice"].ToString()) / double.Parse(skurow["price"].ToString());
        }

        /// <summary>
        /// 获取策略类型文本
        /// </summary>
        /// <param name="type">策略编码值</param>
        /// <returns>策略名称</returns>
        public static string GetDisTypeText(int type)
        {
            string txt = string.Empty;
            // Codes outside the four policy types return string.Empty.
            switch (type)
            {
                case (int)PosExeType.Discount:
                    txt = "打折";
                    break;
                case (int)PosExeType.SpecialPrice:
                    txt = "特价";
                    break;
                case (int)PosExeType.MinusPrice:
                    txt = "优惠";
                    break;
                case (int)PosExeType.Exchange:
                    txt = "换货";
                    break;
            }
            return txt;
        }

        #endregion
    }
}
