// Stand-in for the terminal's Bt SDK (Bt.SysLib): buzzer, vibrator and handy number. There is no
// device here, so each call prints one line saying what the terminal would do; see README.md.
using System;
using System.Runtime.InteropServices;
using Bt.LibDef;

namespace Bt.SysLib
{
    public static class Device
    {
        public static int btBuzzer(int control, BT_BUZZER_PARAM param)
        {
            Console.WriteLine("buzzer {0} ms x{1}", param.dwOn, param.dwCount);
            return BtDefs.BTR_OK;
        }

        public static int btVibrator(int control, BT_VIBRATOR_PARAM param)
        {
            Console.WriteLine("vibrator {0} ms x{1}", param.dwOn, param.dwCount);
            return BtDefs.BTR_OK;
        }
    }

    public static class Terminal
    {
        public enum btParameter : uint
        {
            BT_HANDY_NO = 1
        }

        public static int btSetHandyParameter(uint parameter, IntPtr value)
        {
            if (parameter == (uint)btParameter.BT_HANDY_NO)
                Console.WriteLine("handy no. {0}", Marshal.PtrToStringUni(value));
            return BtDefs.BTR_OK;
        }
    }
}
