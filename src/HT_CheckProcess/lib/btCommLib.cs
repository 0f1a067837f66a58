/*
 * Static wrappers around the Bt.CommLib USB, connection and file-transfer calls, plus a
 * serial-port test exchange. connect, disconnect and both file transfers log failures to the
 * shared LogWriter, while openUsb and COMSend report through message boxes, and checkUsbStatus and
 * listen only return codes. Every method catches its exceptions, so callers of the non-void
 * methods learn of a failure only from the returned code or flag. openUsb switches the USB mode
 * temporarily and then reopens USB with the mode it found at the start.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using Bt.CommLib;
using Bt.LibDef;

namespace HT_CheckProcess.lib
{
    class BtCommLib
    {
        /// <summary>
        /// USB_ENABLED and USB_DISABLED are compared with the enable value from btUSBGetSetting; a
        /// value matching neither leaves the label unchanged.
        /// </summary>
        private const int USB_ENABLED = 1;
        private const int USB_DISABLED = 0;
        /// <summary>
        /// USB_FUNCTION and USB_PUBLIC are the function and public-storage values that openUsb
        /// passes to btUSBOpen for its temporary mode.
        /// </summary>
        private const uint USB_FUNCTION = 3;
        private const uint USB_PUBLIC = 3;
        /// <summary>
        /// Compared with the status that btUSBGetConnectStatus returns in checkUsbStatus.
        /// </summary>
        private const int USB_COMMUNICATE_OK = 1;
        private const int USB_COMMUNICATE_NG = 0;
        /// <summary>
        /// Passed as the communication-type argument of every KProtocol call here, so all transfers
        /// go over the same channel.
        /// </summary>
        private const uint COMM_USB = 8;

        /// <summary>
        /// Initialized once with the class, so every static method here writes through the same
        /// LogWriter singleton.
        /// </summary>
        private static LogWriter logger = LogWriter.getInstance();
        public static void openUsb()
        {
            //-----------------------------------------
            // Example of usage of Bt.CommLib.Usb.btUSBOpen()
            //-----------------------------------------
            int res = 0;
            string log = "";
            string res_string = "";

            int currentEnable = 0;
            uint currentFunction = 0;
            uint currentPublic = 0;

            uint newFunction = 0;
            uint newPublic = 0;

            int afterEnable = 0;
            uint afterFunction = 0;
            uint afterPublic = 0;

            try
            {
                res = Bt.CommLib.Usb.btUSBGetSetting(out currentEnable, out currentFunction, out currentPublic);
                // A failed first read shows the error and returns at once. As a result, the
                // restore step at the end never runs with currentFunction and currentPublic still
                // at 0.
                if (res != BtDefs.BTR_OK)
                {
                    log = "btUSBGetSetting error ret[" + res + "]";
                    MessageBox.Show(log, "Error"); return;
                }
                if (currentEnable == USB_ENABLED) res_string = "Enable";
                else if (currentEnable == USB_DISABLED) res_string = "Disable";

                log = "Enable/Disable:" + res_string +
                       "\r\nFunction:" + currentFunction +
                       "\r\nPublic storage:" + currentPublic +
                       "\r\n";

                // USB is closed before it is reopened with the new values. If this close fails,
                // the temporary open and the read-back are skipped, but the final close and
                // restore below still run.
                res = Bt.CommLib.Usb.btUSBClose();
                if (res != BtDefs.BTR_OK)
                {
                    log = "btUSBClose error ret[" + res + "]";
                    MessageBox.Show(log, "Error");
                }
                else
                {
                    newFunction = USB_FUNCTION;
                    newPublic = USB_PUBLIC;
                    res = Bt.CommLib.Usb.btUSBOpen(newFunction, newPublic);
                    if (res != BtDefs.BTR_OK)
                    {
                        log = "btUSBOpen error ret[" + res + "]";
                        MessageBox.Show(log, "Error");
                    }
                    else
                    {
                        // Reads the setting again so that log describes the mode actually in force
                        // after the temporary btUSBOpen.
                        res = Bt.CommLib.Usb.btUSBGetSetting(out afterEnable, out afterFunction, out afterPublic);
                        if (res != BtDefs.BTR_OK)
                        {
                            log = "btUSBGetSetting error ret[" + res + "]";
                            MessageBox.Show(log, "Error");
                        }
                        else
                        {
                            // If afterEnable matches neither constant, res_string keeps the label
                            // from the first read.
                            if (afterEnable == USB_ENABLED) res_string = "Enable";
                            else if (afterEnable == USB_DISABLED) res_string = "Disable";
                            log = "Enable/Disable:" + res_string +
                                       "\r\nFunction:" + afterFunction +
                                       "\r\nPublic storage:" + afterPublic +
                                       "\r\n";
                        }
                    }
                }

                // Close USB
                res = Bt.CommLib.Usb.btUSBClose();
                if (res != BtDefs.BTR_OK)
                {
                    log = "btUSBClose error ret[" + res + "]";
                    MessageBox.Show(log, "Error");
                }

                // Reopens with the function and public-storage values read at the start, whatever
                // happened in the temporary step. For example, a starting function of 1 with
                // storage 0 is reopened as 1 and 0 even after the switch to 3 and 3.
                newFunction = currentFunction;
                newPublic = currentPublic;
                res = Bt.CommLib.Usb.btUSBOpen(newFunction, newPublic);
                if (res != BtDefs.BTR_OK)
                {
                    log = "btUSBOpen error ret[" + res + "]";
                    MessageBox.Show(log, "Error");
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the raw connect status, with 1 (USB_COMMUNICATE_OK) when communication is
        /// possible. A failed btUSBGetConnectStatus or an exception leaves status at 0, the same
        /// value as USB_COMMUNICATE_NG, so 0 covers both errors and no connection.
        /// </summary>
        public static int checkUsbStatus()
        {

            //-----------------------------------------
            // Example of usage of Bt.CommLib.Usb.btUSBGetConnectStatus()
            //-----------------------------------------
            int res = 0;
            string log = "";
            string res_string = "";
            int status = 0;

            try
            {
                res = Bt.CommLib.Usb.btUSBGetConnectStatus(out status);
                if (res != BtDefs.BTR_OK)
                {
                    log = "btUSBGetConnectStatus error ret[" + res + "]";
                    return 0;
                }
                if (status == USB_COMMUNICATE_OK)
                {
                    res_string = "Communication is possible.";
                }
                else if (status == USB_COMMUNICATE_NG)
                {
                    res_string = "Communication is not possible.";
                }
                log = res_string + "\r\n";

            }
            catch (Exception)
            {
            }

            return status;
        }

        /// <summary>
        /// Passes 10, COMM_USB and the log file name in a StringBuilder to btCommListen. It returns
        /// the native result, or 0 if the call throws.
        /// </summary>
        public static int listen(string logFile)
        {
            //-----------------------------------------
            // BtCommLib.btCommListen()
            //-----------------------------------------
            int res = 0;


            try
            {
                res = Bt.CommLib.KProtocol.btCommListen(10, COMM_USB, new StringBuilder(logFile));
            }
            catch (Exception)
            {
            }

            return res;
        }
        /// <summary>
        /// Returns the btCommConnect result unchanged and logs any value other than BTR_OK. If the
        /// call throws, the exception is logged and the initial 0 is returned, because res was
        /// never reassigned.
        /// </summary>
        public static int connect(uint timeout)
        {
            //-----------------------------------------
            // Usage example BtCommLib.btCommConnect()
            //-----------------------------------------
            int res = 0;
            try
            {
                res = Bt.CommLib.KProtocol.btCommConnect(timeout, COMM_USB);
                if (res != BtDefs.BTR_OK)
                {
                    logger.Log("btCommConnect error ret[" + res + "]");
                    return res;
                }
            }
            catch (Exception e)
            {
                logger.Log(e.ToString());
            }
            return res;
        }
        /// <summary>
        /// Mirrors connect: a non-OK result is logged and returned, and an exception is logged with
        /// the initial 0 returned.
        /// </summary>
        public static int disconnect(uint timeout)
        {
            //-----------------------------------------
            // Usage example BtCommLib.btCommDisconnect()
            //-----------------------------------------
            int res = 0;
            try
            {
                res = Bt.CommLib.KProtocol.btCommDisconnect(timeout, COMM_USB);
                if (res != BtDefs.BTR_OK)
                {
                    logger.Log("btCommDisconnect error ret[" + res + "]");
                    return res;
                }
            }
            catch (Exception e)
            {
                logger.Log(e.ToString());
            }
            return res;
        }
        /// <summary>
        /// btCommGetFile takes the remote path first and the local path second, the reverse order
        /// of btCommPutFile. On success a blocking message box is shown before true is returned;
        /// error codes and exceptions both yield false.
        /// </summary>
        public static bool downloadFile(string local, string remote)
        {
            bool ret = false;
            //-----------------------------------------
            // Example of usage of Bt.CommLib.KProtocol.btCommGetFile()
            //-----------------------------------------
            StringBuilder vLocal = new StringBuilder(local);
            StringBuilder vRemote = new StringBuilder(remote);
            try
            {
                logger.Log(String.Format("download file: local=>{0},remote=>{1}", local, remote));
                int res = Bt.CommLib.KProtocol.btCommGetFile(vRemote, vLocal, 10, COMM_USB);

                if (res != BtDefs.BTR_OK)
                {
                    logger.Log("btCommGetFile error ret[" + res + "]");
                    return false;
                }

                MessageBox.Show("file downloaded");
                ret = true;
            }
            catch (Exception e)
            {
                logger.Log(e.ToString());
            }
            return ret;
        }

        /// <summary>
        /// overWrite and createFolder go straight to btCommPutFile. Success is only logged, not
        /// shown, and false covers both a non-OK result and an exception.
        /// </summary>
        public static bool uploadFile(string local, string remote, bool overWrite, bool createFolder)
        {
            bool ret = false;
            //-----------------------------------------
            // Bt.CommLib.KProtocol.btCommPutFile()
            //-----------------------------------------
            StringBuilder vLocal = new StringBuilder(local);
            StringBuilder vRemote = new StringBuilder(remote);
            try
            {
                logger.Log(String.Format("upload file: local=>{0},remote=>{1},overWrite=>{2},createFolder=>{3}", local, remote, overWrite, createFolder));
                int  res = Bt.CommLib.KProtocol.btCommPutFile(vLocal, vRemote, overWrite, createFolder, 10, COMM_USB);
                if (res != BtDefs.BTR_OK)
                {
                    logger.Log("btCommPutFile error ret[" + res + "]");
                    return ret;
                }

                logger.Log("file uploaded");
                ret = true;
            }
            catch (Exception e)
            {
                logger.Log(e.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Runs a test exchange on COM1 at 9600 baud with 8 data bits, no parity and one stop bit,
        /// showing the sent and received text in message boxes.
        /// </summary>
        public static void COMSend()
        {
            //-----------------------------------------
            // Usage example Serial open (portname, baudrate, parity, databits, stopbits)
            // py Data transmission
            //-----------------------------------------
            string log = "";

            SerialPort mPort = new SerialPort();
            try
            {
                mPort.PortName = "COM1";
                mPort.BaudRate = 9600;
                mPort.Parity = Parity.None;
                mPort.DataBits = 8;
                mPort.StopBits = StopBits.One;

                mPort.Open();

                //Transmit data  
                string sendData = "Hello!!";
                // Text is encoded and decoded with code page 932 on both send and receive, so
                // received bytes are read with the same mapping used to write.
                byte[] b1 = Encoding.GetEncoding(932).GetBytes(sendData);
                mPort.Write(b1, 0, b1.GetLength(0));

                // Display on the screen of the reception data
                log = "Data to transmit:" + sendData + "\r\nInput data with serial port communication terminal and then press OK.";
                // The modal box holds execution here, so data can arrive from the other end before
                // the receive buffer is read.
                MessageBox.Show(log, "Virtual COM communication");

                // data reception
                byte[] b2 = new byte[mPort.BytesToRead];
                // Only the bytes already buffered when OK was pressed are read. If nothing
                // arrived, BytesToRead was 0, b2 is empty and the received text is blank.
                mPort.Read(b2, 0, b2.GetLength(0));
                log = "Received data:" + Encoding.GetEncoding(932).GetString(b2, 0, b2.Length);
                MessageBox.Show(log, "Virtual COM communication");
                mPort.Close();

            }
            catch (Exception)
            {
            }

        }
    }
}
