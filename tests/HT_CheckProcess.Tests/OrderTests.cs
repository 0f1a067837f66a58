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
    public class OrderTests : IDisposable
    {
        const string Sheet = "ORD1,AAAAA-BBBBB,2\nORD1,CCCCC-DDDDD,1\n$";

        public OrderTests()
        {
            Reset();
            ResetDatabase();
        }

        public void Dispose()
        {
            Reset();
        }

        internal static Form_CheckProcess Open(bool offLine)
        {
            return Do(() =>
            {
                Form_CheckProcess form = new Form_CheckProcess(offLine, "OP01");
                form.Show();
                return form;
            });
        }

        internal static string OneWay(string serial, string cust)
        {
            return "PCSYS$" + serial + "$PART-" + cust.Substring(0, 1) + "$LOT$" + cust.Replace("-", "") + "$BOX$10$A$B$C";
        }

        internal static string CustomerKanban(string order, string cust, string serial)
        {
            return order.PadRight(15) + cust.Replace("-", "") + serial.PadRight(58);
        }

        static string[] Grid(Form_CheckProcess form)
        {
            return Do(() => ((BindingList<DisplayTable>)Field<DataGrid>(form, "dataGrid").DataSource)
                .Select(r => r.Cust + " " + r.Order + " " + r.Packed).ToArray());
        }

        static string Box(Form form, string name)
        {
            return Do(() => Field<TextBox>(form, name).Text);
        }

        /// <summary>Scans the three pairs that pack Sheet; returns the messages of the OK screens.</summary>
        static string[] PackSheet()
        {
            Scan(OneWay("S1", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"));
            Scan(OneWay("S2", "AAAAA-BBBBB"));
            Scan(CustomerKanban("ORD1", "AAAAA-BBBBB", "C2"));
            string rowDone = Expect("OK");
            Scan(OneWay("S3", "CCCCC-DDDDD"));
            Scan(CustomerKanban("ORD1", "CCCCC-DDDDD", "C3"));
            return new[] { rowDone, Expect("OK"), Expect("OK") };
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
            Assert.False(File.Exists(ScanLog));
            Scan(OneWay("S3", "CCCCC-DDDDD"));
            Scan(CustomerKanban("ORD1", "CCCCC-DDDDD", "C3"));
            Assert.Equal("แพ็คถูกต้อง", Expect("OK"));
            Assert.Equal("แพ็คเสร็จสมบรูณ์", Expect("OK"));

            string[] log = File.ReadAllLines(ScanLog);
            Assert.Equal("1-WAY_KANBAN,SERIAL,CUSTOMER_ORDER_NO,PART_ID,CUST_PART,ORDER_QTY,PACKED_QTY,DELIVERY_DATE,DELIVERY_TIME,KANBAN_ลูกค้า,DELIVERY_BY", log[0]);
            Assert.Equal(4, log.Length);
            string[] first = log[1].Split(',');
            Assert.Equal(new[] { OneWay("S1", "AAAAA-BBBBB"), "S1", "ORD1", "PART-A", "AAAAA-BBBBB", "2", "1" }, first.Take(7));
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), first[7]);
            Assert.Equal(new[] { CustomerKanban("ORD1", "AAAAA-BBBBB", "C1"), "OP01" }, first.Skip(9));
            Assert.StartsWith(OneWay("S3", "CCCCC-DDDDD") + ",S3,ORD1,PART-C,CCCCC-DDDDD,1,1,", log[3]);
            Assert.Equal("", Box(form, "txtPKLNo"));
        }
    }
}
