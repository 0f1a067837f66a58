/*
 * Runs the login screen. On load it fills a uid-keyed user dictionary, an index-aligned user list
 * and the username combo box from CheckProcess database rows, then writes the settings file's
 * device number to the terminal. A user is chosen from the combo box or by scanning a code of the
 * form uid or uid%password. Login checks the typed password against the list entry at the combo
 * index, or skips the check when the offline box is ticked, then unhooks the scanner, opens
 * Form_CheckProcess and hides this form. Ticking offline requires Form_Password to set isPassword,
 * and timer1 clears offline again after its interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Reflection;
using Bt.SysLib;
using Bt;
using CsvReadWrite;
using System.Data;
using System.Data.SqlClient;
using HT_CheckProcess.lib;

namespace HT_CheckProcess
{
    public partial class Form_Login : Form
    {
        private lib.LogWriter logger = lib.LogWriter.getInstance();

        /// <summary>
        /// Overwritten in Form_Login_Load with the folder of the running executable.
        /// </summary>
        public String AppPath = @"\FlashDisk\BT_FILES\drv1\QUAVEZO";

        public String userName = "";

        /// <summary>
        /// Set on login to the selected combo item, which SetUserInfo fills with USERID values.
        /// </summary>
        public string fullName = string.Empty;

        /// <summary>
        /// Set when the user declines going back online; the handler call that re-checks the box
        /// then skips the password dialog.
        /// </summary>
        private bool IsNo = false;

        /// <summary>
        /// Set when offline is turned off by a refused password dialog or by the timer, so the
        /// check box handler skips the confirmation prompt.
        /// </summary>
        private bool IsPasswordClose = false;

        /// <summary>
        /// Assigned in Form_Login_Load; SetUserInfo writes DevNO through it.
        /// </summary>
        public static Form_Login _Form_LoginInstance;

        public Dictionary<String, Users.User> userList;

        /// <summary>
        /// Filled in the same loop and order as the combo items, so a combo index is also an index
        /// into this list.
        /// </summary>
        public List<Users.User> passwordList;

        public List<List<String>> mngList;

        public List<List<String>> Settings;

        public string DevNO = "01";

        public string HT = "01";

        public string SETTINGS_FILE = @"\FlashDisk\BT_FILES\drv1\QUAVEZO\Settings.csv";

        public string LOG_DIR = @"\FlashDisk\BT_FILES\drv1\QUAVEZO\log\";

        public string CSV_REMOTE_DIR = "";

        HT_CheckProcess.lib.BtScanLib btScanLib;

        /// <summary>
        /// Read after the Form_Password dialog closes; the handler resets it to false once offline
        /// mode is accepted.
        /// </summary>
        public static bool isPassword = false;

        
        public Form_Login()
        {
            
            InitializeComponent();

            lblHTID.Text = "Handy Id :" + HT;
            btScanLib = lib.BtScanLib.getInstance();
            // The scanner is enabled here, before Form_Login_Load fills userList.
            btScanLib.OnScan += new lib.ScanEventHandler(btScanLib_OnScan);
            btScanLib.Debug = false;
            btScanLib.Enable();
        }

        /// <summary>
        /// "U01%1234" splits into uid and password and logs in at once, "U01" selects the user and
        /// focuses the password box, and three or more parts only select the user. An unknown uid
        /// vibrates, beeps and shows lblError.
        /// </summary>
        private void btScanLib_OnScan(string result)
        {
            List<string> parameter = result.Split('%').ToList();
            Users.User _user;

            if (!userList.TryGetValue(parameter[0], out _user))
            {
                lib.BtSysLib.vibrateOn(100, 1);
                lib.BtSysLib.buzzerOn(400, 1);
                lblError.Visible = true;
            }
            else
            {
                // The combo holds uids, so IndexOf finds the row; setting SelectedIndex also
                // raises cmbUsername_SelectedIndexChanged, which writes lblUid.
                cmbUsername.SelectedIndex = cmbUsername.Items.IndexOf(_user.Uid);
                lblError.Visible = false;

                if (parameter.Count == 2)
                {
                    lblUid.Text = parameter[0];
                    txtPassword.Text = parameter[1];
                    Login();
                }
                else if (parameter.Count == 1)
                {
                    lblUid.Text = parameter[0];
                    txtPassword.Focus();
                    return;
                }
                // Reached only when the scan had more than two parts.
                txtPassword.Focus();
                
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                btnLogin_Click(sender, e);
        }

        private void Login()
        {   
            try
            {
                // Offline mode passes the uid with true and never reads the password list.
                if (cbxOffLine.Checked == true)
                {
                    lblError.Visible = false;
                    // Removing a new delegate instance works because delegates with the same
                    // target and method compare equal.
                    btScanLib.OnScan -= new lib.ScanEventHandler(btScanLib_OnScan);
                    btScanLib.Disable();
                    Form form = new Form_CheckProcess(true, lblUid.Text);
                    form.Show();
                    this.Hide();
                    return;
                }
                // -1 means no user was selected or scanned.
                if (cmbUsername.SelectedIndex == -1)
                {
                    MessageBox.Show("Input Error");
                    return;
                }
                // Depends on passwordList and the combo items sharing the same order.
                string _pass = passwordList[cmbUsername.SelectedIndex].Password;
                if (_pass == txtPassword.Text)
                {
                    userName = lblUid.Text;
                    fullName = this.cmbUsername.SelectedItem.ToString();
                    lblError.Visible = false;
                    btScanLib.OnScan -= new lib.ScanEventHandler(btScanLib_OnScan);
                    btScanLib.Disable();
                    Form form = new Form_CheckProcess(false, userName);
                    form.Show();
                    this.Hide();                    
                }
                else
                {
                    lblError.Visible = true;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.ToString(), "Input Error");
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Login();
        }

        private void Form_Login_Load(object sender, EventArgs e)
        {
            // A 240-pixel-wide screen gets the layout scaled down from VGA to QVGA.
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;

            _Form_LoginInstance = this;
            // The module path is cut at its last separator, so
            // "\FlashDisk\BT_FILES\drv1\QUAVEZO\HT_CheckProcess.exe" gives
            // "\FlashDisk\BT_FILES\drv1\QUAVEZO".
            String _exeName = this.GetType().Assembly.GetModules()[0].FullyQualifiedName;
            int _index = _exeName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);

            AppPath = _exeName.Substring(0, _index);

            try
            {
                // A database or settings error is only shown and loading goes on, so the user
                // lists may be left partly filled.
                SetUserInfo();
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, "Alert");
            }
            IsPasswordClose = false;
            this.Text = "Checking Process V." + typeof(Form_Login).Assembly.GetName().Version;
        }
      
        public void SetUserInfo()
        {
            // Retrieve user list and password list from the database
            userList = Users.GetInstance();
            // The combo box is cleared only when rows come back, while this list is always
            // replaced.
            passwordList = new List<Users.User>();
            List<String> _lineStr = null;
            CheckProcess cp = new CheckProcess();
            DataTable Dt = cp.getDataUserAll();
            if (Dt.Rows.Count > 0)
            {
                cmbUsername.Items.Clear();

                foreach (DataRow Row in Dt.Rows)
                {
                    Users.User _user = new Users.User()
                    {
                        Name = Row["NAME"].ToString().Trim(),
                        Uid = Row["USERID"].ToString().Trim(),
                        Password = Row["PASSWORD"].ToString().Trim(),
                        Permission = Row["PERMISSION"].ToString().Trim()
                    };

                    // Dictionary.Add throws on a USERID that repeats or is already in the
                    // dictionary from Users.GetInstance, which ends the loop and reaches the alert
                    // in Form_Login_Load.
                    userList.Add(Row["USERID"].ToString().Trim(), _user);
                    cmbUsername.Items.Add(Row["USERID"].ToString().Trim());
                    passwordList.Add(_user);
                }
            }



            Settings = new List<List<String>>();
            using (CsvReader _csvReader = new CsvReader(SETTINGS_FILE))
            {
                while ((_lineStr = _csvReader.ReadRow()) != null)
                {
                    Settings.Add(_lineStr);
                }

                try
                {
                    // The first cell of the first settings row is the device number.
                    _Form_LoginInstance.DevNO = Settings[0][0].Replace("\r", "");

                    // Allocates room for 32 UTF-16 characters plus a terminator, copies the
                    // null-terminated device number in, hands it to the terminal as the handy
                    // number, then frees the buffer.
                    IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(System.Runtime.InteropServices.Marshal.SizeOf(typeof(Char)) * (32 + 1));
                    byte[] mb = Encoding.Unicode.GetBytes(Settings[0][0] + '\0');
                    System.Runtime.InteropServices.Marshal.Copy(mb, 0, ptr, mb.Length);
                    Terminal.btSetHandyParameter((uint)Bt.SysLib.Terminal.btParameter.BT_HANDY_NO, ptr);
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptr);
                }
                catch (Exception e1)
                {
                    MessageBox.Show(e1.ToString(), "Alert");
                }
            }
        }

        private void removeExpireData()
        {

        }

        private void cmbUsername_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                
                // An index of -1 throws here and is swallowed, leaving lblUid unchanged.
                lblUid.Text = passwordList[cmbUsername.SelectedIndex].Uid;
            }
            catch (Exception)
            {
            }
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Setting Checked inside this handler re-enters it. After a refused dialog,
        /// IsPasswordClose makes that nested call do nothing. After a "No" at the prompt, IsNo
        /// makes the nested re-check skip the dialog and leaves timer1 running.
        /// </summary>
        private void cbxOffLine_CheckStateChanged(object sender, EventArgs e)
        {
            if (isPassword == false)
            {
                if (cbxOffLine.Checked == true)
                {
                    if (IsNo == false)
                    {
                        Form frm = new Form_Password();
                        frm.ShowDialog();
                        frm.Dispose();

                        if (isPassword == false)
                        {
                            IsPasswordClose = true;
                            // Unchecking raises this handler again, where IsPasswordClose
                            // suppresses the prompt.
                            cbxOffLine.Checked = false;
                            return;
                        }
                        else
                        {
                            isPassword = false;
                            // Starts the 3600000 ms countdown, one hour, after which timer1_Tick_1
                            // turns offline off.
                            timer1.Enabled = true;
                        }
                    }
                    IsNo = false;
                    IsPasswordClose = false;
                }
            }
            if (cbxOffLine.Checked == false && IsPasswordClose == false)
            {
                // "No" is the default button, so a stray key press keeps offline mode.
                DialogResult DR = MessageBox.Show("คุณต้องการเปลี่ยนเป็น OnLine หรือไม่ ?", "คำถาม",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (DR == System.Windows.Forms.DialogResult.Yes)
                {
                    isPassword = false;
                    timer1.Enabled = false;
                }
                else if (DR == System.Windows.Forms.DialogResult.No)
                {
                    IsNo = true;
                    cbxOffLine.CheckState = CheckState.Checked;
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {

        }

        private void timer1_Tick_1(object sender, EventArgs e)
        {
            // Stops the timer first so it fires once per offline session; IsPasswordClose makes
            // the uncheck below skip the prompt.
            timer1.Enabled = false;
            IsPasswordClose = true;
            cbxOffLine.Checked = false;
        }

    }
}
