/*
 * Starts the program as two message loops in turn, one for each window.
 */
using System;
using System.Windows.Forms;

namespace Browser
{
    static class Program
    {
        /// <summary>
        ///     The main window runs only after the registration window has raised RegSuccessed.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool registered = false;
            FrmRegister frmRegister = new FrmRegister();
            frmRegister.RegSuccessed += delegate
            {
                registered = true;
                frmRegister.Close();
            };
            // Run returns only when the registration window closes; closing it any other way
            // leaves registered false, so the program ends.
            Application.Run(frmRegister);

            if (registered)
            {
                Application.Run(new FrmMain());
            }
        }
    }
}
