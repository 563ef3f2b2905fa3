/*
 * Parses one condition text into operators and numbers. A quantity condition gives one operator
 * and an integer, for example "td_saled_dt.qty>=3". An amount condition gives one or two operator
 * and double pairs, split at a comma, for example
 * "td_saled_dt.amount>100,td_saled_dt.amount<=500". All parsing happens in the constructor, and
 * the read-only properties then only report the stored results. The error flags start out true and
 * turn false only once a part has been parsed. Parse failures from int.Parse or Double.Parse are
 * thrown out of the constructor.
 */
using System;
using System.Globalization;

namespace pos.ClientEntity.MultiPolicy
{
	public class SubQtyAmountItem
	{
		private string _qatext = string.Empty;
		/// <summary>
		/// Filled only when the amount text has a non-empty part after the comma, and then it holds
		/// that whole part, prefix included.
		/// </summary>
		private string _qatext1=string.Empty;//后一部分 金额
		private bool _hasqty=false;
		private bool _hasamount=false;
		/// <summary>
		/// Stays true when neither flag is set, or when the text is no longer than the expected
		/// prefix, because then no branch runs.
		/// </summary>
		private bool _iserror=true;
		/// <summary>
		/// Only the second amount part clears this flag, so it stays true for quantity conditions
		/// and for single-part amounts.
		/// </summary>
		private bool _iserror1=true;

		private int _qtyvalue=0;
		private Double _amountvalue=0;
		private QAOperater _curop = QAOperater.None;
		private int _qtyvalue1=0;
		private Double _amountvalue1=0;
		private QAOperater _curop1 = QAOperater.None;
		private SubQtyAmountItem()
		{
		}

		/// <summary>
		/// When both flags are true, the quantity form wins and the amount is never parsed; when
		/// both are false, nothing is parsed.
		/// </summary>
		public SubQtyAmountItem(string qatext, bool isqty, bool isamount)
		{
			_qatext = qatext;
			_hasqty = isqty;
			_hasamount = isamount;

			if(isqty)
				this.ExecQty();
			else if(isamount)
				this.ExecAmount();
		}

		private void ExecQty()
		{
			// 写分解数量的逻辑
			if(_qatext.Length != 0 && _qatext.Length > "td_saled_dt.qty".Length)
			{
				string strTemp = _qatext.Substring("td_saled_dt.qty".Length, _qatext.Length - "td_saled_dt.qty".Length);
				// The two-character operators are tested first because "<>" and "<=" also start
				// with "<", and ">=" starts with ">". Testing them later would misread them as
				// single-character operators.
				if(strTemp.StartsWith("<>"))
				{
					_curop = QAOperater.NotEqual;
					string num = strTemp.Substring(2, (strTemp.Length - 2));
					// int.Parse rejects decimals, so "td_saled_dt.qty>=2.5" throws here rather
					// than setting the error flag.
					_qtyvalue = int.Parse(num);
					_iserror = false;
				}
				else if(strTemp.StartsWith(">="))
				{
					_curop = QAOperater.BigAndEqual;
					string num = strTemp.Substring(2, (strTemp.Length - 2));
					_qtyvalue = int.Parse(num);
					_iserror = false;
				}
				else if(strTemp.StartsWith("<="))
				{
					_curop = QAOperater.SmallAndEqual;
					string num = strTemp.Substring(2, (strTemp.Length - 2));
					_qtyvalue = int.Parse(num);
					_iserror = false;
				}
				else
				{
					if(strTemp.StartsWith("="))
						_curop = QAOperater.Equal;
					else if(strTemp.StartsWith(">"))
						_curop = QAOperater.Bigger;
					else if(strTemp.StartsWith("<"))
						_curop = QAOperater.Smaller;

					// One leading character is removed here, so "td_saled_dt.qty=5" gives Equal
					// with the value 5.
					string num = strTemp.Substring(1, (strTemp.Length - 1));
					_qtyvalue = int.Parse(num);
					_iserror = false;
				}
			}
		}
		private void ExecAmount()
		{
			 string strTemp= string.Empty;
			 string strTemp1= string.Empty;
			 if(_qatext.Length != 0 && _qatext.Length > "td_saled_dt.amount".Length)
			 {
				 // These two empty defaults let the test on index 1 below work when the text has
				 // no comma.
				 string[] reamounttext={string.Empty,string.Empty};
				 if(_qatext.IndexOf(",") >=0)
				 {
					  // Split keeps every comma part, but only the first two are read. Each part
					  // must repeat the 18-character amount prefix, because the prefix is stripped
					  // from each part separately.
					  reamounttext=_qatext.Split(',');
				 }
                 // For ">100,td_saled_dt.amount<=500" written in full, strTemp becomes ">100" and
                 // strTemp1 becomes "<=500".
                 if(reamounttext[1]!=string.Empty)
				 {
					 strTemp = reamounttext[0].Substring("td_saled_dt.amount".Length, reamounttext[0].Length - "td_saled_dt.amount".Length);
                     strTemp1 = reamounttext[1].Substring("td_saled_dt.amount".Length, reamounttext[1].Length - "td_saled_dt.amount".Length);
				 }else
				 {
					 strTemp = _qatext.Substring("td_saled_dt.amount".Length, _qatext.Length - "td_saled_dt.amount".Length);
				 }

				 if(strTemp.StartsWith("<>"))
				 {
					 _curop = QAOperater.NotEqual;
					 string num = strTemp.Substring(2, (strTemp.Length - 2));
					 // The invariant culture makes "12.5" parse the same way under any regional
					 // setting.
					 _amountvalue = Double.Parse(num, CultureInfo.InvariantCulture);
					 _iserror = false;
				 }
				 else if(strTemp.StartsWith(">="))
				 {
					 _curop = QAOperater.BigAndEqual;
					 string num = strTemp.Substring(2, (strTemp.Length - 2));
					 _amountvalue = Double.Parse(num, CultureInfo.InvariantCulture);
					 _iserror = false;
				 }
				 else if(strTemp.StartsWith("<="))
				 {
					 _curop = QAOperater.SmallAndEqual;
					 string num = strTemp.Substring(2, (strTemp.Length - 2));
					 _amountvalue = Double.Parse(num, CultureInfo.InvariantCulture);
					 _iserror = false;
				 }
				 else
				 {
					 if(strTemp.StartsWith("="))
						 _curop = QAOperater.Equal;
					 else if(strTemp.StartsWith(">"))
						 _curop = QAOperater.Bigger;
					 else if(strTemp.StartsWith("<"))
						 _curop = QAOperater.Smaller;

					 string num = strTemp.Substring(1, (strTemp.Length - 1));
					 _amountvalue = Double.Parse(num, CultureInfo.InvariantCulture);
					 _iserror = false;
				 }

				 // The second part is read with the same operator order into the fields ending in
				 // 1, so the example above gives SmallAndEqual with 500.
				 if(reamounttext[1]!=string.Empty )
				 {
					 _qatext1 = reamounttext[1];
					 if(strTemp1.StartsWith("<>"))
					 {
						 _curop1 = QAOperater.NotEqual;
						 string num = strTemp1.Substring(2, (strTemp1.Length - 2));
						 _amountvalue1 = Double.Parse(num, CultureInfo.InvariantCulture);
						 _iserror1 = false;
					 }
					 else if(strTemp1.StartsWith(">="))
					 {
						 _curop1 = QAOperater.BigAndEqual;
						 string num = strTemp1.Substring(2, (strTemp1.Length - 2));
						 _amountvalue1 = Double.Parse(num, CultureInfo.InvariantCulture);
						 _iserror1 = false;
					 }
					 else if(strTemp1.StartsWith("<="))
					 {
						 _curop1 = QAOperater.SmallAndEqual;
						 string num = strTemp1.Substring(2, (strTemp1.Length - 2));
						 _amountvalue1 = Double.Parse(num, CultureInfo.InvariantCulture);
						 _iserror1 = false;
					 }
					 else
					 {
						 if(strTemp1.StartsWith("="))
							 _curop1 = QAOperater.Equal;
						 else if(strTemp1.StartsWith(">"))
							 _curop1 = QAOperater.Bigger;
						 else if(strTemp1.StartsWith("<"))
							 _curop1 = QAOperater.Smaller;

						 string num = strTemp1.Substring(1, (strTemp1.Length - 1));
						 _amountvalue1 = Double.Parse(num, CultureInfo.InvariantCulture);
						 _iserror1 = false;
					 }
				 }
			 }
		}


		
		public String QtyAmountText
		{
			get{return _qatext;}
		}
		public Int32 QtyValue
		{
			get{return _qtyvalue;}
		}
		public Double AmountValue
		{
			get{return _amountvalue;}
		}
		public QAOperater CurOperator
		{
			get{return _curop;}
		}
		public bool IsError
		{
			get{return _iserror;}
		}

		//Amount 1
		public String QtyAmountText1
		{
			get{return _qatext1;}
		}
		public Int32 QtyValue1
		{
			get{return _qtyvalue1;}
		}
		public Double AmountValue1
		{
			get{return _amountvalue1;}
		}
		public QAOperater CurOperator1
		{
			get{return _curop1;}
		}
		public bool IsError1
		{
			get{return _iserror1;}
		}
	}
}
