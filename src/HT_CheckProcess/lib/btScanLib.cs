/*
 * Receives scanner notifications as window messages on one shared MessageWindow, pulls each
 * decoded item from Bt.ScanLib, decodes it as ASCII text and raises OnScan once per item. Callers
 * get the instance with getInstance, subscribe to OnScan and call Enable. WndProc reacts to a
 * completed read by calling ScanData_once, which then disables and re-enables the scanner for the
 * next read. Handlers run synchronously inside WndProc. ScanData_bulk reads one combined string
 * instead, and it raises no event.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Bt.ScanLib;
using Microsoft.WindowsCE.Forms;
using HT_CheckProcess;

namespace HT_CheckProcess.lib
{
    // Event 
    // Convert BarcodeData to String and send it back in here, in all Form must use this. 
    public delegate void ScanEventHandler(string result);
    class BtScanLib : MessageWindow
    {
        #region Unmanaged Code

        //decode functions
        [DllImport("coredll.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        #endregion

        /// <summary>
        /// SCAN_STATE_READ is the message code WndProc reacts to, and SCAN_COMPLETE is the WParam
        /// that marks a finished read. CODE_TYPE_OCR is the report code type that sends an item
        /// down the OCR path.
        /// </summary>
        private const int SCAN_STATE_READ = 848;
        private const int SCAN_COMPLETE = 0;
        private const int CODE_TYPE_OCR = 99;

        private static LogWriter logger = LogWriter.getInstance();
        /// <summary>
        /// Created on the first getInstance call and reused afterwards, so every form shares one
        /// OnScan event and one scanner state.
        /// </summary>
        private static BtScanLib btScanLib = null;
        public static BtScanLib getInstance()
        {
            if (btScanLib == null)
            {
                btScanLib = new BtScanLib();
            }

            return btScanLib;
        }

        /// <summary>
        /// Controls only whether the per-item reports are written to the log; OnScan is raised
        /// either way.
        /// </summary>
        public bool Debug
        {
            get { return debug; }
            set { debug = value; }
        }

        public event ScanEventHandler OnScan;

        private bool debug = false;

        /// <summary>
        /// Private, so the only instance comes from getInstance; 0 is passed to
        /// btScanSetServiceEnable once, when that instance is built.
        /// </summary>
        private BtScanLib()
        {
            Bt.ScanLib.Utility.btScanSetServiceEnable(0);
        }

        public void Enable()
        {

            Bt.ScanLib.Control.btScanEnable();
        }

        public void Disable()
        {

            Bt.ScanLib.Control.btScanDisable();

        }



        /// <summary>
        /// Every message still reaches base.WndProc. Only code SCAN_STATE_READ with WParam
        /// SCAN_COMPLETE triggers data retrieval, so other WParam values for that code are passed
        /// on without reading.
        /// </summary>
        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
        {
            int scan_state = msg.Msg;

            //Tell us that our barcode is ready  full event
            if (scan_state == SCAN_STATE_READ)
            {
                if (msg.WParam.ToInt32() == SCAN_COMPLETE)
                {
                    ScanData_once();
                }
            }

            base.WndProc(ref msg);
        }


        /// <summary>
        /// Data acquisition method in one reading mode
        /// </summary>
        private void ScanData_once()
        {
            // Items are fetched by index from 0 up to the count minus one. A zero-size item or a
            // failed fetch logs the error and breaks, which skips later items but still reaches
            // the restart. For example, with a count of 3 and item 1 failing, OnScan fires only
            // for item 0.
            int res = 0;
            string temp = "";
            int resposCount = 0;
            int resposDataSize = 0;
            byte[] resposData;
            uint resposIndex = 0;
            Bt.LibDef.BT_SCAN_REPORT report = new Bt.LibDef.BT_SCAN_REPORT();
            Bt.LibDef.BT_SCAN_QR_REPORT qrReport = new Bt.LibDef.BT_SCAN_QR_REPORT();

            try
            {
                // Number of data items obtained
                resposCount = Bt.ScanLib.Control.btScanGetResultCount();
                // A count of 0 or less is logged and the item loop is skipped, but the scanner is
                // still restarted below.
                if (resposCount <= 0)
                {
                    temp = "btScanGetResultCount error ret[" + resposCount + "]";
                    logger.Log(temp);
                }

                // Get the acquired data
                if (resposCount > 0)
                {
                    for (resposIndex = 0; resposIndex < resposCount; resposIndex++)
                    {
                        resposDataSize = Bt.ScanLib.Control.btScanGetDataSize(resposIndex);    // Range check
                        if (resposDataSize <= 0)
                        {
                            temp = "btScanGetDataSize error ret[" + resposDataSize + "]";
                            logger.Log(temp);
                            break;
                        }

                        // A fresh buffer is sized exactly by btScanGetDataSize for each item, so
                        // the decoded text covers the whole item and nothing from the previous
                        // one.
                        resposData = new byte[resposDataSize];
                        report = new Bt.LibDef.BT_SCAN_REPORT();
                        qrReport = new Bt.LibDef.BT_SCAN_QR_REPORT();
                        res = Bt.ScanLib.Control.btScanGetData(resposIndex, resposData, out report, out qrReport);

                        if (res != Bt.LibDef.BtDefs.BTR_OK)
                        {
                            temp = "btScanGetData error ret[" + res + "]";
                            logger.Log(temp);
                            break;

                        }

                        //OCR processing
                        if (report.codetype == CODE_TYPE_OCR)
                        {
                            // OCR items need a second call, btScanGetOCRData, for their OCR
                            // details; that call also returns a bitmap handle in ocrDrawInfo.
                            Bt.LibDef.BT_SCAN_OCR_REPORT ocrReport = new Bt.LibDef.BT_SCAN_OCR_REPORT();
                            Bt.LibDef.BT_SCAN_OCR_REPORT_IMAGE ocrDrawInfo = new Bt.LibDef.BT_SCAN_OCR_REPORT_IMAGE();

                            res = Bt.ScanLib.Control.btScanGetOCRData(out ocrReport, out ocrDrawInfo);
                            if (res != Bt.LibDef.BtDefs.BTR_OK)
                            {
                                temp = "btScanGetOCRData error";
                                logger.Log(temp);
                                // The bitmap handle is released with DeleteObject on both the
                                // error path and the success path.
                                DeleteObject(ocrDrawInfo.bitmap);
                                break;
                            }

                            string charAttetion = "";
                            // Appends one CharAttention entry per recognized character, up to
                            // SourceDataLen; the result is used only in the debug text.
                            for (uint i = 0; i < ocrReport.SourceDataLen; i++)
                            {
                                charAttetion += ocrReport.CharAttention[i];
                            }
                            // OnScan receives the text of resposData, not of ocrReport.SourceData.
                            // Encoding.ASCII turns any byte above 127 into '?'.
                            string resultData = System.Text.Encoding.ASCII.GetString(resposData, 0, resposData.Length);

                            temp = "OCR recognition pattern:" + ocrReport.DataFormat
                                  + "\r\nMisidentification alert information:" + ocrReport.AlertType
                                  + "\r\nFormat registration number:" + ocrReport.FormatNumber
                                  + "\r\nRecognized string length:" + ocrReport.SourceDataLen
                                  + "\r\nRecognized string:" + System.Text.Encoding.ASCII.GetString(ocrReport.SourceData, 0, (int)ocrReport.SourceDataLen)
                                  + "\r\nCharacter credit information:" + charAttetion
                                  + "\r\n";
                            if (Debug) logger.Log(temp);
                            DeleteObject(ocrDrawInfo.bitmap);
                            // An exception raised by a handler goes to the catch below. That skips
                            // the remaining items and the restart.
                            if (OnScan != null) OnScan(resultData);
                        }
                        //1D code or 2D code processing
                        else
                        {
                            // Decoded the same way as OCR items: for the bytes 41 42 43 in hex,
                            // handlers receive "ABC".
                            string resultData = System.Text.Encoding.ASCII.GetString(resposData, 0, resposData.Length);

                            temp = "Data size:" + resposDataSize +
                                    "\r\n[Report] " +
                                    "\r\nNumber of digits:" + report.keta +
                                    "\r\nresult:" + resultData +
                                    "\r\nCode type:" + report.codetype +
                                    "\r\nIs it a composite:" + report.composite +
                                    "\r\nQuality:" + report.quality +
                                    "\r\nDetails:" + report.extraType +
                                    "\r\nCode synthesis:" + report.codelink +
                                    "\r\n[QR] " +
                                    "\r\nRead result position:" + qrReport.pos +
                                    "\r\nParity:" + qrReport.parity +
                                    "\r\nTotal number of concatenations:" + qrReport.count +
                                    "\r\n";
                            if (Debug) logger.Log(temp);
                            // Handlers run before the restart below. So when a handler calls
                            // Disable, as Form_Warning does, this method still calls btScanDisable
                            // and then btScanEnable afterwards.
                            if (OnScan != null) OnScan(resultData);

                        }
                    }
                }

                //Stop the scanner
                res = Bt.ScanLib.Control.btScanDisable();
                // Disabling and then enabling restarts reading for the next scan. The error texts
                // from these two calls go only into temp.
                if (res != Bt.LibDef.BtDefs.BTR_OK)
                {
                    temp = "btScanDisable error ret[" + res + "]";
                }

                // Start the scanner
                res = Bt.ScanLib.Control.btScanEnable();
                if (res != Bt.LibDef.BtDefs.BTR_OK)
                {
                    temp = "btScanEnable error ret[" + res + "]";
                }

            }
            catch (System.MissingMethodException)
            {
            }
            catch (Exception ex)
            {
                // MissingMethodException is swallowed above without logging, while every other
                // exception is logged here along with its stack trace.
                logger.Log(ex.ToString());
            }
        }


        /// <summary>
        /// Data acquisition method in multiple reading mode
        /// </summary>
        private void ScanData_bulk()
        {
            // Reads a single string sized by btScanGetStringSize together with a symbol code, and
            // decodes it with code page 932 rather than ASCII. The decoded text goes only into
            // temp, and the scanner is then disabled without being re-enabled.
            int res = 0;
            string temp = "";
            byte[] resposData;

            string str = "";

            int codeSize = 0;
            ushort symbol = 0;


            try
            {
                // Get the acquired data size
                codeSize = Bt.ScanLib.Control.btScanGetStringSize();
                if (codeSize <= 0)
                {
                    temp = "btScanGetStringSize error ret[" + codeSize + "]";
                    logger.Log(temp);
                }
                else
                {
                    // Multiple read mode get data
                    resposData = new byte[codeSize];
                    // The buffer is sized from btScanGetStringSize, and symbol receives the code
                    // reported with the string.
                    res = Bt.ScanLib.Control.btScanGetString(resposData, out symbol);

                    if (res != Bt.LibDef.BtDefs.BTR_OK)
                    {
                        temp = "btScanGetString error ret[" + res + "]";
                        logger.Log(temp);
                    }
                    else
                    {
                        // Character code conversion
                        str = Encoding.GetEncoding(932).GetString(resposData, 0, codeSize);

                        temp = "Code length    :" + codeSize +
                                "\r\nSymbol     :" + symbol +
                                "\r\nCode data :" + str +
                                "\r\n";
                    }
                }

                // Unlike ScanData_once, this path only disables the scanner, so reading stays off
                // until Enable is called again.
                res = Bt.ScanLib.Control.btScanDisable();
                if (res != Bt.LibDef.BtDefs.BTR_OK)
                {
                    temp = "btScanDisable error ret[" + res + "]";
                }

            }
            catch (Exception)
            {
            }
        }

    }

}
