// Stand-in for the terminal's Bt SDK (Bt.LibDef): the result code and the structs that the program
// reads and sets. A device library, not to be had here; see README.md.
using System;

namespace Bt.LibDef
{
    public static class BtDefs
    {
        public const int BTR_OK = 0;
        public const int BTR_ERROR = -1;
    }

    public struct BT_SCAN_REPORT
    {
        public int keta;
        public int codetype;
        public int composite;
        public int quality;
        public int extraType;
        public int codelink;
    }

    public struct BT_SCAN_QR_REPORT
    {
        public int pos;
        public int parity;
        public int count;
    }

    public struct BT_SCAN_OCR_REPORT
    {
        public int DataFormat;
        public int AlertType;
        public int FormatNumber;
        public uint SourceDataLen;
        public byte[] SourceData;
        public byte[] CharAttention;
    }

    public struct BT_SCAN_OCR_REPORT_IMAGE
    {
        public IntPtr bitmap;
    }

    public struct BT_BUZZER_PARAM
    {
        public uint dwOn;
        public uint dwOff;
        public uint dwCount;
        public byte bTone;
        public byte bVolume;
    }

    public struct BT_VIBRATOR_PARAM
    {
        public uint dwOn;
        public uint dwOff;
        public uint dwCount;
    }
}
