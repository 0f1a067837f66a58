/*
 * Drives Form_CheckProcess through whole orders by feeding it scanned text: a sheet scan lists the
 * order rows, then each unit needs a 1-way kanban followed by a customer kanban for the same order
 * and part. Off-line, a finished order is written to the ScanLog CSV only once every sheet row is
 * packed; on-line, the rows go to TT_CHECK_PROCESS at that same point. Duplicates found against
 * the database raise a warning that an operator badge cannot clear but a leader or admin badge
 * can. The hourly timer, the off-line code, disposal of dialogs and Close are covered too.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static HT_CheckProcess.Tests.Harness;

namespace HT_CheckProcess.Tests
{
    /// <summary>Form_CheckProcess: orders checked by scans, on-line and off-line.</summary>
    [Collection("Program")]
    public class OrderTests : IDisposable
    {
        /// <summary>
        /// One "order,customer part,quantity" line per row, ended by "$"; Grid shows it as
        /// "AAAAA-BBBBB 2 0" and "CCCCC-DDDDD 1 0", where the last number is the count packed so
        /// far.
        /// </summary>
        const string Sheet = "ORD1,AAAAA-BBBBB,2\nORD1,CCCCC-DDDDD,1\n$";

        /// <summary>
        /// Each test starts from a reset harness and a fresh database, and Dispose resets again so
        /// that a form left open does not reach the next test.
        /// </summary>
        public OrderTests()
        {
            Reset();
            ResetDatabase();
        }

        public void Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Opens the check screen directly as user OP01, without the login form; offLine sets the
        /// starting mode.
        /// </summary>
        static Form_CheckProcess Open(bool offLine)
        {
            return Do(() =>
            {
                Form_CheckProcess form = new Form_CheckProcess(offLine, "OP01");
                form.Show();
                return form;
            });
        }

        /// <summary>
        /// Builds a 1-way kanban of "$"-separated fields; OneWay("S1", "AAAAA-BBBBB") gives
        /// "PCSYS$S1$PART-A$LOT$AAAAABBBBB$BOX$10$A$B$C", and its serial, part and unhyphenated
        /// customer part are what the form checks and logs.
        /// </summary>
        static string OneWay(string serial, string cust)
        {
            return "PCSYS$" + serial + "$PART-" + cust.Substring(0, 1) + "$LOT$" + cust.Replace("-", "") + "$BOX$10$A$B$C";
        }

        /// <summary>
        /// Builds a fixed-width customer kanban: the order padded to 15 characters, then the
        /// 10-character customer part without its hyphen, then the serial padded to 58, which comes
        /// to 83 characters for these inputs.
        /// </summary>
        static string CustomerKanban(string order, string cust, string serial)
        {
            return order.PadRight(15) + cust.Replace("-", "") + serial.PadRight(58);
        }

        /// <summary>
        /// Renders each grid row as "Cust Order Packed", where Order holds the ordered quantity.
        /// </summary>
        static string[] Grid(Form_CheckProcess form)
        {
            return Do(() => ((BindingList<DisplayTable>)Field<DataGrid>(form, "dataGrid").DataSource)
                .Select(r => r.Cust + " " + r.Order + " " + r.Packed).ToArray());
        }

        static string Box(Form form, string name)
        {
            return Do(() => Field<TextBox>(form, name).Text);
        }

        [Fact]
        public void OffLineOrderIsCheckedAndLoggedToCsv()
        {
            Form_CheckProcess form = Open(true);
            Scan(Sheet);
            Assert.Equal("ORD1", Box(form, "txtPKLNo"));
            Assert.Equal(new[] { "AAAAA-BBBBB 2 0", "CCCCC-DDDDD 1 0" }, Grid(form));
            Scan(OneWay("S1", "AAAAA-BBBBB"));
            Assert.Equal("PART-A", Box(form, "txtPartID"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"));
            Assert.Equal(new[] { "AAAAA-BBBBB 2 1", "CCCCC-DDDDD 1 0" }, Grid(form));
            Scan(OneWay("S2", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C2"));
            Assert.Equal("แพ็คถูกต้อง", Expect("OK"));
            Assert.Equal(new[] { "CCCCC-DDDDD 1 0" }, Grid(form));
            // Nothing is logged while a sheet row is still unpacked, even though the first row is
            // complete.
            Assert.False(File.Exists(ScanLog));
            Scan(OneWay("S3", "CCCCC-DDDDD"));
            Scan(CustomerKanban("ORD1", "CCCCC-DDDDD", "C3"));
            Assert.Equal("แพ็คถูกต้อง", Expect("OK"));
            // Packing the last row gives the row message and then the order-complete message; the
            // CSV exists only after both.
            Assert.Equal("แพ็คเสร็จสมบรูณ์", Expect("OK"));

            string[] log = File.ReadAllLines(ScanLog);
            Assert.Equal("1-WAY_KANBAN,SERIAL,CUSTOMER_ORDER_NO,PART_ID,CUST_PART,ORDER_QTY,PACKED_QTY,DELIVERY_DATE,DELIVERY_TIME,KANBAN_ลูกค้า,DELIVERY_BY", log[0]);
            // The header plus one line per customer kanban scanned, three in all.
            Assert.Equal(4, log.Length);
            string[] first = log[1].Split(',');
            Assert.Equal(new[] { OneWay("S1", "AAAAA-BBBBB"), "S1", "ORD1", "PART-A", "AAAAA-BBBBB", "2", "1" }, first.Take(7));
            // Column 7 is today's date; column 8 is skipped.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), first[7]);
            Assert.Equal(new[] { CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"), "OP01" }, first.Skip(9));
            Assert.StartsWith(OneWay("S3", "CCCCC-DDDDD") + ",S3,ORD1,PART-C,CCCCC-DDDDD,1,1,", log[3]);
            // A finished order clears the order number.
            Assert.Equal("", Box(form, "txtPKLNo"));
        }

        [Fact]
        public void OnLineOrderIsSavedWhenEverySheetRowIsPacked()
        {
            Open(false);
            Scan(Sheet);
            Scan(OneWay("S1", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"));
            Scan(OneWay("S2", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C2"));
            Assert.Equal("แพ็คถูกต้อง", Expect("OK"));
            // The table stays empty after the first row is done, because saving waits for the
            // whole order.
            Assert.Equal(0, Query("select * from TT_CHECK_PROCESS").Rows.Count);
            Scan(OneWay("S3", "CCCCC-DDDDD"));
            Scan(CustomerKanban("ORD1", "CCCCC-DDDDD", "C3"));
            Expect("OK");
            Assert.Equal("แพ็คเสร็จสมบรูณ์", Expect("OK"));

            var rows = Query("select * from TT_CHECK_PROCESS order by SERIAL").Rows;
            Assert.Equal(3, rows.Count);
            // Quantities read back from the query compare as 64-bit integers, hence 2L and 1L; the
            // stored customer kanban is trimmed.
            Assert.Equal(new object[] { OneWay("S1", "AAAAA-BBBBB"), "S1", "ORD1", "PART-A", "AAAAA-BBBBB", 2L, 1L,
                DateTime.Now.ToString("yyyyMMdd") }, rows[0].ItemArray.Take(8));
            Assert.Equal(new object[] { CustomerKanban("ORD1", "AAAAA-BBBBB", "C1").Trim(), "OP01" }, rows[0].ItemArray.Skip(9));
            Assert.Equal(new object[] { "S3", "ORD1", "PART-C", "CCCCC-DDDDD", 1L, 1L }, rows[2].ItemArray.Skip(1).Take(6));
            Assert.False(File.Exists(ScanLog));
        }

        [Fact]
        public void OnLineDuplicatesRaiseNgThatOnlyALeaderOrAdminClears()
        {
            // Seeds one earlier record whose order ORD9, serial S9 and trimmed customer kanban C9
            // each collide with a later scan.
            Sql("insert into TT_CHECK_PROCESS (QRKANBAN, SERIAL, PKL_NO, CUST_SERIAL) values ('" + OneWay("S9", "AAAAA-BBBBB") +
                "', 'S9', 'ORD9', '" + CustomerKanban("ORD1", "AAAAA-BBBBB", "C9").Trim() + "')");
            Form_CheckProcess form = Open(false);
            Scan("ORD1,CCCCC-DDDDD,1\nORD9,AAAAA-BBBBB,1\n$");
            Form warning = WaitDialog();
            Assert.Equal("สแกน Order Customer No. ซ้ำ", Text(warning));
            int printed = Output.Length;
            // An operator badge is refused with the buzzer and vibrator, and the same warning
            // stays open.
            Scan("OP01");
            Assert.Equal("โปรดสแกน LEADER หรือ ADMIN", Expect("OK"));
            Assert.Contains("buzzer 400 ms x1", Output.Substring(printed));
            Assert.Contains("vibrator 100 ms x1", Output.Substring(printed));
            Assert.Same(warning, Dialog());
            // A leader badge closes the warning and drops the whole order, grid included.
            Scan("LD01");
            Assert.Null(Dialog());
            Assert.Equal("", Box(form, "txtPKLNo"));
            Assert.Empty(Grid(form));

            Scan(Sheet);
            Scan(OneWay("S9", "AAAAA-BBBBB"));
            Assert.Equal("สแกน 1-Way Kanban ซ้ำ", Text(WaitDialog()));
            // An admin badge clears the duplicate 1-way kanban warning.
            Scan("AD01");
            Assert.Null(Dialog());
            Scan(OneWay("S1", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C9"));
            Assert.Equal("สแกน Kanban ลูกค้าซ้ำ", Text(WaitDialog()));
            // A leader badge with a % part also clears the warning.
            Scan("LD01%3333");
            Assert.Null(Dialog());
            // Neither duplicate was counted, so nothing is packed.
            Assert.Equal(new[] { "AAAAA-BBBBB 2 0", "CCCCC-DDDDD 1 0" }, Grid(form));
        }

        [Fact]
        public void OffLineRejectsWrongScansAndAnyScanClearsTheNgScreen()
        {
            Form_CheckProcess form = Open(true);
            // The second row lacks its quantity, so the whole sheet is refused and nothing loads.
            Scan("ORD1,AAAAA-BBBBB,2\nORD1,CCCCC-DDDDD\n$");
            Assert.Equal("สแกน Customer Order ไม่ถูกต้อง", Expect("OK"));
            Assert.Equal("", Box(form, "txtPKLNo"));
            Assert.Empty(Grid(form));
            Scan(Sheet);
            // A sheet line scanned while a 1-way kanban is due only brings a prompt for one.
            Scan("ORD1,AAAAA-BBBBB,2");
            Assert.Equal("โปรดสแกน 1Way Kanban", Expect("OK"));
            // A part not on the sheet raises an NG dialog, and any next scan closes it.
            Scan(OneWay("S5", "EEEEE-FFFFF"));
            Assert.Equal("สแกน 1Way Kanban ไม่ถูกต้อง", Text(WaitDialog()));
            Scan("anything");
            Assert.Null(Dialog());
            Scan(OneWay("S1", "AAAAA-BBBBB"));
            // A second 1-way kanban in a row is refused with a prompt for the customer kanban.
            Scan(OneWay("S2", "AAAAA-BBBBB"));
            Assert.Equal("โปรดสแกน Kanban ลูกค้า", Expect("OK"));
            Scan(CustomerKanban("ORD2", "AAAAA-BBBBB", "C1"));
            Assert.Equal("สแกน Customer Order ไม่ถูกต้อง", Text(WaitDialog()));
            Scan("anything");
            Scan(CustomerKanban("ORD1", "CCCCC-DDDDD", "C1"));
            Assert.Equal("สแกน Customer Part ไม่ถูกต้อง", Text(WaitDialog()));
            Scan("anything");
            // The pending S1 still pairs with the right kanban after both NG screens, packing one
            // unit.
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"));
            Assert.Equal(new[] { "AAAAA-BBBBB 2 1", "CCCCC-DDDDD 1 0" }, Grid(form));
            // S1 again, then C1 with S2, are both duplicates within the session, and neither
            // changes the grid.
            Scan(OneWay("S1", "AAAAA-BBBBB"));
            Assert.Equal("สแกน 1Way Kanban ซ้ำ", Text(WaitDialog()));
            Scan("anything");
            Scan(OneWay("S2", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"));
            Assert.Equal("สแกน Kanban ลูกค้าซ้ำ", Text(WaitDialog()));
            Scan("anything");
            Assert.Null(Dialog());
            Assert.Equal(new[] { "AAAAA-BBBBB 2 1", "CCCCC-DDDDD 1 0" }, Grid(form));
        }

        [Fact]
        public void TheHourPutsItBackOnLineAndGoingOffLineAgainAsksForTheCode()
        {
            Form_CheckProcess form = Open(true);
            CheckBox offLine = Do(() => Field<CheckBox>(form, "cbxOffLine"));
            Timer timer = Do(() => Field<Timer>(form, "timer1"));
            Assert.True(Do(() => offLine.Checked && timer.Enabled));
            // Calling the tick directly puts the form on-line and stops the timer without any
            // dialog.
            Do(() => Call(form, "timer1_Tick", null, EventArgs.Empty));
            Assert.False(Do(() => offLine.Checked || timer.Enabled));
            Assert.Null(Dialog());
            Click(offLine);
            EnterCode("4321");
            Assert.True(Do(() => offLine.Checked && timer.Enabled));
        }

        [Fact]
        public void TheHourEndingMidOrderEndsTheProgramOnceTheOrderIsSaved()
        {
            Form_CheckProcess form = Open(true);
            Scan("ORD1,AAAAA-BBBBB,1\n$");
            // A tick during an unfinished order leaves the form off-line.
            Do(() => Call(form, "timer1_Tick", null, EventArgs.Empty));
            Assert.True(Do(() => Field<CheckBox>(form, "cbxOffLine").Checked));
            int exits = Exits;
            Scan(OneWay("S1", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"));
            // The row message alone does not end the program; only after the order-complete
            // message is answered does exactly one exit follow.
            Expect("OK");
            Assert.Equal(exits, Exits);
            Expect("OK");
            WaitFor(() => Exits == exits + 1);
            // The log holds the header and the single packed line, so the order is saved before
            // the exit.
            Assert.Equal(2, File.ReadAllLines(ScanLog).Length);
        }

        /// <summary>
        /// Under Mono, a closed dialog left to the collector ends the process when the finalizer
        /// clears the owner of the message box that it showed.
        /// </summary>
        [Fact]
        public void PasswordAndNgDialogsThatShowedAMessageAreDisposedOnceClosed()
        {
            // A stored PKL_NO of ORD9 makes the later ORD9 sheet a duplicate, giving an NG dialog
            // that shows a message box.
            Sql("insert into TT_CHECK_PROCESS (PKL_NO) values ('ORD9')");
            Form_CheckProcess form = Open(false);
            // Going off-line from on-line opens the password dialog; the wrong code shows a
            // message before the cancel.
            Click(Do(() => Field<CheckBox>(form, "cbxOffLine")));
            Form password = WaitDialog();
            EnterCode("9999");
            Expect("OK");
            Answer(password, "ยกเลิก");
            Scan("ORD9,AAAAA-BBBBB,1\n$");
            Form warning = WaitDialog();
            Scan("OP01");
            Expect("OK");
            Scan("LD01");
            Assert.True(Do(() => password.IsDisposed && warning.IsDisposed));
            password = warning = null;
            // Three rounds of collection and finalizers give the dropped dialogs time to be
            // finalized before the form is used again.
            for (int i = 0; i < 3; i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // The form must still take a sheet after the collection.
            Scan(Sheet);
            Assert.Equal("ORD1", Box(form, "txtPKLNo"));
        }

        [Fact]
        public void CloseAsksFirst()
        {
            Form_CheckProcess form = Open(false);
            int exits = Exits;
            Click(Do(() => Field<Button>(form, "btnClose")));
            Assert.Equal("คุณต้องการปิดโปรแกรมหรือไม่ ?", Expect("No"));
            // Answering No keeps the form open; Yes then brings one exit and disposes the form.
            Assert.True(Do(() => form.Visible));
            Click(Do(() => Field<Button>(form, "btnClose")));
            Expect("Yes");
            WaitFor(() => Exits == exits + 1);
            Assert.True(Do(() => form.IsDisposed));
        }
    }
}
