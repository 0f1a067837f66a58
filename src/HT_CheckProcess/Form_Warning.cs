/*
 * Shows a red topmost NG screen with a caller-supplied message and stays open until a barcode is
 * scanned. Scans arrive through the shared BtScanLib instance. Offline, any scan closes the form.
 * Online, the first '%'-separated field must match a user permission record before the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using HT_CheckProcess.lib;
using resolution;

namespace HT_CheckProcess
{
    public partial class Form_Warning : Form
    {

        private BtScanLib btScanLib;
        bool _offLine = false;


        public Form_Warning(string textWarning, bool offLine)
        {
            InitializeComponent();

            lblWarning.Text = textWarning;
            _offLine = offLine;

            // BtScanLib is one shared instance, so this subscription would outlive the form; both
            // closing paths below unsubscribe and disable the scanner before Close.
            btScanLib = BtScanLib.getInstance();
            btScanLib.OnScan += new ScanEventHandler(btScanLib_OnScan);
            btScanLib.Debug = false;
            btScanLib.Enable();
       }
        private void btScanLib_OnScan(string result)
        {
            // Split always yields at least one element, so barcode[0] always exists; for "L01%X"
            // it is "L01", and for "L01" alone it is the whole string.
            var barcode = result.Split('%').ToList();

            if (_offLine == true)
            {
                btScanLib.OnScan -= new ScanEventHandler(btScanLib_OnScan);
                btScanLib.Disable();
                Close();
            }
            else
            {
                CheckProcess cp = new CheckProcess();

                //check Leader is valid
                DataTable dt = cp.getDataUserIDPermission(barcode[0]);
                // Zero rows means the scanned ID has no matching permission record, so the device
                // vibrates and buzzes, a message box is shown, and the form stays open and
                // subscribed for the next scan.
                if (dt.Rows.Count == 0)
                {
                    HT_CheckProcess.lib.BtSysLib.vibrateOn(100, 1);
                    HT_CheckProcess.lib.BtSysLib.buzzerOn(400, 1);
                    MessageBox.Show("โปรดสแกน LEADER หรือ ADMIN");
                }
                else
                {
                    btScanLib.OnScan -= new ScanEventHandler(btScanLib_OnScan);
                    btScanLib.Disable();
                    Close();
                }
             }
        }   

        void Form_Warning_Load(object sender, EventArgs e)
        {
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            MaximizeBox = !MaximizeBox;
            MinimizeBox = !MinimizeBox;

            txtScanLeader.BackColor = Color.LightYellow;

        }
    }
}
