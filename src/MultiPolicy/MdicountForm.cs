/*
 * Dialog that lets the cashier pick one of several conflicting second-discount policies. The
 * constructor copies id, viptype, normaldis and twicedis from the given TDefDiscount rows into a
 * private dataset, which the grid shows. On Load the grid columns are added and the data is bound.
 * OK writes the selected grid row into the public didataset and closes the form, while Exit asks
 * for confirmation first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// 折上折策略选择.
	/// </summary>
	public class MdicountForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private burgeon.WinControls.ExtraGrid skuGrid;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// This private copy is the one shown in the grid, so the caller's dataset is not bound to
		/// it.
		/// </summary>
		private System.Data.DataSet dida = new pos.ClientDataModel.TDefDiscountData();
		/// <summary>
		/// Holds the result for the caller: after OK, its TDefDiscount table has the chosen row at
		/// index 0.
		/// </summary>
		public System.Data.DataSet didataset = new pos.ClientDataModel.TDefDiscountData();
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle3;

		public MdicountForm()
		{
			InitializeComponent();
		}

		public MdicountForm(System.Data.DataSet daset)
		{
			InitializeComponent();
			foreach(System.Data.DataRow dr in daset.Tables["TDefDiscount"].Rows)
			{
				System.Data.DataRow dr2 = dida.Tables["TDefDiscount"].NewRow();
				dr2["id"]=dr["id"].ToString();
				dr2["viptype"]=dr["viptype"].ToString();
				dr2["normaldis"]=dr["normaldis"].ToString();
				dr2["twicedis"]=dr["twicedis"].ToString();
				dida.Tables["TDefDiscount"].Rows.Add(dr2);
			}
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
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle3 = new System.Windows.Forms.DataGridTableStyle();
			this.skuGrid = new burgeon.WinControls.ExtraGrid();
			this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.skuGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(248, 24);
			this.label1.TabIndex = 3;
			this.label1.Text = "存在冲突的折上折策略，请选择一个：";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.skuGrid;
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "";
			this.dataGridTableStyle1.RowHeaderWidth = 25;
			// 
			// dataGridTableStyle3
			// 
			this.dataGridTableStyle3.DataGrid = this.skuGrid;
			this.dataGridTableStyle3.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle3.MappingName = "";
			this.dataGridTableStyle3.RowHeaderWidth = 25;
			// 
			// skuGrid
			// 
			this.skuGrid.CaptionVisible = false;
			this.skuGrid.CurTableStyle = this.dataGridTableStyle1;
			this.skuGrid.DataMember = "";
			this.skuGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.skuGrid.Location = new System.Drawing.Point(8, 40);
			this.skuGrid.MappingName = "";
			this.skuGrid.Name = "skuGrid";
			this.skuGrid.Size = new System.Drawing.Size(504, 352);
			this.skuGrid.TabIndex = 6;
			this.skuGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								this.dataGridTableStyle3,
																								this.dataGridTableStyle2,
																								this.dataGridTableStyle1});
			// 
			// dataGridTableStyle2
			// 
			this.dataGridTableStyle2.DataGrid = this.skuGrid;
			this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle2.MappingName = "";
			this.dataGridTableStyle2.RowHeaderWidth = 25;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(432, 408);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "退出";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(312, 408);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 7;
			this.btnOk.Text = "确定";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// MdicountForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(520, 442);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.skuGrid);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MdicountForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "折上折策略";
			this.Load += new System.EventHandler(this.MdicountForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.skuGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			System.Data.DataRow dr2 = didataset.Tables["TDefDiscount"].NewRow();
			// The four values are read by column position from the current grid row. The column
			// order set in MyInitGrid (id, viptype, normaldis, twicedis) must stay in step with
			// these indexes.
			dr2["id"]=this.skuGrid[this.skuGrid.CurrentRowIndex,0].ToString();
			dr2["viptype"]=this.skuGrid[this.skuGrid.CurrentRowIndex,1].ToString();
			dr2["normaldis"]=this.skuGrid[this.skuGrid.CurrentRowIndex,2].ToString();
			dr2["twicedis"]=this.skuGrid[this.skuGrid.CurrentRowIndex,3].ToString();
			// Inserting at index 0 puts the choice ahead of any rows already in didataset.
			didataset.Tables["TDefDiscount"].Rows.InsertAt(dr2,0); 
			this.Close();	
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Button2 ("No") is the default, so pressing Enter does not close the dialog; "No" clears
			// the Cancel result that btnCancel carries, so the dialog stays open.
			if (MessageBox.Show("如果退出，此零售单将不执行任何销售策略。确定退出？", "提示", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button2 ) == DialogResult.Yes)
				this.Close();	
			else
				this.DialogResult = DialogResult.None;
		}
		//初始化表格
		private void MyInitGrid()
		{
			//Table信息
			this.skuGrid.MappingName = "TDefDiscount";

			//添加列信息
			this.skuGrid.AddTextColumn("id" , "策略ID", 50); 
			this.skuGrid.AddTextColumn("viptype" , "适用vip卡类型", 140); 
			this.skuGrid.AddTextColumn("normaldis" , "起始折扣", 180); 
			this.skuGrid.AddTextColumn("twicedis" , "结束折扣", 130); 

			this.MyBindGrid();
		}

		//为表格绑定数据
		private void MyBindGrid()
		{
			System.Data.DataView dv = this.dida.Tables["TDefDiscount"].DefaultView;

			// This stops the grid from offering a blank new row, so only the listed policies can
			// be chosen.
			dv.AllowNew = false;
			this.skuGrid.BindGrid(dv);
		}

		private void MdicountForm_Load(object sender, System.EventArgs e)
		{
			this.MyInitGrid();
			this.MyBindGrid();
		}
	}
}
