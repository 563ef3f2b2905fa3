/*
 * A read-only viewer for combination policies. On load it lists the MPId of each non-null record
 * whose IsMPValid is true. Picking one shows that record's SkuAL in the second list. The records
 * passed in are only read.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// Summary description for MPListForm.
	/// </summary>
	public class MPListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbPolicy;
		private System.Windows.Forms.ListBox lbSkus;
		private System.ComponentModel.Container components = null;

		private ArrayList _alpolicy=new ArrayList();
		private ArrayList _alsku=new ArrayList();
		private MPolicyRecInfo[] _mpvalidrecs=null;

		public MPListForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )if(components != null) components.Dispose();

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbPolicy = new System.Windows.Forms.ListBox();
			this.lbSkus = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// lbPolicy
			// 
			this.lbPolicy.ItemHeight = 12;
			this.lbPolicy.Location = new System.Drawing.Point(32, 40);
			this.lbPolicy.Name = "lbPolicy";
			this.lbPolicy.Size = new System.Drawing.Size(232, 352);
			this.lbPolicy.TabIndex = 0;
			this.lbPolicy.SelectedIndexChanged += new System.EventHandler(this.lbPolicy_SelectedIndexChanged);
			// 
			// lbSkus
			// 
			this.lbSkus.ItemHeight = 12;
			this.lbSkus.Location = new System.Drawing.Point(336, 40);
			this.lbSkus.Name = "lbSkus";
			this.lbSkus.Size = new System.Drawing.Size(248, 352);
			this.lbSkus.TabIndex = 1;
			// 
			// MPListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(624, 422);
			this.Controls.Add(this.lbSkus);
			this.Controls.Add(this.lbPolicy);
			this.Name = "MPListForm";
			this.Text = "组合策略优惠列表";
			this.Load += new System.EventHandler(this.MPListForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 有效组合策略列表构造函数
		/// </summary>
		public MPListForm(MPolicyRecInfo[] mpvalidrecs):this()
		{
			this._mpvalidrecs=mpvalidrecs;
		}

		#region my events...
		private void MPListForm_Load(object sender, System.EventArgs e)
		{
			_alpolicy.Clear();
			if(_mpvalidrecs!=null)
			{
				for(int i=0;i<_mpvalidrecs.Length;i++)
					if(_mpvalidrecs[i]!=null&&_mpvalidrecs[i].IsMPValid==true)
						_alpolicy.Add(_mpvalidrecs[i].MPId);				
			}
			MethodHelper.SetLBFromAL(_alpolicy,lbPolicy);
			// Setting index 0 raises SelectedIndexChanged, so the first policy's barcodes appear
			// at once.
			if(lbPolicy.Items.Count!=0)	lbPolicy.SelectedIndex=0;
		}	

		private void lbPolicy_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// index starts at 0, so if no record's MPId equals the selected text, the first
			// record's barcodes are shown. Ids are compared case-sensitively here.
			int index=0;
			int i;
			for(i=0;i<_mpvalidrecs.Length;i++)
				if(_mpvalidrecs[i]!=null&&_mpvalidrecs[i].MPId==lbPolicy.SelectedItem.ToString())
				{
					index=i;
					break;
				}		

			MPolicyRecInfo rec=_mpvalidrecs[index];
			MethodHelper.SetLBFromAL(rec.SkuAL,lbSkus);
		}
		#endregion
	}
}
