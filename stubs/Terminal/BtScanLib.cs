// Stand-in for the terminal's Bt SDK (Bt.ScanLib). There is no scanner here: while the scanner is
// enabled, each file that appears in the folder named by BT_SCAN_DIR (default: bt_scan in the temp
// folder) is one scan, its whole text. The oldest is taken, deleted and delivered as the terminal
// does, message 848 (read complete) to the program's MessageWindow; see README.md.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Bt.LibDef;
using Microsoft.WindowsCE.Forms;

namespace Bt.ScanLib
{
    public static class Utility
    {
        public static int btScanSetServiceEnable(int enable)
        {
            return BtDefs.BTR_OK;
        }
    }

    public static class Control
    {
        private const int SCAN_STATE_READ = 848;
        private const int CODE_TYPE_QR = 1;

        private static readonly object gate = new object();
        private static bool enabled;
        private static byte[] pending;
        private static Thread reader;

        private static string ScanDir
        {
            get
            {
                return Environment.GetEnvironmentVariable("BT_SCAN_DIR")
                    ?? Path.Combine(Path.GetTempPath(), "bt_scan");
            }
        }

        public static int btScanEnable()
        {
            lock (gate)
            {
                enabled = true;
                if (reader == null)
                {
                    reader = new Thread(ReadScans) { IsBackground = true, Name = "scanner" };
                    reader.Start();
                }
            }
            return BtDefs.BTR_OK;
        }

        public static int btScanDisable()
        {
            lock (gate) enabled = false;
            return BtDefs.BTR_OK;
        }

        public static int btScanGetResultCount()
        {
            lock (gate) return pending == null ? 0 : 1;
        }

        public static int btScanGetDataSize(uint index)
        {
            lock (gate) return pending == null || index != 0 ? -1 : pending.Length;
        }

        public static int btScanGetData(uint index, byte[] data, out BT_SCAN_REPORT report, out BT_SCAN_QR_REPORT qrReport)
        {
            report = new BT_SCAN_REPORT();
            qrReport = new BT_SCAN_QR_REPORT();
            lock (gate)
            {
                if (pending == null || index != 0 || data.Length < pending.Length)
                    return BtDefs.BTR_ERROR;
                Array.Copy(pending, data, pending.Length);
                report.keta = pending.Length;
                report.codetype = CODE_TYPE_QR;
                qrReport.count = 1;
                pending = null;
            }
            return BtDefs.BTR_OK;
        }

        public static int btScanGetOCRData(out BT_SCAN_OCR_REPORT ocrReport, out BT_SCAN_OCR_REPORT_IMAGE image)
        {
            ocrReport = new BT_SCAN_OCR_REPORT();
            image = new BT_SCAN_OCR_REPORT_IMAGE();
            return BtDefs.BTR_ERROR;
        }

        public static int btScanGetStringSize()
        {
            return btScanGetDataSize(0);
        }

        public static int btScanGetString(byte[] data, out ushort symbol)
        {
            BT_SCAN_REPORT report;
            BT_SCAN_QR_REPORT qrReport;
            symbol = CODE_TYPE_QR;
            return btScanGetData(0, data, out report, out qrReport);
        }

        private static void ReadScans()
        {
            while (true)
            {
                Thread.Sleep(50);
                try
                {
                    TakeOldest();
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        private static void TakeOldest()
        {
            MessageWindow[] windows;
            lock (MessageWindow.Windows) windows = MessageWindow.Windows.ToArray();
            lock (gate)
            {
                if (!enabled || pending != null || windows.Length == 0 || !Directory.Exists(ScanDir))
                    return;
                // A file still being written (touched in the last 200 ms) waits for the next round.
                FileInfo oldest = new DirectoryInfo(ScanDir).GetFiles()
                    .Where(f => DateTime.UtcNow - f.LastWriteTimeUtc > TimeSpan.FromMilliseconds(200))
                    .OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.Name, StringComparer.Ordinal)
                    .FirstOrDefault();
                if (oldest == null)
                    return;
                pending = File.ReadAllBytes(oldest.FullName);
                foreach (MessageWindow window in windows)
                    window.Post(SCAN_STATE_READ, IntPtr.Zero);
                oldest.Delete();
            }
        }
    }
}
