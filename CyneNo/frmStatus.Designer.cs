using Microsoft.VisualBasic.CompilerServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

namespace CyneNo
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class frmStatus : Form
	{

		// Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components is object)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.lblStatus = new Label();
			this.lblCount = new Label();
			this.ProgressBar1 = new ProgressBar();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new Point(144, 30);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new Size(0, 18);
			this.lblStatus.TabIndex = 0;
			// 
			// lblCount
			// 
			this.lblCount.AutoSize = true;
			this.lblCount.Location = new Point(249, 53);
			this.lblCount.Name = "lblCount";
			this.lblCount.Size = new Size(0, 18);
			this.lblCount.TabIndex = 1;
			this.lblCount.Visible = false;
			// 
			// ProgressBar1
			// 
			this.ProgressBar1.Location = new Point(1, 77);
			this.ProgressBar1.Name = "ProgressBar1";
			this.ProgressBar1.Size = new Size(568, 23);
			this.ProgressBar1.TabIndex = 2;
			// 
			// frmStatus
			// 
			this.AutoScaleDimensions = new SizeF(7.0f, 18.0f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(571, 103);
			this.ControlBox = false;
			this.Controls.Add(this.ProgressBar1);
			this.Controls.Add(this.lblCount);
			this.Controls.Add(this.lblStatus);
			this.Font = new Font("メイリオ", 9.0f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte(128));
			this.Margin = new Padding(3, 4, 3, 4);
			this.Name = "frmStatus";
			this.Text = "通信中";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal virtual Label lblStatus
		{
			get
			{
				return _lblStatus;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblStatus = value;
			}
		}
		private Label _lblStatus;
		internal virtual Label lblCount
		{
			get
			{
				return _lblCount;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblCount = value;
			}
		}
		private Label _lblCount;
		internal virtual ProgressBar ProgressBar1
		{
			get
			{
				return _ProgressBar1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ProgressBar1 = value;
			}
		}
		private ProgressBar _ProgressBar1;
	}
}
