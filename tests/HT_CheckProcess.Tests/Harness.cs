// Test harness: one UI thread with a message loop for the program's forms, the SQL Server stand-in
// on a free port with a fresh database, Settings.csv on /FlashDisk pointing at it, scans dropped
// into the scanner stand-in's folder, and what the terminal stand-ins print.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HT_CheckProcess.Tests
{
    /// <summary>All test classes share the program's one UI thread and the database server.</summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramCollection.Server>
    {
        public class Server : IDisposable
        {
            public void Dispose()
            {
                Harness.StopDatabase();
            }
        }
    }

    static class Harness
    {
        public const string AppDir = "/FlashDisk/BT_FILES/drv1/QUAVEZO";
        public const string ScanLog = AppDir + "/OFFLINE/ScanDataLog.csv";
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string ScanDir = Path.Combine(Path.GetTempPath(), "ht_test_scan_" + Process.GetCurrentProcess().Id);
        static readonly StringWriter output = new StringWriter();
        static Control invoker;
        static int scans;
        static int Port;
        static Process server;
        public static int Exits;

        static Harness()
        {
            Environment.SetEnvironmentVariable("BT_SCAN_DIR", ScanDir);
            Directory.CreateDirectory(ScanDir);
            Directory.CreateDirectory(AppDir + "/OFFLINE");
            Console.SetOut(TextWriter.Synchronized(output));
            StartDatabase();
            // The UI thread must not touch this class's statics before this constructor ends.
            ManualResetEvent ready = new ManualResetEvent(false);
            Control control = null;
            Thread ui = new Thread(() =>
            {
                control = new Control();
                IntPtr handle = control.Handle;
                ready.Set();
                while (true)
                {
                    Application.Run(new ApplicationContext());
                    Interlocked.Increment(ref Exits);
                }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            invoker = control;
        }

        static void StartDatabase()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string db = Path.Combine(Path.GetTempPath(), "ht_test_" + Process.GetCurrentProcess().Id + ".sqlite");
            File.Delete(db);
            File.WriteAllText(AppDir + "/Settings.csv", "07,127.0.0.1," + Port + ",TCSDB,sa,checkprocess,4321\n");
            server = Process.Start(new ProcessStartInfo("mono",
                string.Format("\"{0}\" \"{1}\" \"{2}\" {3}", Path.Combine(Bin, "SqlServer.exe"), db, Path.Combine(Bin, "Database/schema.sql"), Port))
                { UseShellExecute = false, RedirectStandardOutput = true });
            if (server.StandardOutput.ReadLine() == null) throw new InvalidOperationException("the SQL Server stand-in did not start");
        }

        public static void StopDatabase()
        {
            if (!server.HasExited) server.Kill();
        }

        /// <summary>Empties the tables and adds the users the tests log in with.</summary>
        public static void ResetDatabase()
        {
            Sql("delete from TM_USER; delete from TT_CHECK_PROCESS; delete from TM_PARTS; delete from ProductionSchedule;" +
                " insert into TM_USER values ('OP02','Malee','2222','OPERATOR','y'), ('OP01','Somchai','1111','OPERATOR','1')," +
                " ('LD01','Suda','3333','LEADER','1'), ('AD01','Admin','4444','ADMINISTRATOR','1'), ('QA01','Qa','5555','QA','1')," +
                " ('OP09','Gone','9999','OPERATOR','0')");
        }

        public static void Sql(string sql)
        {
            using (SqlConnection conn = new SqlConnection(DBConstr.settingDB()))
            {
                conn.Open();
                new SqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        public static DataTable Query(string sql)
        {
            DataTable table = new DataTable();
            new SqlDataAdapter(sql, DBConstr.settingDB()).Fill(table);
            return table;
        }

        public static T Do<T>(Func<T> f) { return (T)invoker.Invoke(f); }
        public static void Do(Action a) { invoker.Invoke(a); }
        public static void Post(Action a) { invoker.BeginInvoke(a); }

        /// <summary>What the terminal stand-ins printed so far.</summary>
        public static string Output { get { return output.ToString(); } }

        /// <summary>One scan, as the scanner stand-in reads it; returns once the program took it.</summary>
        public static void Scan(string text)
        {
            string path = Path.Combine(ScanDir, "scan" + Interlocked.Increment(ref scans).ToString("D5"));
            File.WriteAllText(path, text);
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddSeconds(-2));
            WaitFor(() => !File.Exists(path));
            Settle();
        }

        /// <summary>
        /// Waits until the program has done with what it was handling: the UI thread runs its own
        /// message loop again, not a dialog's, or a dialog is showing.
        /// </summary>
        static void Settle()
        {
            WaitFor(() => Do(() => new StackTrace().GetFrames().Count(f => f.GetMethod().Name == "RunLoop") == 1
                || Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Visible)));
        }

        /// <summary>A click on the control, as the user gives it: the focus moves to it, then the click.</summary>
        public static void Click(Control control)
        {
            Post(() =>
            {
                control.Select();
                Call(control, "OnClick", EventArgs.Empty);
            });
            Settle();
        }

        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 20000) throw new TimeoutException();
                Thread.Sleep(20);
            }
        }

        /// <summary>The modal dialog open now, or null.</summary>
        public static Form Dialog()
        {
            return Do(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible));
        }

        public static Form WaitDialog()
        {
            Form dialog = null;
            WaitFor(() => (dialog = Dialog()) != null);
            return dialog;
        }

        /// <summary>A message box's text, or the label of Form_OK or Form_Warning.</summary>
        public static string Text(Form dialog)
        {
            return Do(() => Field<string>(dialog, "msgbox_text") ?? Field<Label>(dialog, "lblWarning").Text);
        }

        /// <summary>Clicks the dialog's button with that text and waits until the dialog is gone.</summary>
        public static void Answer(Form dialog, string button)
        {
            Post(() => (Field<Button[]>(dialog, "buttons") ?? dialog.Controls.OfType<Button>().ToArray())
                .First(b => b.Text == button).PerformClick());
            WaitFor(() => Dialog() != dialog);
            Settle();
        }

        /// <summary>The message that the next dialog shows, answered with its button.</summary>
        public static string Expect(string button)
        {
            Form dialog = WaitDialog();
            string text = Text(dialog);
            Answer(dialog, button);
            return text;
        }

        /// <summary>Types the code into the Form_Password that opens, and confirms it.</summary>
        public static void EnterCode(string code)
        {
            Form password = WaitDialog();
            Do(() => Field<TextBox>(password, "txtPassword").Text = code);
            Answer(password, "ยืนยัน");
        }

        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
            }
            return default(T);
        }

        public static void Call(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null,
                args.Select(a => a == null ? typeof(object) : a.GetType()).ToArray(), null).Invoke(o, args);
        }

        /// <summary>
        /// Closes every form and forgets what the program keeps for its one run: the scan handlers
        /// of closed forms, the user list and the password flag.
        /// </summary>
        public static void Reset()
        {
            Do(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
                Type scanLib = typeof(Form_Login).Assembly.GetType("HT_CheckProcess.lib.BtScanLib");
                object instance = scanLib.GetMethod("getInstance").Invoke(null, null);
                scanLib.GetField("OnScan", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instance, null);
                Users.GetInstance().Clear();
                Form_Login.isPassword = false;
            });
            File.Delete(ScanLog);
        }
    }
}
