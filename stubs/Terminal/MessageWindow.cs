// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms (MessageWindow, Message), which is
// not to be had off the terminal. Only the members the program calls. A MessageWindow gets its
// messages on the thread that created it, through a hidden control; the scanner stand-in posts to it.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public int Msg { get; set; }
        public IntPtr WParam { get; set; }
    }

    public class MessageWindow
    {
        internal static readonly List<MessageWindow> Windows = new List<MessageWindow>();

        private readonly Control sink = new Control();

        public MessageWindow()
        {
            IntPtr handle = sink.Handle;
            lock (Windows) Windows.Add(this);
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        internal void Post(int msg, IntPtr wParam)
        {
            sink.BeginInvoke((MethodInvoker)delegate
            {
                Message m = new Message { Msg = msg, WParam = wParam };
                WndProc(ref m);
            });
        }
    }
}
