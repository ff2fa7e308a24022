/*
 * Starts the program with visual styles on and runs frmUserID as the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace TorsaNia
{
    static class Module1
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmUserID());
        }
    }
}
