/*
 * Enables visual styles and runs mainForm on the STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace IEC1107C_4P
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new mainForm());
        }
    }
}
