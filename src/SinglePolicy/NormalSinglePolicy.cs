/*
 * Selects single-item price policies for one store and SKU, then applies them. Rows that are out
 * of date, carry a member condition, or fail the SKU condition check are dropped. No match keeps
 * the old price, one match is applied directly, and several matches open a dialog so the user can
 * pick one. The overloads with a bill date differ only in passing that date to the policy query.
 * Each price call records in _hasNormalPolicy whether any policy matched.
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
	/// 单品策略（普通）
	/// </summary>
	public class NormalSinglePolicy : SinglePolicyBase
	{
        /// <summary>
        /// This object is also used by the member subclass to test SKU conditions.
        /// </summary>
        protected tc_skuBL myskuobj = new tc_skuBL();//sku业务类

		protected NormalSinglePolicy()
		{
		}
		public NormalSinglePolicy(string store)
		{
			_store=store;
		}

		protected override DataTable GetSkuPolicyList(string skuText)
		{
            // The result table comes from the same typed dataset schema, so ImportRow fits and
            // callers always get a table, never null.
            DataSet tmpdataset = new tc_posdiscountData();
			DataTable returnpolicylist =tmpdataset.Tables["tc_posdiscount"];//定义返回的单品策略表
			
			tc_posdiscountBL  tposobj = new tc_posdiscountBL();
			DataSet orignpolicylist=tposobj.GetDataSinglePolicy(this._store);//表中所有单品策略
			if(orignpolicylist==null||orignpolicylist.Tables["tc_posdiscount"].Rows.Count==0)
				return returnpolicylist;
			
			foreach(DataRow row in orignpolicylist.Tables["tc_posdiscount"].Rows)
			{
				// Fields of a deleted row cannot be read, so such rows are skipped before any
				// field access.
				if(row.RowState == DataRowState.Deleted)
					continue;
				// The window is checked against the current time, not against a bill date.
				if(!SinglePolicyHelp.CheckPolicyValid(row["Datebegin"].ToString(),row["Dateend"].ToString()))
					continue;
			
				string Vipcondition=row["Vipcondition"].ToString().Trim();
				// Rows with any member condition are left to the member subclass.
				if(Vipcondition.Length!=0)
					continue;

				
				string Skucondition = row["Skucondition"].ToString();
                //防止条件中带换行符，程序报错
                Skucondition = Skucondition.Replace(@"\", "");
				// The SKU is escaped and added as an extra clause. For the condition "brand='A'"
				// and the SKU X'Y, the text becomes "brand='A' and sku='X''Y' ".
				Skucondition = Skucondition+" and sku='"+SinglePolicyHelp.EscapeSqlValue(skuText)+"' ";
				if(myskuobj.CheckSkuCondition(Skucondition))
					returnpolicylist.ImportRow(row);
			}
			return returnpolicylist;
		}
		protected override DataTable GetSkuPolicyList(string skuText, string billdate)
		{
            DataSet tmpdataset = new tc_posdiscountData();
			DataTable returnpolicylist =tmpdataset.Tables["tc_posdiscount"];//定义返回的单品策略表
			
			tc_posdiscountBL  tposobj = new tc_posdiscountBL();
			DataSet orignpolicylist=tposobj.GetDataSinglePolicy(this._store, billdate);//表中所有单品策略
			if(orignpolicylist==null||orignpolicylist.Tables["tc_posdiscount"].Rows.Count==0)
				return returnpolicylist;
			
			foreach(DataRow row in orignpolicylist.Tables["tc_posdiscount"].Rows)
			{
				if(row.RowState == DataRowState.Deleted)
					continue;
				if(!SinglePolicyHelp.CheckPolicyValid(row["Datebegin"].ToString(),row["Dateend"].ToString()))
					continue;
			
				string Vipcondition=row["Vipcondition"].ToString().Trim();
				if(Vipcondition.Length!=0)
					continue;

				
				string Skucondition = row["Skucondition"].ToString();
				Skucondition = Skucondition+" and sku='"+SinglePolicyHelp.EscapeSqlValue(skuText)+"' ";
				if(myskuobj.CheckSkuCondition(Skucondition))
					returnpolicylist.ImportRow(row);
			}
			return returnpolicylist;
		}
		public override double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo, bool Isexepolicy)
		{
			// A true flag returns the price at once and leaves _hasNormalPolicy at its previous
			// value.
			if(Isexepolicy)
				return oldPrice;
			DataTable singlepolicylist = GetSkuPolicyList(skuText);
			// The flag is set before branching, so it reflects the match count even when the
			// dialog is cancelled.
			_hasNormalPolicy = singlepolicylist.Rows.Count>0;
			if(singlepolicylist.Rows.Count<=0)
				return oldPrice;
			else if(singlepolicylist.Rows.Count==1)  //满足条件的单品策略只有一个，则不需要选择
				return CalcNewPrice(singlepolicylist.Rows[0],skuText,oldPrice);
			else  //多个，则弹出对话框供用户选择
			{
				// Both OK and SelectedValid are needed. Cancelling, or pressing OK on an empty
				// grid, keeps the old price.
				using (SPChooseForm dlg = new SPChooseForm(singlepolicylist))
                if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedValid == true)
				{
					double newprice = this.CalcNewPrice(dlg.SelectedRow,skuText,oldPrice);
					dlg.Close();
					return newprice;
				}
				return oldPrice;
			}
		}
		public override double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo, bool Isexepolicy, string billdate)
		{
			if(Isexepolicy)
				return oldPrice;
			DataTable singlepolicylist = GetSkuPolicyList(skuText, billdate);
			_hasNormalPolicy = singlepolicylist.Rows.Count>0;
			if(singlepolicylist.Rows.Count<=0)
				return oldPrice;
			else if(singlepolicylist.Rows.Count==1)  //满足条件的单品策略只有一个，则不需要选择
				return CalcNewPrice(singlepolicylist.Rows[0],skuText,oldPrice);
			else  //多个，则弹出对话框供用户选择
			{
				using (SPChooseForm dlg = new SPChooseForm(singlepolicylist))
                if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedValid == true)
				{
					double newprice = this.CalcNewPrice(dlg.SelectedRow,skuText,oldPrice);
					dlg.Close();
					return newprice;
				}
				return oldPrice;
			}
		}

		/// <summary>
		/// For example, Exestyle 1 (discount) with Execontent 0.8 on 100 gives 80. Both fields
		/// throw if they hold text that is not a number. The member subclass overrides this method.
		/// </summary>
		protected virtual double CalcNewPrice(DataRow row,string skuText,double oldPrice)
		{
			int exestyle = int.Parse(row["Exestyle"].ToString());
			double execontent = double.Parse(row["Execontent"].ToString());
		
			oldPrice=SinglePolicyHelp.ExecutePolicyContent(exestyle,execontent,oldPrice);
			return oldPrice;
		}
	}
}
