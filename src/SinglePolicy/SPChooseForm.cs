/*
 * A modal dialog that lists candidate single-item policies in a grid and reports the one the user
 * picked. The grid columns are built and the table is bound when the form loads. On OK, the key in
 * the first cell of the current grid row is matched against the table's key column, and the
 * matching row is kept for callers in SelectedRow. A type value of 1 switches both the column
 * layout and the key column.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using burgeon.WinControls;

namespace pos.ClientEntity.SinglePolicy
{
	/// <summary>
	/// 用于选择单品策略的界面
	/// </summary>
	public class SPChooseForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// This table is bound when the form loads, so the TableList setter takes effect only if
		/// used before the dialog is shown.
		/// </summary>
		private System.Data.DataTable _tableList;
		private System.Data.DataRow _retRow;
		private bool _selectValid=false;
        /// <summary>
        /// 1 selects the TDefPosDisSku layout keyed by flowno. Any other value selects the
        /// tc_posdiscount layout keyed by id.
        /// </summary>
        private int _intSingleType = 0;

		private burgeon.WinControls.ExtraGrid spGrid;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
		/// <summary>
		/// Disposed in Dispose when not null.
		/// </summary>
		private System.ComponentModel.Container components = null;//不需要改动

		public SPChooseForm()
		{
			InitializeComponent();

			_tableList = new DataTable();
			_retRow = null;
		}

		public SPChooseForm(DataTable table)
		{
			InitializeComponent();

			_tableList = table;
			_retRow = null;
		}

        public SPChooseForm(DataTable table,int intType)
        {
            InitializeComponent();

            _tableList = table;
            _retRow = null;
            _intSingleType = intType;
        }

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


		
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
			this.spGrid = new burgeon.WinControls.ExtraGrid();
			((System.ComponentModel.ISupportInitialize)(this.spGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "选择使用的单品策略：";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(184, 432);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "确定";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(336, 432);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "取消";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.spGrid;
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "";
			this.dataGridTableStyle1.RowHeaderWidth = 20;
			// 
			// dataGridTableStyle2
			// 
			this.dataGridTableStyle2.DataGrid = this.spGrid;
			this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle2.MappingName = "";
			this.dataGridTableStyle2.RowHeaderWidth = 25;
			// 
			// spGrid
			// 
			this.spGrid.CaptionVisible = false;
			this.spGrid.CurTableStyle = this.dataGridTableStyle1;
			this.spGrid.DataMember = "";
			this.spGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.spGrid.Location = new System.Drawing.Point(8, 40);
			this.spGrid.MappingName = "";
			this.spGrid.Name = "spGrid";
			this.spGrid.Size = new System.Drawing.Size(680, 376);
			this.spGrid.TabIndex = 4;
			this.spGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								this.dataGridTableStyle2,
																								this.dataGridTableStyle1});
			// 
			// SPChooseForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(692, 466);
			this.ControlBox = false;
			this.Controls.Add(this.spGrid);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "SPChooseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "选择单品策略";
			this.Load += new System.EventHandler(this.SPChooseForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.spGrid)).EndInit();
			this.ResumeLayout(false);

		}

		// 加载GRID样式及数据
		private void MyInitGrid()
		{
            // The key column is added first in both layouts, so grid column 0 always holds the key
            // that btnOK_Click matches on.
            if (_intSingleType == 1)
            {
                this.spGrid.MappingName = "TDefPosDisSku";
                this.spGrid.AddTextColumn("flowno", "策略ID", 50);
                this.spGrid.AddTextColumn("posdisname", "名称", 140);
                this.spGrid.AddTextColumn("datebeg", "开始日期", 130);
                this.spGrid.AddTextColumn("dateend", "结束日期", 130);
                this.spGrid.AddTextColumn("exetype", "类型", 50);
                this.spGrid.AddTextColumn("execontent", "内容", 130);
            }
            else
            {
                this.spGrid.MappingName = "tc_posdiscount";//与数据集中的表名相同
                this.spGrid.AddTextColumn("id", "策略ID", 50);
                this.spGrid.AddTextColumn("name", "名称", 140);
                this.spGrid.AddTextColumn("Describe", "描述", 180);
                this.spGrid.AddTextColumn("Message", "说明", 130);  
            }

			// 显示数据
			MyBindGrid();
		}

		// 显示GRID数据
		private void MyBindGrid()
		{
            DataView dv = _tableList.DefaultView;
            // AllowNew is turned off so the grid shows no empty new row that could be picked.
            dv.AllowNew = false;
            this.spGrid.BindGrid(dv);
		}

		
		#region 操作
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			// The OK button still closes the form with DialogResult.OK here, so callers must also
			// check SelectedValid.
			if (this.spGrid.VisibleRowCount == 0)
			{
				this._selectValid = false;
				this.Cursor = Cursors.Default;
			}
			else
			{
				spGrid.Select(spGrid.CurrentRowIndex);

				foreach(DataRow row in _tableList.Rows)
				{
					if(row.RowState == DataRowState.Deleted)
						continue;
                    if (_intSingleType == 1)
                    {
                        // When the current grid row shows "12" in column 0, this picks the first
                        // row whose flowno text is "12".
                        if (row["flowno"].ToString().Equals(spGrid[spGrid.CurrentRowIndex, 0].ToString()))
                        {
                            this._retRow = row;
                            break;
                        }
                    }
                    else
                    {
                        if (row["id"].ToString().Equals(spGrid[spGrid.CurrentRowIndex, 0].ToString()))
                        {
                            this._retRow = row;
                            break;
                        }
                    }
				}
				_selectValid = true;
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// The button's DialogResult is already Cancel, so the form would also close without this
		/// call.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		private void SPChooseForm_Load(object sender, System.EventArgs e)
		{
			MyInitGrid();
		}

		//属性
		public DataRow SelectedRow
		{
			get{return _retRow;}
		}
		public bool SelectedValid
		{
			get{return _selectValid;}
		}
		public DataTable TableList
		{
			get{return _tableList;}
			set{_tableList=value;}
		}

		#endregion
	}
}
