/*
 * Starts the application with visual styles and runs MenuForm as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace createMenues
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MenuForm());
        }
    }
}
