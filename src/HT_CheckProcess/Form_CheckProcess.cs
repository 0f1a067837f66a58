/*
 * Runs a three-stage packing check on a handheld scanner form: an order-sheet scan loads the
 * expected customer parts and quantities, then each 1-way kanban scan must be followed by a
 * matching customer kanban scan, which counts one piece against that part. btScanLib_OnScan picks
 * the stage by which of the three text boxes are still empty, checks each scan against the
 * database when online and against in-memory lists in both modes, and rebinds the grid. Every
 * accepted pair is buffered in eleven parallel lists. When the last part row is complete, the
 * buffer goes either to the database or to a CSV file, depending on the Off Line check box. The
 * check box and a one-hour timer switch between offline and online, with a password required to go
 * offline.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace HT_CheckProcess
{
    public partial class Form_CheckProcess : Form
    {
        /// <summary>
        /// Scanner singleton from getInstance; its OnScan event drives all of the form's scan
        /// handling.
        /// </summary>
        HT_CheckProcess.lib.BtScanLib btScanLib;

        /// <summary>
        /// Rows still to be packed for the current order, one per customer part. A row is removed
        /// once its packed count reaches the order quantity, and an empty list ends the order.
        /// </summary>
        List<DisplayTable> lstPartsTable = new List<DisplayTable>();

        /// <summary>
        /// Serials of accepted 1-way kanbans, checked before a kanban is accepted, so the same
        /// serial cannot be counted twice even offline, where the database check is skipped.
        /// </summary>
        List<string> lstKBSerial = new List<string>();
        /// <summary>
        /// Full text of accepted customer kanban scans, used the same way to reject a repeated
        /// customer kanban.
        /// </summary>
        List<string> lstGateway = new List<string>();
        
        /// <summary>
        /// Values carried from the 1-way kanban stage to the customer kanban stage, where they are
        /// logged with the pair.
        /// </summary>
        private string strScanPacked;
        private int intScanPacked;
        private string scan1WayKanban;
        private string serial1WayKanban;
        private string scanGatewayKanban;

        /// <summary>
        /// _offLine holds the mode the form was opened in until the first CheckStateChanged clears
        /// it. _onLine is set by the timer when an order is in progress, and makes the app exit
        /// once that order finishes.
        /// </summary>
        private bool _offLine;
        private bool _onLine;
        /// <summary>
        /// Customer part from the last accepted 1-way kanban, in the "XXXXX-YYYYY" form, which the
        /// customer kanban must match.
        /// </summary>
        private string kanbanCust;
        /// <summary>
        /// Buffer of accepted scan pairs. Entry j of every list belongs to the same pair, so all
        /// eleven lists are appended together and cleared together, and the flush loop indexes them
        /// by the count of Lscan1WayKanban.
        /// </summary>
        List<string> Lscan1WayKanban = new List<string>();
        List<string> Lserial1WayKanban = new List<string>();
        List<string> LPKLNo = new List<string>();
        List<string> LPartID = new List<string>();
        List<string> LstrCust = new List<string>();
        List<int> LintOrder = new List<int>();
        List<int> LintScanPacked = new List<int>();
        List<string> LdateScan = new List<string>();
        List<string> LtimeScan = new List<string>();
        List<string> LscanGatewayKanban = new List<string>();
        List<string> LuserName = new List<string>();

        private string _userName;

        /// <summary>
        /// IsNo marks that the user declined to go online, so that the re-check it triggers skips
        /// the password prompt. IsPasswordClose marks an unchecking done by code, so that the
        /// go-online question is not asked.
        /// </summary>
        private bool IsNo = false;
        private bool IsPasswordClose = false;

        public Form_CheckProcess(bool offLine,string userName)
        {
            InitializeComponent();
            // _offLine is assigned before the check box is set. The CheckStateChanged this raises
            // then sees that the form started offline and skips the password prompt.
            _offLine = offLine;
            _userName = userName;
            cbxOffLine.CheckState = _offLine ? CheckState.Checked : CheckState.Unchecked;
            btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
            btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
            btScanLib.Debug = false;

            // The handler is attached before Enable, so no scan arrives while unhandled.
            btScanLib.Enable();

            // The timer runs only when the form starts offline. Its one-hour interval is set in
            // the designer, after which timer1_Tick ends offline mode.
            if (offLine) {
                timer1.Enabled = true;
            } else {
                timer1.Enabled = false;
            }
            _onLine = false;
        }

        /// <summary>
        /// Appends one buffered scan pair as a comma-joined CSV line, with the fields in the same
        /// order as the header. The caller strips line breaks from the free-text fields, so each
        /// record stays on one line.
        /// </summary>
        void writeCSV(string scan1WayKanban, string serial1WayKanban, string txtPKLNo, string txtPartID, string strCust, int intOrder, int intScanPacked, string strDate, string strTime, string scanGatewayKanban, string strBy)
        {
                string csvPath = @"\FlashDisk\BT_FILES\drv1\QUAVEZO\OFFLINE\ScanDataLog.csv";
                string textLog = scan1WayKanban + ","
                                + serial1WayKanban + ","
                                + txtPKLNo + ","
                                + txtPartID + ","
                                + strCust + ","
                                + Convert.ToString(intOrder) + ","
                                + Convert.ToString(intScanPacked) + ","
                                + strDate + ","
                                + strTime + ","
                                + scanGatewayKanban + ","
                                + strBy;
                // The header is written only when the file does not exist yet, so later calls just
                // append rows under it.
                if (!File.Exists(csvPath))
                {
                    string text1 = "1-WAY_KANBAN,SERIAL,CUSTOMER_ORDER_NO,PART_ID,CUST_PART,ORDER_QTY,PACKED_QTY,DELIVERY_DATE,DELIVERY_TIME,KANBAN_ลูกค้า,DELIVERY_BY";
                    using (StreamWriter sw = File.CreateText(csvPath))
                        sw.WriteLine(text1);
                }
                using (StreamWriter sw = File.AppendText(csvPath))
                    sw.WriteLine(textLog);
        }

               
        /// <summary>
        /// Handles every scan and picks the stage by which text box is still empty. An empty order
        /// number means an order sheet. Otherwise, an empty part ID means a 1-way kanban, and an
        /// empty customer part means a customer kanban. Paths that reject a scan and return leave
        /// the grid as it was. Paths that accept a scan, or fall through, reach the rebinding at
        /// the end.
        /// </summary>
        private void btScanLib_OnScan(String result)
        {
                List<String> ScanDetail;
                List<String> list;
                if (this.txtPKLNo.Text == String.Empty)
                {
                    // Splitting on both CR and LF leaves an empty entry between each CR LF pair,
                    // which is why empty lines are skipped below. A line that is just "$" ends the
                    // sheet, and lines after it are ignored.
                    list = result.Split(Environment.NewLine.ToCharArray()).ToList();
                    foreach (String orderLine in list)
                    {
                        if (orderLine == "$")
                        {break;}
                        else if (orderLine == "") { continue; }
                        DisplayTable tempTable = new DisplayTable();

                        // Each sheet line must have exactly three comma-separated fields: order
                        // number, customer part and order quantity. The packed count starts at
                        // "0". Every line overwrites txtPKLNo, so the last line's order number is
                        // the one kept.
                        ScanDetail = orderLine.Split(',').ToList();
                        if (ScanDetail.Count == 3)
                        {
                            this.txtPKLNo.Text = ScanDetail[0];
                            tempTable.Cust = ScanDetail[1];
                            tempTable.Order = ScanDetail[2];
                            tempTable.Packed = "0";
                            // If the duplicate check against the database throws, the error is
                            // shown and the order sheet is rejected.
                            try{
                                // The duplicate check runs for each line, and only online. A hit
                                // rejects the whole sheet and clears rows already added from
                                // earlier lines.
                                if(!cbxOffLine.Checked){
                                CheckProcess checkProcess = new CheckProcess();
                                DataTable dataTable = checkProcess.getDataScanOrderSheet(ScanDetail[0]);
                                if (dataTable.Rows.Count > 0)
                                {
                                    // The handler is detached and the scanner disabled while the
                                    // modal warning is shown, so scans cannot re-enter this
                                    // method. Afterwards the singleton is fetched again and the
                                    // handler reattached. Every warning below repeats this
                                    // pattern.
                                    btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                    btScanLib.Disable();
                                    Form frmWarn1 = new Form_Warning("สแกน Order Customer No. ซ้ำ",cbxOffLine.Checked);
                                    frmWarn1.ShowDialog();
                                    frmWarn1.Dispose();
                                    this.txtPKLNo.Text = string.Empty;
                                    lstPartsTable.Clear();
                                    this.dataGrid.DataSource = new BindingList<DisplayTable>(lstPartsTable);
                                    btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                                    btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                    btScanLib.Debug = false;
                                    btScanLib.Enable();
                                    return;
                                }
                                }
                            }catch(Exception ex){
                                MessageBox.Show(ex.Message);
                                this.txtPKLNo.Text = string.Empty;
                                lstPartsTable.Clear();
                                this.dataGrid.DataSource = new BindingList<DisplayTable>(lstPartsTable);
                                return;
                            }
                            // A row is added only after it has passed the duplicate check.
                            lstPartsTable.Add(tempTable);
                        }
                        else
                        {
                            // A malformed line rejects the scan, with the rows added from earlier
                            // lines of the same scan.
                            MessageBox.Show("สแกน Customer Order ไม่ถูกต้อง");
                            this.txtPKLNo.Text = string.Empty;
                            lstPartsTable.Clear();
                            this.dataGrid.DataSource = new BindingList<DisplayTable>(lstPartsTable);
                            return;
                        }
                    }
                    // Green marks a finished field and yellow the next one to scan, here the 1-way
                    // kanban.
                    this.txtPKLNo.BackColor = Color.LightGreen;
                    this.txtPartID.BackColor = Color.LightYellow;
                    this.txtCustPart.BackColor = Color.WhiteSmoke;
                    
                }
                else if (this.txtPartID.Text == String.Empty)
                {
                    // A 1-way kanban must split on '$' into exactly ten fields, the first being
                    // "PCSYS". Field 1 is the serial, field 2 the part ID, field 4 the customer
                    // part as ten characters with no dash, and field 6 a packed quantity.
                    ScanDetail = result.Split('$').ToList();
                    if (ScanDetail.Count == 10 && ScanDetail[0] == "PCSYS")
                    {
                        // Stored before validation. A rejected scan is overwritten by the next
                        // accepted one before anything is logged.
                        scan1WayKanban = result;
                        try{
                            if (!cbxOffLine.Checked) {
                                CheckProcess checkProcess = new CheckProcess();
                                DataTable dataTable = checkProcess.getDataScanKanban(result);
                                if (dataTable.Rows.Count > 0)
                                {
                                    btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                    btScanLib.Disable();
                                    Form frmWarn1 = new Form_Warning("สแกน 1-Way Kanban ซ้ำ",cbxOffLine.Checked);
                                    frmWarn1.ShowDialog();
                                    frmWarn1.Dispose();
                                    btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                                    btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                    btScanLib.Debug = false;
                                    btScanLib.Enable();
                                    return;
                                }
                            }
                        }catch(Exception ex){
                            MessageBox.Show(ex.Message);
                            return;
                        }
                        foreach (var tempTable in lstPartsTable)
                        {
                            // Field 4 is split as 5 + 5 characters joined by a dash, so
                            // "ABCDE12345" is compared as "ABCDE-12345". A field shorter than ten
                            // characters makes Substring throw here, outside the try.
                            if (tempTable.Cust == ScanDetail[4].Substring(0, 5) + "-" + ScanDetail[4].Substring(5, 5))
                            {
                                if (!lstKBSerial.Contains(ScanDetail[1]))
                                {
                                    this.txtPartID.Text = ScanDetail[2];
                                    this.strScanPacked = ScanDetail[6];
                                    // Each accepted kanban counts as exactly one piece in the
                                    // customer kanban stage.
                                    this.intScanPacked = 1;
                                    lstKBSerial.Add(ScanDetail[1]);
                                    serial1WayKanban = ScanDetail[1];
                                    kanbanCust = ScanDetail[4].Substring(0, 5) + "-" + ScanDetail[4].Substring(5, 5);
                                }
                                else
                                {
                                    btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                    btScanLib.Disable();
                                    Form frmWarn2 = new Form_Warning("สแกน 1Way Kanban ซ้ำ", cbxOffLine.Checked);
                                    frmWarn2.ShowDialog();
                                    frmWarn2.Dispose();
                                    btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                                    btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                    btScanLib.Debug = false;
                                    btScanLib.Enable();
                                    return;
                                }
                                // Only the first row with this customer part is considered.
                                break;
                            }
                        }
                        // Still empty means that no row matched the customer part, so the kanban
                        // does not belong to this order.
                        if (this.txtPartID.Text == String.Empty)
                        {
                            btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Disable();
                            Form frmWarn2 = new Form_Warning("สแกน 1Way Kanban ไม่ถูกต้อง",cbxOffLine.Checked);
                            frmWarn2.ShowDialog();
                            frmWarn2.Dispose();
                            btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                            btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Debug = false;
                            btScanLib.Enable();
                            return;
                        }
                    }
                    else
                    {
                        // Wrong format: a message is shown and the scan is dropped. The stage does
                        // not change.
                        MessageBox.Show("โปรดสแกน 1Way Kanban");
                        return;
                    }
                    // Next expected scan is the customer kanban.
                    this.txtPKLNo.BackColor = Color.LightGreen;
                    this.txtPartID.BackColor = Color.LightGreen;
                    this.txtCustPart.BackColor = Color.LightYellow;
                }
                else if (this.txtCustPart.Text == String.Empty)
                {
                    // A customer kanban must be exactly 83 characters. Characters 0 to 14,
                    // trimmed, are the order number, and characters 15 to 24 form the customer
                    // part, split 5 + 5 with a dash as in the 1-way kanban stage.
                    if (result.Length == 83)
                    {
                        String strCusPONo = result.Substring(0, 15).Trim();
                        String strCust = result.Substring(15, 5) + "-" + result.Substring(20, 5);
                        // Database duplicate check for the customer kanban, online only.
                        if (!cbxOffLine.Checked) {
                            CheckProcess checkProcess = new CheckProcess();
                            DataTable dataTable = checkProcess.getDataScanGatewayKanban(result);

                            if (dataTable.Rows.Count > 0)
                            {
                                btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                btScanLib.Disable();
                                Form frmWarn2 = new Form_Warning("สแกน Kanban ลูกค้าซ้ำ", cbxOffLine.Checked);
                                frmWarn2.ShowDialog();
                                frmWarn2.Dispose();
                                btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                                btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                                btScanLib.Debug = false;
                                btScanLib.Enable();
                                return;
                            }
                        }
                        // The customer kanban must belong to the order loaded from the sheet, and
                        // to the same customer part as the 1-way kanban just scanned.
                        if (strCusPONo != this.txtPKLNo.Text)
                        {
                            btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Disable();
                            Form frmWarn2 = new Form_Warning("สแกน Customer Order ไม่ถูกต้อง", cbxOffLine.Checked);
                            frmWarn2.ShowDialog();
                            frmWarn2.Dispose();
                            btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                            btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Debug = false;
                            btScanLib.Enable();
                            return;
                        }
                        if (kanbanCust != strCust)
                        {
                            btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Disable();
                            Form frmWarn2 = new Form_Warning("สแกน Customer Part ไม่ถูกต้อง", cbxOffLine.Checked);
                            frmWarn2.ShowDialog();
                            frmWarn2.Dispose();
                            btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                            btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Debug = false;
                            btScanLib.Enable();
                            return;
                        }
                        // In-memory duplicate check, which applies offline as well. The scan is
                        // recorded here, before the row lookup below.
                        if (!lstGateway.Contains(result))
                        {
                            lstGateway.Add(result);
                        }
                        else
                        {
                            btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Disable();
                            Form frmWarn2 = new Form_Warning("สแกน Kanban ลูกค้าซ้ำ", cbxOffLine.Checked);
                            frmWarn2.ShowDialog();
                            frmWarn2.Dispose();
                            btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                            btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Debug = false;
                            btScanLib.Enable();
                            return;
                        }
                         // i counts rows so that position ends up as the index of the matching
                         // row, which the update below replaces in place.
                         int i = 0; 
                         int position = -1;
                        foreach (var tempTable in lstPartsTable)
                        {
                            if (tempTable.Cust == strCust)
                            {
                                this.txtCustPart.Text = strCust;
                                string strCust1 = tempTable.Cust;
                                string strOrder = tempTable.Order;
                                string strPacked = tempTable.Packed;
                                position = i;
                                // Only a row that is still short is counted. For example, Order
                                // "10" with Packed "3" becomes Packed "4" in a new row at the same
                                // index. With Packed "9", the total reaches 10, the OK dialog is
                                // shown and the row is removed. A row with Packed not below Order
                                // is left unchanged and nothing is buffered, though the customer
                                // part field is still filled.
                                if (Convert.ToInt32(strOrder) > Convert.ToInt32(strPacked))
                                {
                                    int intCompletePacked = Convert.ToInt32(strOrder);
                                    int intPacked = Convert.ToInt32(strPacked) + intScanPacked;
                                    if (intCompletePacked == intPacked)
                                    {
                                        Form frmOK = new Form_OK("แพ็คถูกต้อง","Green");
                                        frmOK.ShowDialog();
                                        lstPartsTable.RemoveAt(position);
                                    }
                                    else
                                    {
                                        strPacked = Convert.ToString(intPacked);
                                        lstPartsTable.RemoveAt(position);
                                        lstPartsTable.Insert(position, new DisplayTable { Cust = strCust1, Order = strOrder, Packed = strPacked });
                                    }
                                    // The pair is buffered, not saved, so nothing reaches the
                                    // database or CSV until every row of the order is done. Both
                                    // branches append the same eleven values in the same order.
                                    scanGatewayKanban = result;
                                    if (!cbxOffLine.Checked) {
                                        try{
                                            Lscan1WayKanban.Add(scan1WayKanban);
                                            Lserial1WayKanban.Add(serial1WayKanban);
                                            LPKLNo.Add(this.txtPKLNo.Text);
                                            LPartID.Add(this.txtPartID.Text);
                                            LstrCust.Add(strCust1);
                                            LintOrder.Add(intCompletePacked);
                                            LintScanPacked.Add(intScanPacked);
                                            LdateScan.Add(DateTime.Now.ToString("yyyyMMdd"));
                                            LtimeScan.Add(DateTime.Now.ToString("HHmmss"));
                                            LscanGatewayKanban.Add(scanGatewayKanban);
                                            LuserName.Add(_userName);
                                       }catch(Exception){
                                       }
                                    } else {
                                        Lscan1WayKanban.Add(scan1WayKanban);
                                        Lserial1WayKanban.Add(serial1WayKanban);
                                        LPKLNo.Add(this.txtPKLNo.Text);
                                        LPartID.Add(this.txtPartID.Text);
                                        LstrCust.Add(strCust1);
                                        LintOrder.Add(intCompletePacked);
                                        LintScanPacked.Add(intScanPacked);
                                        LdateScan.Add(DateTime.Now.ToString("yyyyMMdd"));
                                        LtimeScan.Add(DateTime.Now.ToString("HHmmss"));
                                        LscanGatewayKanban.Add(scanGatewayKanban);
                                        LuserName.Add(_userName);
                                    }

                                }
                                break;
                            }
                            i++;
                        }
                        // Still empty means no row has this customer part.
                        if (this.txtCustPart.Text == String.Empty)
                        {
                            btScanLib.OnScan -= new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Disable();
                            Form frmWarn2 = new Form_Warning("สแกน Kanban ลูกค้าไม่ถูกต้อง", cbxOffLine.Checked);
                            frmWarn2.ShowDialog();
                            frmWarn2.Dispose();
                            btScanLib = HT_CheckProcess.lib.BtScanLib.getInstance();
                            btScanLib.OnScan += new HT_CheckProcess.lib.ScanEventHandler(btScanLib_OnScan);
                            btScanLib.Debug = false;
                            btScanLib.Enable();
                            return;
                        }
                         else if (lstPartsTable.Count > 0)
                        {
                            this.txtPKLNo.BackColor = Color.LightGreen;
                            this.txtPartID.BackColor = Color.LightYellow;
                            this.txtCustPart.BackColor = Color.WhiteSmoke;
                            this.txtPartID.Text = string.Empty;
                            this.txtCustPart.Text = string.Empty;
                        }
                        else
                        {
                            // The last row is done: every buffered pair is saved in scan order.
                            // Online, each pair is inserted through CheckProcess. Offline, each is
                            // appended to the CSV with CR and LF removed from the raw scan texts
                            // and the user name.
                            if ( !cbxOffLine.Checked) {
                                CheckProcess checkProcess = new CheckProcess();
                                Cursor.Current = Cursors.WaitCursor;
                                for (int j = 0; j < Lscan1WayKanban.Count; j++)
                                {
                                    checkProcess.insertCheckProcess
                                        (Lscan1WayKanban[j],Lserial1WayKanban[j],LPKLNo[j],LPartID[j],LstrCust[j],LintOrder[j],LintScanPacked[j],LdateScan[j],
                                        LtimeScan[j],LscanGatewayKanban[j],LuserName[j]);
                                }
                                Cursor.Current = Cursors.Default;
                            }else{
                                Cursor.Current = Cursors.WaitCursor;
                                for (int j = 0; j < Lscan1WayKanban.Count; j++)
                                {
                                   writeCSV
                                        (Lscan1WayKanban[j].Replace("\r\n", "").Replace("\r", "").Replace("\n", ""),
                                        Lserial1WayKanban[j],LPKLNo[j],LPartID[j],LstrCust[j],LintOrder[j],LintScanPacked[j],LdateScan[j],
                                        LtimeScan[j],LscanGatewayKanban[j].Replace("\r\n", "").Replace("\r", "").Replace("\n", ""),
                                         LuserName[j].Replace("\r\n", "").Replace("\r", "").Replace("\n", ""));
                                }
                                Cursor.Current = Cursors.Default;
                            }
                            Form frmOk = new Form_OK("แพ็คเสร็จสมบรูณ์","Blue");
                            frmOk.ShowDialog();
                            
                            // Resets to the order-sheet stage and empties the buffer. lstKBSerial
                            // and lstGateway are kept, so the kanbans scanned so far are still
                            // rejected as repeats.
                            this.txtPKLNo.BackColor = Color.LightYellow;
                            this.txtPartID.BackColor = Color.WhiteSmoke;
                            this.txtCustPart.BackColor = Color.WhiteSmoke;
                            this.txtPKLNo.Text = string.Empty;
                            this.txtPartID.Text = string.Empty;
                            this.txtCustPart.Text = string.Empty;

                            Lscan1WayKanban.Clear();
                            Lserial1WayKanban.Clear();
                            LPKLNo.Clear();
                            LPartID.Clear();
                            LstrCust.Clear();
                            LintOrder.Clear();
                            LintScanPacked.Clear();
                            LdateScan.Clear();
                            LtimeScan.Clear();
                            LscanGatewayKanban.Clear();
                            LuserName.Clear();
                            // Set by the timer when it fired during an order, so the app exits
                            // only once that order has been saved.
                            if(_onLine){
                                Application.Exit();
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("โปรดสแกน Kanban ลูกค้า");
                        return;
                    }
                }

            // A new BindingList is bound each time so the grid shows the current list contents.
            // The table style is then applied again.
            BindingList<DisplayTable> source = new BindingList<DisplayTable>(lstPartsTable);
            this.dataGrid.DataSource = source;
            InitialDataGrid();
        }

        /// <summary>
        /// Sets up the grid's columns: one table style with four text columns, widths in pixels,
        /// each mapped by name to a property of the bound rows.
        /// </summary>
        private void InitialDataGrid()
        {
            this.dataGrid.ColumnHeadersVisible = true;
            this.dataGrid.RowHeadersVisible = false;

            // Add a new table style
            DataGridTableStyle ts1 = new DataGridTableStyle();
            // The style applies only if its MappingName equals the type name of the bound list,
            // which is the BindingList<DisplayTable> set as DataSource.
            ts1.MappingName = typeof(BindingList<DisplayTable>).Name;


            DataGridTextBoxColumn Part = new DataGridTextBoxColumn();
            Part.Width = 50;
            Part.MappingName = "Part";
            Part.HeaderText = "PART";
            ts1.GridColumnStyles.Add(Part);

            DataGridTextBoxColumn Cust = new DataGridTextBoxColumn();
            Cust.Width = 110;
            Cust.MappingName = "Cust";
            Cust.HeaderText = "CUST PART";
            ts1.GridColumnStyles.Add(Cust);

            DataGridTextBoxColumn Order = new DataGridTextBoxColumn();
            Order.Width = 50;
            Order.MappingName = "Order";
            Order.HeaderText = "ORDER";
            ts1.GridColumnStyles.Add(Order);

            DataGridTextBoxColumn Packed = new DataGridTextBoxColumn();
            Packed.Width = 50;
            Packed.MappingName = "Packed";
            Packed.HeaderText = "PACKED";
            ts1.GridColumnStyles.Add(Packed);

            // Clearing first means that repeated calls leave just one style.
            this.dataGrid.TableStyles.Clear();
            this.dataGrid.TableStyles.Add(ts1);

        }

        private void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Prepares the form before it is shown: scales the layout on a 240-pixel-wide screen,
        /// binds an empty grid, marks the order number as the next field to scan, and shows the
        /// assembly version in the title.
        /// </summary>
        private void Form_CheckProcess_Load(object sender, EventArgs e)
        {
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }
            // These flip whatever the designer left, rather than setting a fixed value.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;
            this.lstPartsTable.Clear();
            this.dataGrid.DataSource = new BindingList<DisplayTable>(lstPartsTable);
            InitialDataGrid();
            this.txtPKLNo.BackColor = Color.LightYellow;
            this.txtPartID.BackColor = Color.WhiteSmoke;
            this.txtCustPart.BackColor = Color.WhiteSmoke;
            IsPasswordClose = false;
            this.Text = "Checking Process V." + typeof(Form_CheckProcess).Assembly.GetName().Version;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Exits the whole application only after a Yes/No confirmation whose default button is No.
        /// </summary>
        private void btnClose_Click_1(object sender, EventArgs e)
        {

            DialogResult dlgResult = MessageBox.Show("คุณต้องการปิดโปรแกรมหรือไม่ ?", "คำถาม", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dlgResult == DialogResult.Yes)
            {
                Application.Exit();
            }
            else if (dlgResult == DialogResult.No)
            {
            }
        }

        /// <summary>
        /// Guards the mode switch. Going offline needs the password form to set
        /// Form_Login.isPassword. Going online needs a confirmation, unless IsPasswordClose marks
        /// the unchecking as done by code. Setting Checked inside this handler raises it again, and
        /// IsNo and IsPasswordClose steer that nested call. For example, answering No to going
        /// online sets IsNo and re-checks the box. The nested call then skips the password because
        /// IsNo is set, and clears IsNo.
        /// </summary>
        private void cbxOffLine_CheckStateChanged(object sender, EventArgs e)
        {
            if (!Form_Login.isPassword)
            {
                if (cbxOffLine.Checked && !_offLine)
                {
                    if (!IsNo)
                    {
                        Form frmPword = new Form_Password();
                        frmPword.ShowDialog();
                        frmPword.Dispose();
                        // A failed or cancelled password unchecks the box. IsPasswordClose is set
                        // first, so the nested call does not ask about going online.
                        if (!Form_Login.isPassword)
                        {
                            IsPasswordClose = true;
                            cbxOffLine.Checked = false;
                            return;
                        }
                        // The flag is consumed so the next switch to offline asks for the password
                        // again. The timer limits this offline period to one interval.
                        Form_Login.isPassword = false;
                        timer1.Enabled = true;
                    }
                    IsNo = false;
                    IsPasswordClose = false;
                }
                // After any event that runs this block, _offLine is false, so only the initial
                // offline state can skip the password prompt.
                _offLine = false;
            }
            if (!cbxOffLine.Checked && !IsPasswordClose)
            {
                DialogResult dlgResult = MessageBox.Show("คุณต้องการเปลี่ยนเป็น OnLine หรือไม่ ?", "คำถาม", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dlgResult == DialogResult.Yes)
                {
                    // Going online stops the timer, so it no longer forces a switch later.
                    Form_Login.isPassword = false;
                    timer1.Enabled = false;
                }
                else if (dlgResult == DialogResult.No)
                {
                    IsNo = true;
                    cbxOffLine.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Fires once, because it disables itself. With no order in progress, the form switches
        /// online at once, without the confirmation question. Otherwise _onLine is set, and the app
        /// exits after the current order is saved.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (txtPKLNo.Text.Trim() == string.Empty)
            {
                IsPasswordClose = true;
                cbxOffLine.Checked = false;
            }else{
                _onLine = true;
            }
        }
    }
}
