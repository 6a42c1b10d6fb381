/*
 * Starts the Windows Forms message loop on frmUpdate, passing it the first command-line argument
 * when there is one.
 */
using System;
using System.Windows.Forms;

namespace TransferDatabase
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(args.Length > 0 ? new frmUpdate(args[0]) : new frmUpdate());
        }
    }
}
