using System.Threading;
using System.Windows.Forms;
using CyneNo;
using TorsaNia;
using Xunit;

namespace Calsarix.Tests
{
    // The windows of 009 and 011 as their starts create them, one at a time: they share the X
    // display's focus with each other and with the programs StartTests runs.
    [Collection("X display")]
    public class WinFormsTests
    {
        // Mono loads a PictureBox's ImageLocation on the box's own WebClient, which takes one load
        // at a time and is free only a while after the picture shows; the form's Load sets the
        // location again, and a load that finds it busy throws and ends every open form. So the
        // designer's loads end first, as in the program's own start, and Load's run at once.
        static frmUserID ShowUserIdForm()
        {
            var form = new frmUserID();
            for (int i = 0; i < 500 && (form.PictureBox5.Image == null || form.PictureBox2.Image == null); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            form.PictureBox5.WaitOnLoad = true;
            form.PictureBox2.WaitOnLoad = true;
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void AFullBoxMovesTheFocusToTheNextBox()
        {
            using (var form = ShowUserIdForm())
            {
                // Wait for the shown form to put the focus in its first box, then for the move.
                for (int i = 0; i < 500 && form.ActiveControl != form.txtUserID1; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                form.txtUserID1.Text = "abcd";
                for (int i = 0; i < 500 && form.ActiveControl != form.txtUserID2; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Same(form.txtUserID2, form.ActiveControl);
            }
        }

        [Fact]
        public void SignInWithAnEmptyBoxWarnsAndKeepsTheWindowOpen()
        {
            using (var form = ShowUserIdForm())
            {
                form.txtUserID1.Text = "abcd";
                form.txtUserID3.Text = "ijkl";
                string warning = null;
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    // Ticks come only from the message box's own loop, so the last open window is the box.
                    Form box = Application.OpenForms[Application.OpenForms.Count - 1];
                    warning = box.Text;
                    box.Close();
                };
                timer.Start();
                form.btnLogin.PerformClick();
                timer.Dispose();
                Assert.Equal("サインイン不可", warning);
                Assert.True(form.Visible);
                Assert.Same(form.txtUserID2, form.ActiveControl);
            }
        }

        [Fact]
        public void SignInWithAllBoxesFilledClosesTheWindow()
        {
            using (var form = ShowUserIdForm())
            {
                form.txtUserID1.Text = "abcd";
                form.txtUserID2.Text = "efgh";
                form.txtUserID3.Text = "ijkl";
                form.btnLogin.PerformClick();
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void TheStatusWindowShowsThatItIsConnecting()
        {
            using (var form = new frmStatus())
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("通信中", form.Text);
                Assert.Equal("クラウドに接続中です。しばらくおまちください。", form.lblStatus.Text);
                Assert.True(form.lblStatus.Visible);
            }
        }
    }
}
