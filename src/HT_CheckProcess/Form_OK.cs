/*
 * Shows a topmost notice with caller-supplied text and background color, and closes when OK is
 * pressed. On load, a 240-pixel-wide primary screen passes the form to VGAtoQVGA, and focus moves
 * to the OK button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using resolution;

namespace HT_CheckProcess
{
    public partial class Form_OK : Form
    {
        string _Color;

        public Form_OK(string textWarning, string strColor)
        {
            InitializeComponent();

            lblWarning.Text = textWarning;
            _Color = strColor;

            // Only the exact, case-sensitive strings "Green" and "Blue" change the color; "green"
            // or any other value keeps the Blue set in the designer.
            if (_Color == "Green")
            {
                BackColor = Color.Green;
            }
            else if (_Color == "Blue")
            {
                BackColor = Color.Blue;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

         void Form_OK_Load(object sender, EventArgs e)
        {
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }
            MaximizeBox = !MaximizeBox;
            MinimizeBox = !MinimizeBox;

            btnOK.Focus();

        }
    }
}
