/*
 * Shows the passing whole-order policies in a read-only grid and returns the one the cashier
 * picks. The caller passes the candidate records to the constructor and sets PosTable to the
 * policy table before ShowDialog. Load then adds the grid columns, copies id, name and Message for
 * each candidate from PosTable into a local table and binds it. OK looks up the candidate whose id
 * matches the first cell of the current grid row and exposes it through RetValidTps; a confirmed
 * Cancel leaves that null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace pos.ClientEntity.TotalPolicy
{
	/// <summary>
	/// 有多个整单策略，返回用户选择的整单策略对象
	/// </summary>
	public class TPChooseForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private burgeon.WinControls.ExtraGrid policyGrid;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // 符合的策略列表
        private TPolicyRecInfo[] _tplists = null;

        // 存储数据集数据，用来显示
        private DataSet _policydata = new pos.ClientDataModel.tc_posdiscountData();
        private DataSet _allpolicydata = new pos.ClientDataModel.tc_posdiscountData();
        /// <summary>
        /// Must be set before the form loads, since InitData reads its rows to fill the grid.
        /// </summary>
        public DataTable PosTable = null;
        // 保存用户选择的有效整单策略 对象
        private TPolicyRecInfo _retvalidtps = null;
   
		public TPChooseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        public TPChooseForm(TPolicyRecInfo[] tplists)
            : this()
        {
            this._tplists = tplists;
        }
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTableStyle3 = new System.Windows.Forms.DataGridTableStyle();
            this.policyGrid = new burgeon.WinControls.ExtraGrid();
            this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.policyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(408, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "此零售单存在多个整单策略可以使用，请选择一个：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.DataGrid = this.policyGrid;
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle1.MappingName = "";
            this.dataGridTableStyle1.RowHeaderWidth = 25;
            // 
            // dataGridTableStyle3
            // 
            this.dataGridTableStyle3.DataGrid = this.policyGrid;
            this.dataGridTableStyle3.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle3.MappingName = "";
            this.dataGridTableStyle3.RowHeaderWidth = 25;
            // 
            // policyGrid
            // 
            this.policyGrid.CaptionVisible = false;
            this.policyGrid.CurTableStyle = this.dataGridTableStyle1;
            this.policyGrid.DataMember = "";
            this.policyGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.policyGrid.Location = new System.Drawing.Point(24, 56);
            this.policyGrid.MappingName = "";
            this.policyGrid.Name = "policyGrid";
            this.policyGrid.Size = new System.Drawing.Size(600, 352);
            this.policyGrid.TabIndex = 1;
            this.policyGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle3,
            this.dataGridTableStyle2,
            this.dataGridTableStyle1});
            // 
            // dataGridTableStyle2
            // 
            this.dataGridTableStyle2.DataGrid = this.policyGrid;
            this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle2.MappingName = "";
            this.dataGridTableStyle2.RowHeaderWidth = 25;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(416, 424);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(520, 424);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // TPChooseForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(640, 462);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.policyGrid);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "TPChooseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "整单策略选择";
            this.Load += new System.EventHandler(this.TPChooseForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.policyGrid)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		// 取消事件
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel closes only after the cashier confirms, and the result stays null, so no
			// policy is applied; "No" clears the Cancel result that btnCancel carries.
			if(MessageBox.Show("取消将不使用任何整单策略，确定取消？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				this.Close();
			else
				this.DialogResult = DialogResult.None;
		}

		// 确认
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Runs before the form closes with OK, which btnOK carries; if no candidate id equals
			// the selected row's first cell, RetValidTps stays null and the caller applies no
			// policy.
			for(int i=0; i<_tplists.Length; i++)
			{
                if (_tplists[i].TPId.ToString() == policyGrid[policyGrid.CurrentRowIndex, 0].ToString())
				{
					_retvalidtps = _tplists[i];
					break;
				}
			}
		}

		private void TPChooseForm_Load(object sender, System.EventArgs e)
		{
			// 加载数据GRID
			InitPolicyGrid();

			// 绑定数据
			InitData();
			// Binding again after InitData shows the filled rows; the bind inside InitPolicyGrid
			// ran on the still-empty table.
			BindPolicyGrid();
		}

		// 初始化数据 
		private void InitData()
		{
			// One grid row per candidate in list order; a candidate whose id is not in PosTable
			// still gets a row, with its columns left unset.
			_policydata.Tables["tc_posdiscount"].Rows.Clear();
			for (int i=0; i<_tplists.Length; i++)
			{
				DataRow newdr = _policydata.Tables["tc_posdiscount"].NewRow();
				foreach(DataRow dr in this.PosTable.Rows)
					if (_tplists[i].TPId.ToString() == dr["id"].ToString())
					{
						newdr["id"] =			    dr["id"];
						newdr["name"] =				dr["name"];
						newdr["Message"] =			dr["Message"];
						break;
					}
				_policydata.Tables["tc_posdiscount"].Rows.Add(newdr);
			}
		}

		private void InitPolicyGrid()
        {
            policyGrid.ReadOnly = true;

            policyGrid.MappingName = "tc_posdiscount";
            policyGrid.AddTextColumn("id", "策略ID", 50);
            policyGrid.AddTextColumn("name", "策略名", 120);
            policyGrid.AddTextColumn("Message", "策略说明", 150);

            this.BindPolicyGrid();
        }
        // 绑定Grid
        private void BindPolicyGrid()
        {
            DataView da = _policydata.Tables["tc_posdiscount"].DefaultView;
            // AllowNew false keeps the bound view from offering a blank row that could be picked.
            da.AllowNew = false;
            policyGrid.BindGrid(da);
        }
        // 返回用户选择的有效策略
        public TPolicyRecInfo RetValidTps
        { get { return _retvalidtps; } }
    }
}
