/*
 * Builds the status window, centers it on screen and sets its opening message before display.
 */
using System;
using System.Windows.Forms;

namespace CyneNo
{
	public partial class frmStatus
	{
		public frmStatus()
		{
			Load += frmStatus_Load;
			InitializeComponent();
			this.StartPosition = FormStartPosition.CenterScreen;
			// Must follow InitializeComponent, which creates lblStatus; before that call the label
			// is null.
			lblStatus.Text = "クラウドに接続中です。しばらくおまちください。";
			this.Refresh();
		}

		private void frmStatus_Load(object sender, EventArgs e)
		{
		}
	}
}
