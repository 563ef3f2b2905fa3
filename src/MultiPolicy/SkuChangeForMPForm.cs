/*
 * A scanning dialog for redemption items. Each code entered is optionally converted by the
 * box-code and suffix-extension helpers and then checked against one or more '|'-separated SQL
 * condition fragments through tc_skuBL. A match is looked up with InputSku and appended as a
 * one-unit row to a private copy of the caller's DataSet, which RetData returns. Up to four slot
 * counters, shown in label6, label5, label7 and label8, record how many units of each distinct
 * code were taken, and countt selects the current slot. OK closes the dialog only after a scan has
 * set _ischok.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using pos.ClientLogic;


namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// 换购商品
	/// </summary>
	public class SkuChangeForMPForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox tbSku;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label lblStyle;
		private System.Windows.Forms.Label lblClr;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.Label lblAmount;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// 分类扩展条码信息
		/// </summary>
		protected System.Collections.SortedList  _arrSkuExt ;


		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label lblDicount;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Private copy of the caller's DataSet. AddRowData appends rows to its td_saled_dt table,
		/// and the caller sees them only by reading RetData.
		/// </summary>
		private System.Data.DataSet _data = null ;
		private string _storeid  = string.Empty ;
		private string _inskucon = string.Empty;
		private string skucondition = string.Empty;
		private int _skuExt = 0 ;
		private double	newpricet = 0;
		private string first=string.Empty;
		private string second=string.Empty;
		private string third=string.Empty;
		private string fourth=string.Empty;
		/// <summary>
		/// Codes stored in slots 1 to 3 by writeSku; skuNum compares each new scan with them to
		/// detect repeats.
		/// </summary>
		private string firstNum=string.Empty;
		private string secondNum=string.Empty;
		private string thirdNum=string.Empty;
		private string fourthNum=string.Empty;
		//条码分类后缀扩展
		protected bool _IsSkuOut=false;//条码编码外箱扩展
		protected int  _intSkuExt =0; //条码编码与条码分类一致的扩展数
		private pos.ClientLogic.tc_skuBL  tcskuobj = new pos.ClientLogic.tc_skuBL();
		/// <summary>
		/// Set when a scan passes lookup or hits a quantity limit. Each Enter clears it first, and
		/// btnOk_Click keeps the form open while it is false.
		/// </summary>
		bool _ischok = false ;
		private int count=0;
		/// <summary>
		/// Current slot, starting at 1. It selects which counter txtCountSku increments and which
		/// price label clearSlotPrice resets.
		/// </summary>
		private int countt=1;
		/// <summary>
		/// Per-slot redeemed quantities for slots 1 to 4, shown as text in label6, label5, label7
		/// and label8.
		/// </summary>
		private int countA=0;
		private int countB=0;
		private int countC=0;
		private int countD=0;
		/// <summary>
		/// Set to "no" when a condition query returns nothing and to "yes" when one matches; after
		/// the loop, "no" means no condition covered the code.
		/// </summary>
		private string isexist = string.Empty;
		/// <summary>
		/// Set to "yes" by skuNum when a scan matches a stored slot code; while it is "yes",
		/// txtCountSku is skipped so that unit is not counted a second time.
		/// </summary>
		private string isrepeated=string.Empty;
		/// <summary>
		/// Value read by the condition query. It is used as the price of the redeemed row and,
		/// after rounding by Convert.ToInt32, as the per-slot quantity limit.
		/// </summary>
		private double	newprice =0;
		private string	ttempstrTwo=string.Empty;
		private string	ttempstr=string.Empty;
		private string	skuCount=string.Empty;
public SkuChangeForMPForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		public SkuChangeForMPForm( System.Data.DataSet indata , string store, string inskucondition) : this()
		{
			_data = indata.Copy() ;
			_storeid = store ;
			_inskucon = inskucondition;
		
		}

		public SkuChangeForMPForm( System.Data.DataSet indata , string store, string inskucondition, int skuExt ) : this()
		{
			_data = indata.Copy() ;
			_storeid = store ;
			_inskucon = inskucondition;
			_skuExt      = skuExt ;
		}

		public SkuChangeForMPForm( System.Data.DataSet indata , string store, string inskucondition, int skuExt , string name ) : this()
		{
			_data = indata.Copy() ;
			_storeid = store ;
			_inskucon = inskucondition;
			_skuExt      = skuExt ;
			lblTitle.Text = name;
		
		}
		/// <summary>
		/// SkuExt:SKU扩展
		/// </summary>
		/// <param name="IsSkuOut">是否外箱条码</param>
		/// <param name="intSkuExt">与条码分类代码位数一致的扩展数</param>
		/// <param name="arrSkuExt">与条码分类代码位数不一致的扩展数</param>
        public SkuChangeForMPForm(DataSet indata, string store, string inskucondition, int skuExt, string name,
                                  bool IsSkuOut, int intSkuExt, SortedList arrSkuExt) : this()
		{
			_data = indata.Copy() ;
			_storeid = store ;
			_inskucon = inskucondition;
			_skuExt      = skuExt ;
			lblTitle.Text = name;

			_IsSkuOut=IsSkuOut;
			_intSkuExt=intSkuExt;
			_arrSkuExt=arrSkuExt;		
		}

		/// <summary>
		/// Returns the copied DataSet with any redemption rows added during scanning.
		/// </summary>
		public System.Data.DataSet RetData{
			get{return _data ;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.tbSku = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblStyle = new System.Windows.Forms.Label();
			this.lblClr = new System.Windows.Forms.Label();
			this.lblSize = new System.Windows.Forms.Label();
			this.lblAmount = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.lblDicount = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// tbSku
			// 
			this.tbSku.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.tbSku.Location = new System.Drawing.Point(112, 40);
			this.tbSku.MaxLength = 25;
			this.tbSku.Name = "tbSku";
			this.tbSku.Size = new System.Drawing.Size(192, 21);
			this.tbSku.TabIndex = 0;
			this.tbSku.Text = "";
			this.tbSku.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbSku_KeyPress);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 23);
			this.label1.TabIndex = 111;
			this.label1.Text = "换购商品：";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(80, 264);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "确定";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(192, 264);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "取消";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblStyle
			// 
			this.lblStyle.Location = new System.Drawing.Point(120, 80);
			this.lblStyle.Name = "lblStyle";
			this.lblStyle.Size = new System.Drawing.Size(136, 23);
			this.lblStyle.TabIndex = 113;
			this.lblStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblClr
			// 
			this.lblClr.Location = new System.Drawing.Point(120, 144);
			this.lblClr.Name = "lblClr";
			this.lblClr.Size = new System.Drawing.Size(136, 23);
			this.lblClr.TabIndex = 115;
			this.lblClr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSize
			// 
			this.lblSize.Location = new System.Drawing.Point(120, 184);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(136, 23);
			this.lblSize.TabIndex = 117;
			this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAmount
			// 
			this.lblAmount.Location = new System.Drawing.Point(120, 224);
			this.lblAmount.Name = "lblAmount";
			this.lblAmount.Size = new System.Drawing.Size(136, 23);
			this.lblAmount.TabIndex = 119;
			this.lblAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(24, 80);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(88, 23);
			this.label9.TabIndex = 118;
			this.label9.Text = "金额：";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(40, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(288, 24);
			this.lblTitle.TabIndex = 120;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 144);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 23);
			this.label2.TabIndex = 121;
			this.label2.Text = "金额：";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 184);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 23);
			this.label3.TabIndex = 122;
			this.label3.Text = "金额：";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 224);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 23);
			this.label4.TabIndex = 123;
			this.label4.Text = "金额：";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(264, 144);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 23);
			this.label5.TabIndex = 124;
			this.label5.Text = "0";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(264, 80);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(72, 23);
			this.label6.TabIndex = 125;
			this.label6.Text = "0";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(264, 184);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 23);
			this.label7.TabIndex = 126;
			this.label7.Text = "0";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(264, 232);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(72, 23);
			this.label8.TabIndex = 127;
			this.label8.Text = "0";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(24, 112);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(88, 23);
			this.label10.TabIndex = 129;
			this.label10.Text = "折扣：";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDicount
			// 
			this.lblDicount.Location = new System.Drawing.Point(120, 112);
			this.lblDicount.Name = "lblDicount";
			this.lblDicount.Size = new System.Drawing.Size(136, 23);
			this.lblDicount.TabIndex = 128;
			this.lblDicount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SkuChangeForMPForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 14);
			this.ClientSize = new System.Drawing.Size(368, 304);
			this.ControlBox = false;
			this.Controls.Add(this.label10);
			this.Controls.Add(this.lblDicount);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblAmount);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.lblSize);
			this.Controls.Add(this.lblClr);
			this.Controls.Add(this.lblStyle);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbSku);
			this.Font = new System.Drawing.Font("宋体", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "SkuChangeForMPForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "换购商品";
			this.Load += new System.EventHandler(this.SkuChangeForMPForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The default button is No, so pressing Enter at the prompt keeps the dialog open.
			if (MessageBox.Show("取消将不换购商品，是否取消？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				Close();
			}
		}

		private void SkuChangeForMPForm_Load(object sender, System.EventArgs e)
		{
			this.tbSku.Focus() ;
			clearSlotPrice();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// btnOk carries DialogResult.OK from the designer, so resetting DialogResult to None
			// is what stops the form from closing.
			if(!_ischok){
				MessageBox.Show("条码尚未校验，请确认是否扫描条码后已回车！");
				this.DialogResult = DialogResult.None ;
			}
		}


		/// <summary>
		/// Appends one unit of the looked-up item at list price oldPrice and sale price newprice.
		/// The discount is their ratio, so old 120 and new 30 give 0.25; it falls back to 1 when
		/// oldPrice is zero or negative, which avoids dividing by it.
		/// </summary>
		private void AddRowData(System.Data.DataRow row, double oldPrice , double newprice)
		{
			string sales = string.Empty; 
			// Copies the sales value of the first non-deleted line; if there is no such line, the
			// new row gets an empty string.
			foreach(DataRow rowsales in _data.Tables["td_saled_dt"].Rows) {
				if(rowsales.RowState != DataRowState.Deleted) {
					sales = rowsales["sales"].ToString() ;
					break ;
				}
			}

			System.Data.DataRow newRow = _data.Tables["td_saled_dt"].NewRow() ;
			newRow["line"]      = 10000;
			newRow["sku"]       = row["sku"]; 
			newRow["style"]       = row["style"]; 
			newRow["style_name"]       = row["style_name"];
			newRow["clr"]       = row["clr"]; 
			newRow["size"]      = row["size"]; 
			newRow["qty"]       = 1; 
			newRow["SizeName"]  = row["SizeName"];
			newRow["ClrName"]   = row["ClrName"];
			newRow["price"]     = oldPrice; 
			newRow["fprice"]	= newprice;
			if (oldPrice<=0) newRow["discount"]=1; else
				newRow["discount"]  = newprice/oldPrice ;

			newRow["amount"]    = newprice;
			newRow["sales"]     = sales;
			newRow["skustatus"]    = 0;
			newRow["MyStatus"]     = 0;
			newRow["MyStatusText"] = "换货" ;
			_data.Tables["td_saled_dt"].Rows.Add(newRow) ;
		}

		private void tbSku_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only the Enter key triggers validation.
			if(e.KeyChar == '\r') {
				 this._ischok = false ;
				 double discount=0;
				 string sku = tbSku.Text.Trim() ;
				 if(sku.Length == 0) {
					 return ;
				 }

				 //根据清场标志处理SKU
				 CheckSkuOutInfo skuinfo;
				 // Box-code conversion runs before suffix extension. Each step replaces sku only
				 // when its lookup reports no error; otherwise the code passes on unchanged.
				 if(_IsSkuOut) {
					 skuinfo=new CheckSkuOutInfo(sku,_IsSkuOut,_intSkuExt,_arrSkuExt);
					 if(!skuinfo.IsQueryError)
						 sku=skuinfo.SkuOutText;
				 }
				 //增加条码分类后缀扩展
				 if (_intSkuExt!=0 || (_arrSkuExt!=null && _arrSkuExt.Count > 0)) {
					 CheckSkuExtInfo skuinfo1=new CheckSkuExtInfo(sku,_IsSkuOut,_intSkuExt,_arrSkuExt);
					 if(!skuinfo1.IsQueryError)
						 sku=skuinfo1.SkuText;
				 }

				if (_inskucon.LastIndexOf('|')>=0)
				{	
					string [] array =_inskucon.Split(new char[]{'|'});
					count=0;
					while(count<array.Length)
					{
						// Each fragment gets the code appended as an SQL literal with single
						// quotes doubled, so O'K becomes 'O''K'. The fragments are tried in order
						// until one query returns a value.
						skucondition=array[count];
						//换购条件
						ttempstr = skucondition ;
						//SKU条件
						ttempstr = ttempstr + " and tc_sku.sku='" + sku.Replace("'", "''") + "' ";
						//SKU条件2
						ttempstrTwo = ttempstr ;

						//SQL
						object indata = tcskuobj.GetReaderTextBySQL(ttempstr) ;
						// A null result means this condition does not cover the code, and the loop
						// moves on to the next one.
						if (indata==null)
							isexist="no";
						else
						{
							try {
								newprice = double.Parse(indata.ToString()) ;	
							}catch{
								newprice = 0;
								MessageBox.Show("计算换购条件出错.") ;
								tbSku.Focus() ;
								return;
							}
							// The limit checks cover every slot, not only the current one. A slot
							// whose count plus one exceeds the rounded limit rejects the scan:
							// label6 at 2 with a limit of 2 gives 3 > 2. Each rejection still sets
							// _ischok, so OK can close with the rows already added.
							if ((System.Convert.ToInt32(label6.Text)+1)>System.Convert.ToInt32(newprice)&&(countt==1||countt==2||countt==3) )
							{
								MessageBox.Show("条码"+ tbSku.Text + "以经超出可兑换的数量!");
								tbSku.Text = "";
								tbSku.Focus() ;
								_ischok=true;
								return ;
							}
							if ((System.Convert.ToInt32(label5.Text)+1)>System.Convert.ToInt32(newprice)&&(countt==2||countt==1||countt==3) )
							{
								MessageBox.Show("条码"+ tbSku.Text + "以经超出可兑换的数量!");
								tbSku.Text = "";
								tbSku.Focus() ;
								_ischok=true;
								return ;
							}
							if ((System.Convert.ToInt32(label7.Text)+1)>System.Convert.ToInt32(newprice)&&(countt==3||countt==2||countt==1||countt==4) )
							{
								MessageBox.Show("条码"+ tbSku.Text + "以经超出可兑换的数量!");
								tbSku.Text = "";
								tbSku.Focus() ;
								_ischok=true;
								return ;
							}
							if ((System.Convert.ToInt32(label8.Text)+1)>System.Convert.ToInt32(newprice)&&(countt==4||countt==3||countt==2||countt==1))
							{
								MessageBox.Show("条码"+ tbSku.Text + "以经超出可兑换的数量!");
								tbSku.Text = "";
								tbSku.Focus() ;
								_ischok=true;
								return ;
							}



							newpricet = 0 ;
							// Looks up the item. On a query error or an unknown code the method
							// returns with _ischok still false.
							InputSku obj = new InputSku(_storeid , sku, false , "" , 2);							
							if(obj.IsQueryDbError){
								MessageBox.Show("取数据错误.") ;
								tbSku.Focus() ;
								return;
							}
							if(!obj.IsSkuExist){
								MessageBox.Show("条码不存在.") ;
								tbSku.Focus() ;
								return;
							}
							
							_ischok = true ;
							isexist="yes";

							// A new price of 30 against an old price of 120 shows "25%".
							if (obj.OldPrice<=0) discount=1; else
								discount = newprice / obj.OldPrice ;
							
							lblStyle.Text=newprice.ToString("c");
							lblDicount.Text = (discount*100).ToString() +"%";
				     		System.Data.DataRow newRow = obj.SkuNewRow ;

							if (newRow!=null)
								AddRowData(newRow, obj.OldPrice , newprice ) ;
							// Stops at the first matching condition, so later conditions are not
							// queried.
							break;
						}
						count++; 
					}
					// isexist is still "no" here only when every condition returned null; the
					// early returns above skip this block.
					if (isexist.ToUpper().Equals("NO"))
					{
						MessageBox.Show("您输入的条码不在本次换购活动之内，请重新输入!") ;
						tbSku.Text="";
						tbSku.Focus() ;
					}
					else
					{
						// Trace: the first accepted code X (countt 1) is stored as firstNum and
						// counted in label6 by skuNum, and countt becomes 2. On later scans skuNum
						// drops countt to 1 and the increment puts it back to 2. A new code Y is
						// then stored as secondNum and counted in label5, while X again adds to
						// label6.
						writeSku();
						skuNum();
						if (isrepeated!="yes")
							txtCountSku();
						countt++;
					}
				} //end if
				else
				{

//换购条件
					ttempstr = _inskucon ;
					//SKU条件
					ttempstr = ttempstr + " and tc_sku.sku='" + sku.Replace("'", "''") + "' ";
					//SKU条件2
					ttempstrTwo = ttempstr ;

					//验证
					if(!(tcskuobj.CheckSkuCondition(ttempstr))){
						// Single-condition path. The code must pass CheckSkuCondition before the
						// same SQL supplies the price. No quantity limit is checked here, and
						// countt stays 1, so every accepted scan counts in label6.
						MessageBox.Show("输入的换购商品"+sku+"不符合换购商品条件！");
						tbSku.Text=string.Empty;
						tbSku.Focus() ;
						return;
					

					}
					else
					{
						//SQL
						object indata = tcskuobj.GetReaderTextBySQL(ttempstr) ;
						// Here a null result is an error, whereas in the multi-condition path it
						// only means no match.
						if (indata == null)
						{
							MessageBox.Show("查询换购条件出错.") ;
							tbSku.Focus() ;
							return;
						}
						try {
							newprice = double.Parse(indata.ToString()) ;	
						}catch{
							newprice = 0;
							MessageBox.Show("计算换购条件出错.") ;
							tbSku.Focus() ;
							return;
						}
						InputSku	obj = new InputSku(_storeid , sku, false , "" , 2);
						if(obj.IsQueryDbError){
							MessageBox.Show("取数据错误.") ;
							tbSku.Focus() ;
							return;
						}
						if(!obj.IsSkuExist){
							MessageBox.Show("条码不存在.") ;
							tbSku.Focus() ;
							return;
						}
						if (obj.OldPrice<=0) discount=1; else
							discount = newprice / obj.OldPrice ;
					
						System.Data.DataRow newRow = obj.SkuNewRow ;

						if (newRow!=null)
							AddRowData(newRow, obj.OldPrice , newprice ) ;
						_ischok = true;
						//换购数量
						txtCountSku();
						lblStyle.Text = newprice.ToString("c");
						lblDicount.Text = (discount*100).ToString() +"%";
					}
				}
				

							
			}//enf if
		}

		/// <summary>
		/// Resets the current slot's price label to zero as currency. It is called only from the
		/// Load handler.
		/// </summary>
		private void clearSlotPrice(){
			newpricet = 0;
			if (countt==1)
				lblStyle.Text = newpricet.ToString("c");
			else if (countt==2)
				lblClr.Text = newpricet.ToString("c");
			else if (countt==3)
				lblSize.Text = newpricet.ToString("c");
			else if (countt==4)
				lblAmount.Text = newpricet.ToString("c");

		}
		//记忆 换装数量
		private void txtCountSku()
		{
			// Any countt value outside 1 to 4 changes nothing.
			if(countt == 1){
				countA++;
				label6.Text=countA.ToString();
			}
			else if(countt == 2)
			{
				countB++;
				label5.Text=countB.ToString();
			}
            else if (countt == 3)
            {
                countC++;
                label7.Text = countC.ToString();
            }
            else if (countt == 4)
            {
                countD++;
                label8.Text = countD.ToString();
            }
		}
        //比较数据
		private void compareCount(){
			// For each counter whose next unit would exceed the rounded newprice, this shows a
			// message and clears the text box. It returns no result and does not stop after the
			// first message.
			if (countA+1>System.Convert.ToInt32(newprice)){
				MessageBox.Show("输入数量以经超出兑换数量了,请重新输入") ;
				tbSku.Text="";
				tbSku.Focus() ;
			}

			if (countB+1>System.Convert.ToInt32(newprice)){
				MessageBox.Show("输入数量以经超出兑换数量了,请重新输入") ;
				tbSku.Text="";
				tbSku.Focus() ;
			}

			if (countC+1>System.Convert.ToInt32(newprice)){
				MessageBox.Show("输入数量以经超出兑换数量了,请重新输入") ;
				tbSku.Text="";
				tbSku.Focus() ;
			}

			if (countD+1>System.Convert.ToInt32(newprice)){
				MessageBox.Show("输入数量以经超出兑换数量了,请重新输入") ;
				tbSku.Text="";
				tbSku.Focus() ;
			}
		}

		/// <summary>
		/// Compares the typed text, not the converted code, with the stored slot codes. Afterwards
		/// it lowers countt unless countt is 1, and the caller's countt++ then restores it.
		/// </summary>
		private void skuNum(){
			if (tbSku.Text==firstNum){
				countA++;
				isrepeated="yes";
				label6.Text=countA.ToString();
				tbSku.Focus() ;

			}
			if (tbSku.Text==secondNum){
				countB++;
				isrepeated="yes";
				label5.Text=countB.ToString();
				tbSku.Focus() ;
			}
			if (tbSku.Text==thirdNum){
				countC++;
				isrepeated="yes";
				label7.Text=countC.ToString();
				tbSku.Focus() ;
				
			}

			if (countt!=1)
				countt=countt-1;

		}
		/// <summary>
		/// Stores the typed text in the slot chosen by countt only when it differs from the codes
		/// in earlier slots, so a repeated code is not stored in a second slot.
		/// </summary>
		private void writeSku(){
			if (countt==1)
				firstNum=tbSku.Text;
			if (countt==2 &&tbSku.Text!=firstNum)
				secondNum=tbSku.Text;
			if (countt==3 && secondNum!=tbSku.Text &&tbSku.Text!=firstNum)
				thirdNum=tbSku.Text;

		}
	}
}
