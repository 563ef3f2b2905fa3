/*
 * Static helpers for single-item policies: an inclusive date-window check, applying a policy type
 * to a price, its display text, and quote escaping for condition text.
 */
using System;
using System.Windows.Forms;
using pos.ClientLogic;
using pos.ClientDataModel;

namespace pos.ClientEntity.SinglePolicy
{
	/// <summary>
	/// 单品策略辅助类
	/// </summary>
	public class SinglePolicyHelp
	{
		// 促销方式类
		//Discount 折扣
		//SpecialPrice 特价
		//MinusPrice Minus方式促销活动
		//Exchange 换货
		public enum PosExeType
		{
			/// <summary>
			/// These values match the integers read from the Exestyle column.
			/// </summary>
			Discount = 1,
			SpecialPrice = 2, 
			MinusPrice = 3,
			Exchange = 4
		}
		private SinglePolicyHelp()
		{
		}
		static SinglePolicyHelp()
        {
        }
		private static string ReturnParmSkuCondition(string skuCondition)
		{
			return skuCondition+" and Sku=@Sku";
		}	
		private static string MakeParmSkuCondition(ref string skuCondition)
		{
			skuCondition = skuCondition+" and Sku=@Sku";
			return skuCondition;
		}

		internal static string EscapeSqlValue(string value)
		{
			// Doubling quotes keeps a value such as O'Neil inside its quoted literal as O''Neil.
			// Null becomes an empty string.
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		public static bool CheckPolicyValid(string dateBegin,string dateEnd)
		{
			// DateTime.Parse uses the current culture and throws on empty or malformed text. Both
			// ends of the window are inclusive.
			DateTime dBegin = DateTime.Parse(dateBegin);
			DateTime dEnd = DateTime.Parse(dateEnd);
			
			if (dBegin<=DateTime.Now && DateTime.Now<=dEnd)
				return true;
			else
				return false;
		}

        /// <summary>
        /// On an old price of 200: Discount 0.9 gives 180, SpecialPrice 150 gives 150, MinusPrice
        /// 30 gives 170, Exchange gives 0, and any other type returns 200.
        /// </summary>
        public static double ExecutePolicyContent(int type, double exeContent, double oldPrice)
        {
            double newPrice = 0;
            switch (type)
            {
                case (int)PosExeType.Discount: //折扣
                    newPrice = oldPrice * exeContent;
                    break;
                case (int)PosExeType.SpecialPrice: //特价
                    newPrice = exeContent;
                    break;
                case (int)PosExeType.MinusPrice: //优惠
                    newPrice = oldPrice - exeContent;
                    break;
                case (int)PosExeType.Exchange: //换货
                    break;
                default:
                    newPrice = oldPrice;
                    break;
            }
            return newPrice;
        }

        /// <summary>
        /// Types outside the enum return an empty string.
        /// </summary>
        public static string GetDisTypeText(int type)
        {
            string retValue = "";
            switch (type)
            {
                case (int)PosExeType.Discount: //折扣
                    retValue = "打折";
                    break;
                case (int)PosExeType.SpecialPrice: //特价
                    retValue =  "特价";
                    break;
                case (int)PosExeType.MinusPrice: //优惠
                    retValue = "优惠";
                    break;
                case (int)PosExeType.Exchange: //换货
                    retValue =  "换货";
                    break;
            }
            return retValue;
        }

	}
}
