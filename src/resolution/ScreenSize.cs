/*
 * Rescales a control tree in place, by one half in VGAtoQVGA or by two in QVGAtoVGA. Each leaf
 * control has its position, size and font size scaled. A control with children goes to a recursive
 * call, which scales its children and then the container itself; the top control is scaled last. A
 * font that the platform refuses with NotSupportedException keeps its old size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace resolution
{
    class ScreenSize
    {
        public static void VGAtoQVGA(Control top)
        {
            foreach (Control c in top.Controls)
            {
                // A container is halved with the controls inside it, as the form is
                if (c.Controls.Count > 0)
                {
                    VGAtoQVGA(c);
                    continue;
                }
                // The cast truncates: a Left of 75 becomes 37, and doubling it back gives 74, so
                // odd values do not survive a round trip.
                c.Left = (int)(c.Left * 0.5);
                c.Top = (int)(c.Top * 0.5);
                c.Width = (int)(c.Width * 0.5);
                c.Height = (int)(c.Height * 0.5);
                try
                {
                    c.Font = new System.Drawing.Font(c.Font.Name,(float)(c.Font.Size * 0.5), c.Font.Style);
                }
                catch (System.NotSupportedException) { }
            }
            top.Left = (int)(top.Left * 0.5);
            top.Top = (int)(top.Top * 0.5);
            top.Width = (int)(top.Width * 0.5);
            top.Height = (int)(top.Height * 0.5);
            try
            {
                top.Font = new System.Drawing.Font(top.Font.Name,(float)(top.Font.Size * 0.5), top.Font.Style);
            }
            catch (System.NotSupportedException) { }
        }

        public static void QVGAtoVGA(Control top)
        {
            foreach (Control c in top.Controls)
            {
                if (c.Controls.Count > 0)
                {
                    QVGAtoVGA(c);
                    continue;
                }
                // Doubling an integer is exact, so no cast is needed here; only the halving
                // direction loses a pixel.
                c.Left = c.Left * 2;
                c.Top = c.Top * 2;
                c.Width = c.Width * 2;
                c.Height = c.Height * 2;
                try
                {
                    c.Font = new System.Drawing.Font(c.Font.Name, c.Font.Size * 2, c.Font.Style);
                }
                catch (System.NotSupportedException) { }
            }
            top.Left = top.Left * 2;
            top.Top = top.Top * 2;
            top.Width = top.Width * 2;
            top.Height = top.Height * 2;
            try
            {
                top.Font = new System.Drawing.Font(top.Font.Name, top.Font.Size * 2, top.Font.Style);
            }
            catch (System.NotSupportedException) { }
        }
    }
}
