// Stand-in for the terminal's Bt SDK (Bt.CommLib): USB and K-protocol transfer. No screen calls
// them and this machine has no terminal cradle, so every call answers BTR_ERROR; see README.md.
using System.Text;
using Bt.LibDef;

namespace Bt.CommLib
{
    public static class Usb
    {
        public static int btUSBGetSetting(out int enable, out uint function, out uint publicStorage)
        {
            enable = 0;
            function = 0;
            publicStorage = 0;
            return BtDefs.BTR_ERROR;
        }

        public static int btUSBOpen(uint function, uint publicStorage) { return BtDefs.BTR_ERROR; }

        public static int btUSBClose() { return BtDefs.BTR_ERROR; }

        public static int btUSBGetConnectStatus(out int status)
        {
            status = 0;
            return BtDefs.BTR_ERROR;
        }
    }

    public static class KProtocol
    {
        public static int btCommListen(int timeout, uint port, StringBuilder logFile) { return BtDefs.BTR_ERROR; }

        public static int btCommConnect(uint timeout, uint port) { return BtDefs.BTR_ERROR; }

        public static int btCommDisconnect(uint timeout, uint port) { return BtDefs.BTR_ERROR; }

        public static int btCommGetFile(StringBuilder remote, StringBuilder local, int timeout, uint port) { return BtDefs.BTR_ERROR; }

        public static int btCommPutFile(StringBuilder local, StringBuilder remote, bool overWrite, bool createFolder, int timeout, uint port) { return BtDefs.BTR_ERROR; }
    }
}
