using System;
using System.Windows.Forms;

namespace HT_CheckProcess
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Login hides this form instead of closing it, so the message loop keeps running.
            Application.Run(new Form_Login());
        }
    }
}
