/*
 * A dialog where the user picks one combination policy for sale lines that match several of them.
 * It then reports the chosen id and the combination policies that do not compete with it. The
 * constructor turns each non-null SkuRecInfo into a row of the sku grid. Load binds both grids and
 * selects the first row, which fills the policy grid from that line's MPAL, taking names and
 * messages from PosTable. On OK the handler works out PolicyId and RetValidMps, which the caller
 * reads after the dialog closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// Summary description for MPChooseForm.
	/// </summary>
	public class MPChooseForm : System.Windows.Forms.Form
	{
		#region controls...
		private System.Windows.Forms.ListBox lbSku;
		private System.Windows.Forms.ListBox lbPolicy;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private burgeon.WinControls.ExtraGrid skuGrid;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
		private burgeon.WinControls.ExtraGrid policyGrid;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle3;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle4;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle5;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle6;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle7;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle8;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle9;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle10;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle11;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle12;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle13;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle14;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle15;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle16;
		#endregion

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// _alSku receives each non-null entry's SkuLine as a string in the constructor; _alPolicy
		/// is only cleared there.
		/// </summary>
		private ArrayList _alSku=new ArrayList();
		private ArrayList _alPolicy=new ArrayList();
		/// <summary>
		/// Read by the row-change handler and by btnOk_Click; each entry's MPAL lists the policy
		/// ids that apply to its line, and null entries are skipped everywhere.
		/// </summary>
		private SkuRecInfo[] _skuscon=null;
		/// <summary>
		/// The full set of combination policies; btnOk_Click filters it by id and copies SkuAL from
		/// the matching entries.
		/// </summary>
		private MPolicyRecInfo[] _mpcons=null;
		
		private DataSet _skudata=new pos.ClientDataModel.td_saled_dtData();
		private DataSet _policydata=new pos.ClientDataModel.tc_posdiscountData();
		private string _policyid=string.Empty;
		/// <summary>
		/// When set before a sku row is selected, supplies name and Message for each policy id
		/// shown; it needs id, name and Message columns. When null, those two grid columns stay
		/// unset.
		/// </summary>
		public DataTable PosTable=null;

		/// <summary>
		/// Stays null until OK is pressed while the policy grid shows at least one row.
		/// </summary>
		private MPolicyRecInfo[] _retvalidmps=null;

		public MPChooseForm()
		{
			// InitializeComponenmt
			InitializeComponent();			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing) if(components!=null)	components.Dispose();
			
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbSku = new System.Windows.Forms.ListBox();
			this.lbPolicy = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle15 = new System.Windows.Forms.DataGridTableStyle();
			this.skuGrid = new burgeon.WinControls.ExtraGrid();
			this.dataGridTableStyle13 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle11 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle9 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle7 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle5 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle3 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle16 = new System.Windows.Forms.DataGridTableStyle();
			this.policyGrid = new burgeon.WinControls.ExtraGrid();
			this.dataGridTableStyle14 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle12 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle10 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle8 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle6 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle4 = new System.Windows.Forms.DataGridTableStyle();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.skuGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.policyGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// lbSku
			// 
			this.lbSku.ItemHeight = 12;
			this.lbSku.Location = new System.Drawing.Point(40, 408);
			this.lbSku.Name = "lbSku";
			this.lbSku.Size = new System.Drawing.Size(272, 4);
			this.lbSku.TabIndex = 0;
			this.lbSku.Visible = false;
			this.lbSku.SelectedIndexChanged += new System.EventHandler(this.lbSku_SelectedIndexChanged);
			// 
			// lbPolicy
			// 
			this.lbPolicy.ItemHeight = 12;
			this.lbPolicy.Location = new System.Drawing.Point(344, 408);
			this.lbPolicy.Name = "lbPolicy";
			this.lbPolicy.Size = new System.Drawing.Size(280, 4);
			this.lbPolicy.TabIndex = 1;
			this.lbPolicy.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(248, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "可应用多个组合策略的条码：";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(416, 440);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "确定";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(536, 440);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "退出";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.skuGrid;
			this.dataGridTableStyle1.HeaderFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "";
			this.dataGridTableStyle1.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle15
			// 
			this.dataGridTableStyle15.DataGrid = this.skuGrid;
			this.dataGridTableStyle15.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle15.MappingName = "";
			this.dataGridTableStyle15.RowHeaderWidth = 25;
			// 
			// skuGrid
			// 
			this.skuGrid.CaptionVisible = false;
			this.skuGrid.CurTableStyle = this.dataGridTableStyle1;
			this.skuGrid.DataMember = "";
			this.skuGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.skuGrid.Location = new System.Drawing.Point(16, 48);
			this.skuGrid.MappingName = "";
			this.skuGrid.Name = "skuGrid";
			this.skuGrid.Size = new System.Drawing.Size(264, 352);
			this.skuGrid.TabIndex = 5;
			this.skuGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle15,
            this.dataGridTableStyle13,
            this.dataGridTableStyle11,
            this.dataGridTableStyle9,
            this.dataGridTableStyle7,
            this.dataGridTableStyle5,
            this.dataGridTableStyle3,
            this.dataGridTableStyle1});
            this.skuGrid.CurrentCellChanged += new System.EventHandler(this.skuGrid_CurrentCellChanged);
			// 
			// dataGridTableStyle13
			// 
			this.dataGridTableStyle13.DataGrid = this.skuGrid;
			this.dataGridTableStyle13.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle13.MappingName = "";
			this.dataGridTableStyle13.RowHeaderWidth = 25;
			// 
			// dataGridTableStyle11
			// 
			this.dataGridTableStyle11.DataGrid = this.skuGrid;
			this.dataGridTableStyle11.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle11.MappingName = "";
			this.dataGridTableStyle11.RowHeaderWidth = 25;
			// 
			// dataGridTableStyle9
			// 
			this.dataGridTableStyle9.DataGrid = this.skuGrid;
			this.dataGridTableStyle9.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle9.MappingName = "";
			this.dataGridTableStyle9.RowHeaderWidth = 25;
			// 
			// dataGridTableStyle7
			// 
			this.dataGridTableStyle7.DataGrid = this.skuGrid;
			this.dataGridTableStyle7.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle7.MappingName = "";
			this.dataGridTableStyle7.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle5
			// 
			this.dataGridTableStyle5.DataGrid = this.skuGrid;
			this.dataGridTableStyle5.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle5.MappingName = "";
			this.dataGridTableStyle5.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle3
			// 
			this.dataGridTableStyle3.DataGrid = this.skuGrid;
			this.dataGridTableStyle3.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle3.MappingName = "";
			this.dataGridTableStyle3.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle2
			// 
			this.dataGridTableStyle2.DataGrid = this.policyGrid;
			this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle2.MappingName = "";
			this.dataGridTableStyle2.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle16
			// 
			this.dataGridTableStyle16.DataGrid = this.policyGrid;
			this.dataGridTableStyle16.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle16.MappingName = "";
			this.dataGridTableStyle16.RowHeaderWidth = 25;
			// 
			// policyGrid
			// 
			this.policyGrid.CaptionVisible = false;
			this.policyGrid.CurTableStyle = this.dataGridTableStyle2;
			this.policyGrid.DataMember = "";
			this.policyGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.policyGrid.Location = new System.Drawing.Point(296, 48);
			this.policyGrid.MappingName = "";
			this.policyGrid.Name = "policyGrid";
			this.policyGrid.Size = new System.Drawing.Size(360, 352);
			this.policyGrid.TabIndex = 6;
			this.policyGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle16,
            this.dataGridTableStyle14,
            this.dataGridTableStyle12,
            this.dataGridTableStyle10,
            this.dataGridTableStyle8,
            this.dataGridTableStyle6,
            this.dataGridTableStyle4,
            this.dataGridTableStyle2});
			// 
			// dataGridTableStyle14
			// 
			this.dataGridTableStyle14.DataGrid = this.policyGrid;
			this.dataGridTableStyle14.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle14.MappingName = "";
			this.dataGridTableStyle14.RowHeaderWidth = 25;
			// 
			// dataGridTableStyle12
			// 
			this.dataGridTableStyle12.DataGrid = this.policyGrid;
			this.dataGridTableStyle12.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle12.MappingName = "";
			this.dataGridTableStyle12.RowHeaderWidth = 25;
			// 
			// dataGridTableStyle10
			// 
			this.dataGridTableStyle10.DataGrid = this.policyGrid;
			this.dataGridTableStyle10.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle10.MappingName = "";
			this.dataGridTableStyle10.RowHeaderWidth = 25;
			// 
			// dataGridTableStyle8
			// 
			this.dataGridTableStyle8.DataGrid = this.policyGrid;
			this.dataGridTableStyle8.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle8.MappingName = "";
			this.dataGridTableStyle8.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle6
			// 
			this.dataGridTableStyle6.DataGrid = this.policyGrid;
			this.dataGridTableStyle6.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle6.MappingName = "";
			this.dataGridTableStyle6.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle4
			// 
			this.dataGridTableStyle4.DataGrid = this.policyGrid;
			this.dataGridTableStyle4.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle4.MappingName = "";
			this.dataGridTableStyle4.RowHeaderWidth = 20;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(304, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(320, 24);
			this.label3.TabIndex = 8;
			this.label3.Text = "条码对应的多个销售策略，请选择一个策略，然后确定：";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MPChooseForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(674, 480);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.policyGrid);
			this.Controls.Add(this.skuGrid);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lbPolicy);
			this.Controls.Add(this.lbSku);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MPChooseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "组合策略选择(该零售单中的商品存在冲突的销售策略)";
			this.Load += new System.EventHandler(this.MPChooseForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.skuGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.policyGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region checkProps..
		public string PolicyId
		{
			get
			{
				return _policyid;
			}
		}

		public MPolicyRecInfo[] RetValidMps
		{
			get
			{
				return _retvalidmps;
			}
		}
		#endregion

		/// <summary>
		/// ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		///   
		/// 	功能描述:    串销售策略序列构造方法
		///   
		/// ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		/// </summary>
		///<param name="skuscon">条码销售策略检查数组</param>
		///<param name="mpcons">组合策略记录信息数组</param>
		public MPChooseForm(SkuRecInfo[] skuscon,MPolicyRecInfo[] mpcons):this()
		{
			_alSku.Clear();
			_alPolicy.Clear();
			this._mpcons=mpcons;
			this._skuscon=skuscon;
			// skuscon must not be null, since its Length is read; each non-null entry adds one
			// grid row that keeps its line number for later lookups.
			for(int k=0;k<_skuscon.Length;k++)
			{
				if(_skuscon[k]!=null)
				{	
					_alSku.Add(_skuscon[k].SkuLine.ToString());
					DataRow dr=_skudata.Tables["td_saled_dt"].NewRow();
					dr["sku"]=_skuscon[k].SkuText;
					dr["line"]=_skuscon[k].SkuLine;
					_skudata.Tables["td_saled_dt"].Rows.Add(dr);
				}
			}//for
		}//function

		#region MyFunctions...
		/// <summary>
		/// initialize grids...
		/// </summary>
		private void InitSkuGrid()
		{
			skuGrid.ReadOnly=true;
			skuGrid.MappingName="td_saled_dt";
			skuGrid.AddHideTextColumn("line");
			skuGrid.AddTextColumn("sku","条码",180);			
			BindSkuGrid();
		}

		private void BindSkuGrid()
		{
			// With AllowNew false the grid offers no blank row for adding records.
			_skudata.Tables["td_saled_dt"].DefaultView.AllowNew=false;
			skuGrid.BindGrid(_skudata.Tables["td_saled_dt"].DefaultView);			
		}

		private void InitPolicyGrid()
		{
			policyGrid.ReadOnly=true;
			policyGrid.MappingName="tc_posdiscount";
			policyGrid.AddTextColumn("id","策略ID",50);
			policyGrid.AddTextColumn("name","策略名",120);	
			policyGrid.AddTextColumn("Message","策略说明",150);	
			BindPolicyGrid();
		}

		private void BindPolicyGrid()
		{
			_policydata.Tables["tc_posdiscount"].DefaultView.AllowNew=false;
			policyGrid.BindGrid(_policydata.Tables["tc_posdiscount"].DefaultView);
		}
		#endregion

		private void MPChooseForm_Load(object sender, System.EventArgs e)
		{
			InitSkuGrid();
			InitPolicyGrid();		
			// Selecting the first cell and calling the handler directly fills the policy grid for
			// the first line even if no change event fires.
			if(skuGrid.VisibleRowCount!=0)
			{
				skuGrid.CurrentCell=new DataGridCell(0,0);
				this.skuGrid_CurrentCellChanged(sender,e);
			}
		}

		private void lbSku_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Only a Yes answer closes the form, and No is the default button; closing this way
			// leaves PolicyId empty and RetValidMps unset.
			if(MessageBox.Show("如果退出，此零售单将不执行任何销售策略。确定退出？","提示",MessageBoxButtons.YesNo,MessageBoxIcon.Information,MessageBoxDefaultButton.Button2)==DialogResult.Yes) this.Close();
		}

		private void skuGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Keeps CurrentRowIndex in step with the clicked cell so the indexer reads the
			// selected row. Column 0 is the line column added first in InitSkuGrid, which is why
			// it is compared with SkuLine below.
			skuGrid.CurrentRowIndex = skuGrid.CurrentCell.RowNumber;
			string skustr = skuGrid[skuGrid.CurrentRowIndex,0].ToString();
			// The policy table is rebuilt from scratch on every row change.
			_policydata.Tables["tc_posdiscount"].Rows.Clear();
			int i,j;
			DataRow dr;
			for(i=0;i<_skuscon.Length;i++)
			{
				if(_skuscon[i]==null) continue;
				// Line numbers match ignoring case; the break after the inner loop means only the
				// first matching entry contributes policies.
				if(_skuscon[i].SkuLine.ToString().ToUpper()==skustr.ToUpper())
				{
					for(j=0;j<_skuscon[i].MPAL.Count;j++)
					{
						dr=_policydata.Tables["tc_posdiscount"].NewRow();
						dr["id"]=_skuscon[i].MPAL[j];
						if(PosTable!=null)
						{
							// Deleted PosTable rows are skipped, ids match ignoring case and the
							// first hit wins; an id with no match keeps name and Message unset.
							foreach(DataRow row in PosTable.Rows) if(row.RowState!=DataRowState.Deleted) if(dr["id"].ToString().ToUpper()==row["id"].ToString().ToUpper()) {dr["name"]=row["name"];dr["Message"]=row["Message"];break;}
						}
						_policydata.Tables["tc_posdiscount"].Rows.Add(dr);
					}
					break;	
				}
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{	
			// Reset first so a press with an empty policy grid reports no choice; the button's
			// DialogResult still closes a modal form in that case.
			_policyid=string.Empty;
			if(policyGrid.VisibleRowCount!=0)
			{
				_policyid=policyGrid[policyGrid.CurrentRowIndex,0].ToString();
				// allpolicy collects every policy that shares at least one barcode with the chosen
				// one, with no duplicates ignoring case. The chosen id is seeded first so it is
				// never added twice.
				ArrayList allpolicy=new ArrayList();
				allpolicy.Add(_policyid);
				int i;
				bool ishas;
				int j,k;
				bool isadded;
				int g;
				for(i=0;i<_skuscon.Length;i++)
				{
					if(_skuscon[i]==null) continue;
					// A line qualifies only if its MPAL contains the chosen id; all of its other
					// ids then join allpolicy unless already present ignoring case.
					ishas=false;
					for(j=0;j<_skuscon[i].MPAL.Count;j++)
						if(_skuscon[i].MPAL[j].ToString()==_policyid)
						{
							ishas=true;
							break;
						}
					if(ishas)
					{						
						for(k=0;k<_skuscon[i].MPAL.Count;k++)
						{
							isadded=false;
							for(g=0;g<allpolicy.Count;g++)
								if(_skuscon[i].MPAL[k].ToString().ToUpper()==allpolicy[g].ToString().ToUpper())
								{
									isadded=true;
									break;
								}
							if(!isadded) allpolicy.Add(_skuscon[i].MPAL[k]);
						}
					}
				}
				// What remains in allpolicy are the competing policies.
				allpolicy.Remove(_policyid);

				// Every policy not in the competing set is kept. Example: chosen A, line 1 offers
				// A and B, line 2 offers B and C, and mpcons holds A, B, C, D. Then allpolicy is {B},
				// so A, C and D are returned. The IndexOf lookup is case-sensitive.
				ArrayList valids=new ArrayList();
				for(int k0=0;k0<_mpcons.Length;k0++)
					if(allpolicy.IndexOf(_mpcons[k0].MPId)<0) valids.Add(_mpcons[k0].MPId);

				// Fresh records are built for the kept ids, each taking the SkuAL of the first
				// _mpcons entry with the same MPId; ClearSku runs first because AddSkuAL appends
				// without checking for duplicates.
				_retvalidmps=new MPolicyRecInfo[valids.Count];
				for(int k1=0;k1<_retvalidmps.Length;k1++) _retvalidmps[k1]=new MPolicyRecInfo(valids[k1].ToString());
				for(int k2=0;k2<_retvalidmps.Length;k2++)
				{
					for(int k3=0;k3<_mpcons.Length;k3++)
					{
						if(_retvalidmps[k2].MPId==_mpcons[k3].MPId)
						{
							_retvalidmps[k2].ClearSku();
							_retvalidmps[k2].AddSkuAL(_mpcons[k3].SkuAL);
							break;
						}
					}//for
				}//for
			}
		}
	}
}
