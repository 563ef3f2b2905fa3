/*
 * Member version of single-item pricing. Policies with a member condition are kept only when the
 * condition, narrowed to this card number, holds. The price is then scaled by the card type's
 * TwiceDis or NormalDis. GetSkuNewPrice stores the card type and flags that the CalcNewPrice
 * override reads, so it must run before that override. The bill-date overloads are not overridden,
 * so they use the inherited list that skips member policies but still reach this CalcNewPrice.
 */
using System;
using System.Windows.Forms;
using System.Data;
using pos.ClientLogic;
using pos.ClientDataModel;
using pos.ClientEntity.VipInfo;

namespace pos.ClientEntity.SinglePolicy
{
	/// <summary>
	/// 单品策略（会员）
	/// </summary>
	public class VipSinglePolicy : NormalSinglePolicy
	{
		private string _cardNo = string.Empty;
		protected tc_customerBL myVipObj = new tc_customerBL();//会员信息业务类

        private VipTypeInfo _vtypeinfo = null;
        private bool _IshadPolicy = false;
        private CustomPrint nor = new CustomPrint();
		public VipSinglePolicy(string store,string cardno) : base(store)
		{
			_cardNo=cardno;
		}
		
		protected override DataTable GetSkuPolicyList(string skuText)
		{
            DataSet tmpdataset = new tc_posdiscountData();
			DataTable returnpolicylist =tmpdataset.Tables["tc_posdiscount"];//定义返回的单品策略表

			tc_posdiscountBL  tposobj = new tc_posdiscountBL();
			DataSet orignpolicylist=tposobj.GetDataSinglePolicy(_store);//表中所有单品策略
			if(orignpolicylist==null||orignpolicylist.Tables["tc_posdiscount"].Rows.Count==0)
				return returnpolicylist;

			foreach(DataRow row in orignpolicylist.Tables["tc_posdiscount"].Rows)
			{
				if(row.RowState == DataRowState.Deleted)
					continue;
				if(!SinglePolicyHelp.CheckPolicyValid(row["Datebegin"].ToString(),row["Dateend"].ToString()))
					continue;
			
				string Vipcondition=row["Vipcondition"].ToString().Trim();
				// Policies with an empty member condition apply to every card. Otherwise the
				// condition is limited to this card number before it is checked.
				if(Vipcondition.Length!=0)
				{
					Vipcondition = Vipcondition+" and card_no='"+SinglePolicyHelp.EscapeSqlValue(_cardNo)+"' ";
					if (!myVipObj.CheckVipCondition(Vipcondition))
						continue;
				}

				string Skucondition = row["Skucondition"].ToString();
				Skucondition = Skucondition+" and sku='"+SinglePolicyHelp.EscapeSqlValue(skuText)+"' ";
				if(myskuobj.CheckSkuCondition(Skucondition))
					returnpolicylist.ImportRow(row);
			}
			return returnpolicylist;
		}

		public override double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo, bool Isexepolicy)
		{   
            if (Isexepolicy)//促销捞单据，则单品策略已执行过，不需要再计算单品策略
                return oldPrice;

            DataTable singlepolicylist = GetSkuPolicyList(skuText);
            _hasNormalPolicy = singlepolicylist.Rows.Count > 0;
            // These fields are read later by CalcNewPrice, including through the dialog path.
            _vtypeinfo = vtypeinfo;
            _IshadPolicy = Isexepolicy;
            if (_vtypeinfo != null)
                VIPNormalDis = _vtypeinfo.NormalDis;
            // With no matching policy and a card type present, the NormalDis multiplier applies:
            // 100 with 0.95 gives 95. With no card type, the price is unchanged.
            if (singlepolicylist.Rows.Count <= 0)
            {
                if (_vtypeinfo == null)
                    return oldPrice;

                if (_hasNormalPolicy)
                    oldPrice *= _vtypeinfo.TwiceDis;
                else if (Isexepolicy)//因为捞单据，已便原单据优惠，此处不再优惠
                    oldPrice = oldPrice;
                else
                    oldPrice *= _vtypeinfo.NormalDis;
                return oldPrice;
            }
            else if (singlepolicylist.Rows.Count == 1)  //满足条件的单品策略只有一个，则不需要选择
            {
                return CalcNewPrice(singlepolicylist.Rows[0], skuText, oldPrice);
            }
            else  //多个，则弹出对话框供用户选择
            {
                using (SPChooseForm dlg = new SPChooseForm(singlepolicylist))
                if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedValid == true)
                {
                    double newprice = this.CalcNewPrice(dlg.SelectedRow, skuText, oldPrice);
                    dlg.Close();
                    return newprice;
                }
                return oldPrice;
            }
        }

        /// <summary>
        /// Skipped when Novipdiscount is above 0. Otherwise the policy is applied first and the
        /// card multiplier second.
        /// </summary>
        protected override double CalcNewPrice(DataRow row, string skuText, double oldPrice)
        {
            int novipdis = int.Parse(row["Novipdiscount"].ToString());
            if(novipdis>0)//表示特价商品不允许享受折上折，则直接调用父类的方法计算商品价格
                return base.CalcNewPrice(row, skuText, oldPrice);

            int exestyle = int.Parse(row["Exestyle"].ToString());
            double execontent = double.Parse(row["Execontent"].ToString());

            // Discount 0.8 on 100 gives 80. When a policy matched, TwiceDis 0.9 then gives 72.
            oldPrice = SinglePolicyHelp.ExecutePolicyContent(exestyle, execontent, oldPrice);
            if (_vtypeinfo != null)
            {
                if (_hasNormalPolicy)
                    oldPrice *= _vtypeinfo.TwiceDis;
                else if (_IshadPolicy)
                    oldPrice = oldPrice;
                else
                    oldPrice *= _vtypeinfo.NormalDis;
            }
            return oldPrice;
        }
	}
}
