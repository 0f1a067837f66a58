/*
 * Asks for a confirmation code, checks it against a value read from a settings CSV, and reports
 * the outcome through the static Form_Login.isPassword. A match sets the flag true and closes the
 * form. A wrong entry sets it false, shows a message and keeps the form open; cancel sets it false
 * and closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CsvReadWrite;

namespace HT_CheckProcess
{
    public partial class Form_Password : Form
    {
        public Form_Password()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The off-line code is the seventh field of Settings.csv's first row.
            List<string> settings;
            using (CsvReader _csvReader = new CsvReader(@"\FlashDisk\BT_FILES\drv1\QUAVEZO\Settings.csv"))
                settings = _csvReader.ReadRow();
            // The Count check keeps a short row from throwing. The typed text is trimmed, but the
            // stored value only has its carriage returns removed.
            if (settings.Count > 6 && txtPassword.Text.Trim() == settings[6].Replace("\r", ""))
            {
                Form_Login.isPassword = true;
                this.Close();
            }
            else
            {
                Form_Login.isPassword = false;
                MessageBox.Show("ใส่รหัสไม่ถูกต้อง", "ยืนยัน", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnClose_Click_1(object sender, EventArgs e)
        {
            Form_Login.isPassword = false;
            this.Close();
        }

        private void Form_Password_Load(object sender, EventArgs e)
        {
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            // Inverts the current values instead of setting them, so the defaults of true both
            // become false.
            MaximizeBox = !MaximizeBox;
            MinimizeBox = !MinimizeBox;
        }
    }
}
