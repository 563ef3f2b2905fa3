/*
 * Prices a SKU by the single-item policies stored for the store. GetSkuNewPrice loads the matching
 * TDefPosDisSku rows for the bill date, or for the current time, and records in _hasNormalPolicy
 * whether any matched. If none match it keeps the old price, if one matches it applies that row,
 * and if several match it asks the cashier to pick one in SPChooseForm. CalcNewPrice applies the
 * chosen row's discount, special price or price cut, then the VIP second discount unless the row
 * opts out.
 */
using System;
using System.Data;
using System.Windows.Forms;

using pos.ClientLogic;
using pos.ClientEntity.SinglePolicy;
using pos.ClientEntity.VipInfo;
using pos.ClientDataModel;

namespace pos.ClientEntity.AddSinglePolicy
{
	/// <summary>
	/// 普通单品策略
	/// </summary>
	public class NormalAddSinglePolicy : AddSinglePolicyBase
	{

		public NormalAddSinglePolicy()
		{
		}

		public NormalAddSinglePolicy(string store)
		{
			_store = store;
		}

		/// <summary>
		/// 取得对应sku有效的单品策略
		/// </summary>
		/// <param name="skuText"></param>
		/// <param name="billdate"></param>
		/// <returns></returns>
		protected override DataTable GetSkuPolicyList(string skuText, string billdate)
		{
			// The rows go into a fresh typed table, so the caller gets a table even when nothing
			// matches. GetSkuNewPrice relies on this when it reads Rows.Count.
			DataSet dsdis = new TDefPosDisSkuData();
			DataTable dtdis = dsdis.Tables["TDefPosDisSku"];

			TDefPosDisSkuBL defposdisskuBl = new TDefPosDisSkuBL();
			DataSet ds = defposdisskuBl.GetDataByProCondition(_store, skuText, billdate);

			if(ds ==null || ds.Tables["TDefPosDisSku"].Rows.Count == 0)
				return dtdis;

			foreach(DataRow dr in ds.Tables["TDefPosDisSku"].Rows)
			{
				// Rows marked deleted are skipped, so only live policies reach the pricing step.
				if(dr.RowState != DataRowState.Deleted)
					dtdis.ImportRow(dr);
			}

			return dtdis;
		}


		protected override DataTable GetSkuPolicyList(string skuText)
		{
			DataSet dsdis = new TDefPosDisSkuData();
			DataTable dtdis = dsdis.Tables["TDefPosDisSku"];

			TDefPosDisSkuBL defposdisskuBl = new TDefPosDisSkuBL();
			// The current time is used as the bill date, formatted in the local culture's default
			// string form.
			DataSet ds = defposdisskuBl.GetDataByProCondition(_store, skuText, DateTime.Now.ToString());

			if(ds ==null || ds.Tables["TDefPosDisSku"].Rows.Count == 0)
				return dtdis;

			foreach(DataRow dr in ds.Tables["TDefPosDisSku"].Rows)
			{
				if(dr.RowState != DataRowState.Deleted)
					dtdis.ImportRow(dr);
			}

			return dtdis;
		}

		/// <summary>
		/// 取当前sku符合的策略, 返回该sku适用该策略后的新价格
		/// </summary>
		/// <param name="skuText"></param>
		/// <returns></returns>
		public override double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo)
		{
			DataTable dtdiss = this.GetSkuPolicyList(skuText);
			// The flag is set before any pricing, so HasNormalPolicy reflects this lookup even
			// when the cashier cancels the choice.
			this._hasNormalPolicy = dtdiss.Rows.Count > 0;
			if (dtdiss.Rows.Count == 0)
				return oldPrice;
			else if (dtdiss.Rows.Count == 1)
				return this.CalcNewPrice(dtdiss.Rows[0], skuText,  oldPrice, vtypeinfo);
			else
			{
				// With two or more matches the cashier picks one. Cancelling, or a selection the
				// form reports as not valid, leaves the old price unchanged.
				using (SPChooseForm spform = new SPChooseForm(dtdiss, 1))
				if (spform.ShowDialog() == DialogResult.OK && spform.SelectedValid)
				{
					double tempPrice = this.CalcNewPrice(spform.SelectedRow, skuText, oldPrice, vtypeinfo);
					spform.Close();
					return tempPrice;
				}
				else
					return oldPrice;
			}
		}

		/// <summary>
		/// 取当前sku符合的策略, 返回该sku适用该策略后的新价格
		/// </summary>
		/// <param name="skuText"></param>
		/// <returns></returns>
		public override double GetSkuNewPrice(string skuText, double oldPrice, VipTypeInfo vtypeinfo, string billdate)
		{
			DataTable dtdiss = this.GetSkuPolicyList(skuText, billdate);
			this._hasNormalPolicy = dtdiss.Rows.Count > 0;
			if (dtdiss.Rows.Count == 0)
				return oldPrice;
			else if (dtdiss.Rows.Count == 1)
				return this.CalcNewPrice(dtdiss.Rows[0], skuText,  oldPrice, vtypeinfo);
			else
			{
				using (SPChooseForm spform = new SPChooseForm(dtdiss, 1))
				if (spform.ShowDialog() == DialogResult.OK && spform.SelectedValid)
				{
					double tempPrice = this.CalcNewPrice(spform.SelectedRow, skuText, oldPrice, vtypeinfo);
					spform.Close();
					return tempPrice;
				}
				else
					return oldPrice;
			}
		}
		/// <summary>
		/// 计算一个行活动的策略, 返回该sku适用该策略后的新价格
		/// </summary>
		/// <param name="row"></param>
		/// <param name="skuText"></param>
		/// <param name="oldPrice"></param>
		/// <returns></returns>
		protected virtual double CalcNewPrice(DataRow row, string skuText, double oldPrice, VipTypeInfo vtypeinfo)
		{
			// These three fields are parsed from text, so an empty or non-numeric value throws
			// before any price is computed.
			int int_novipdisc = int.Parse(row["novipdisc"].ToString());
			int int_exetype = int.Parse(row["exetype"].ToString());
			double dbl_execontent = double.Parse(row["execontent"].ToString());

			// Any exetype other than these three leaves the price as it was. For example, with
			// oldPrice 100 and execontent 0.8, Discount gives 80, SpecialPrice gives 0.8 and
			// MinusPrice gives 99.2.
			if (int_exetype == (int)SinglePolicyHelp.PosExeType.Discount)//折扣额为负数时，程序也应该支持正常运算
				oldPrice = double.Parse(oldPrice.ToString()) * double.Parse(dbl_execontent.ToString());
			if (int_exetype == (int)SinglePolicyHelp.PosExeType.SpecialPrice)
				oldPrice = dbl_execontent;
			if (int_exetype == (int)SinglePolicyHelp.PosExeType.MinusPrice)
				oldPrice = oldPrice - dbl_execontent;

			// The VIP second discount multiplies the policy price unless there is no VIP or the
			// row sets novipdisc to 1. For example, 80 with TwiceDis 0.9 gives 72.
			if (vtypeinfo != null)
			{
				if (int_novipdisc != 1)
				{
					oldPrice = oldPrice * vtypeinfo.TwiceDis;
				}
			}

			return oldPrice;
		}
	}

}
