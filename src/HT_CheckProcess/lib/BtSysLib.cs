/*
 * Starts the device buzzer or vibrator through the Bt system library, giving each the same on and
 * off period and a repeat count.
 */
using Bt.LibDef;

namespace HT_CheckProcess.lib
{
    class BtSysLib
    {
        //*****************************************************************************
        //                                      SYSTEM LIBRARY
        //*****************************************************************************

        public static void buzzerOn(uint period, uint count)
        {
            // Tone and volume are fixed here, so every beep sounds alike and only its timing
            // changes between calls.
            BT_BUZZER_PARAM buzzerParam = new BT_BUZZER_PARAM {
                dwOn = period,
                dwOff = period,
                dwCount = count,
                bTone = 2,
                bVolume = 3
            };
            Bt.SysLib.Device.btBuzzer(1, buzzerParam);
        }

        public static void vibrateOn(uint period, uint count)
        {
            BT_VIBRATOR_PARAM vibratorParam = new BT_VIBRATOR_PARAM
            {
                dwOn = period,
                dwOff = period,
                dwCount = count
            };
            Bt.SysLib.Device.btVibrator(1, vibratorParam);
        }
    }
}
