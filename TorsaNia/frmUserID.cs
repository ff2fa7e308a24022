/*
 * Collects a user ID split over three four-character boxes, moving focus forward as each fills,
 * and closes the form on sign-in once every box has text. The designer property setters attach the
 * TextChanged and Click handlers defined here.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace TorsaNia
{
    public partial class frmUserID
    {
        private void frmUserID_Load(object sender, EventArgs e)
        {
            PictureBox5.ImageLocation = "calsarix_icon2.png";
            PictureBox2.ImageLocation = "logo_white_w90.png";
        }
        private void btnBackup_Click(object sender, EventArgs e)
        {

        }
        private void cmdEnd_Click(object sender, EventArgs e)
        {
            ProjectData.EndApp();

        }
        private void txtUserID1_TextChanged_1(object sender, EventArgs e)
        {

            // MaxLength is 4, so a length of 4 means this box is full and typing carries on in the
            // next box.
            if (Strings.Len(txtUserID1.Text) == 4)
                txtUserID2.Focus();

        }

        private void txtUserID2_TextChanged_1(object sender, EventArgs e)
        {
            if (Strings.Len(txtUserID2.Text) == 4)
                txtUserID3.Focus();

        }

        private void txtUserID3_TextChanged_1(object sender, EventArgs e)
        {
            // The last full box moves focus to the sign-in button; it does not submit.
            if (Strings.Len(txtUserID3.Text) == 4)
                btnLogin.Focus();

        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Null counts as empty. Boxes are checked in order, so only the first empty one is
            // reported and focused; partial entries such as "12" pass.
            if ((txtUserID1.Text ?? "") == "")
            {
                MessageBox.Show("ユーザIDを入力してください。", "サインイン不可", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUserID1.Focus();
            }
            else if ((txtUserID2.Text ?? "") == "")
            {
                MessageBox.Show("ユーザIDを入力してください。", "サインイン不可", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUserID2.Focus();

            }
            else if ((txtUserID3.Text ?? "") == "")
            {
                MessageBox.Show("ユーザIDを入力してください。", "サインイン不可", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUserID3.Focus();
            }
            else
                Close();
        }

        /// <summary>
        /// Cancel ends the whole application, not just this form.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            ProjectData.EndApp();

        }
    }
}
