using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using static HT_CheckProcess.Tests.Harness;

namespace HT_CheckProcess.Tests
{
    /// <summary>The program started as a user starts it, on a screen of its own.</summary>
    [Collection("Program")]
    public class ProgramTests
    {
        /// <summary>Starts HT_CheckProcess.exe under an Xvfb screen of that size; what it printed
        /// and xwininfo's account of its login window.</summary>
        static string Start(string screen)
        {
            ResetDatabase();
            ProcessStartInfo start = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 " + screen + "x24\" bash -c '" +
                "mono \"$0\" & for i in $(seq 100); do xwininfo -name \"Checking Process V.1.0.0.0\" && break; sleep 0.3; done; kill $!'" +
                " \"" + Path.Combine(Bin, "HT_CheckProcess.exe") + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables.Remove("DISPLAY");
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static int Size(string xwininfo, string name)
        {
            return int.Parse(Regex.Match(xwininfo, name + @": (\d+)").Groups[1].Value);
        }

        [Fact]
        public void StartOpensTheLoginScreen()
        {
            string output = Start("480x640");
            Assert.Contains("handy no. 07", output);
            Assert.Contains("Width: 478", output);
            Assert.Contains("Height: 565", output);
        }

        [Fact]
        public void QvgaScreenHalvesTheLayout()
        {
            // Half of the 478x565 layout, less the window frame that Mono draws itself.
            string output = Start("240x320");
            Assert.Contains("Checking Process V.1.0.0.0", output);
            Assert.InRange(Size(output, "Width"), 225, 239);
            Assert.InRange(Size(output, "Height"), 255, 282);

            // Controls inside a container are halved with it.
            Button button = new Button { Bounds = new Rectangle(20, 40, 80, 30) };
            Panel panel = new Panel { Bounds = new Rectangle(100, 100, 200, 100) };
            panel.Controls.Add(button);
            Form form = new Form();
            form.Controls.Add(panel);
            typeof(Form_Login).Assembly.GetType("resolution.ScreenSize").GetMethod("VGAtoQVGA").Invoke(null, new object[] { form });
            Assert.Equal(new Rectangle(50, 50, 100, 50), panel.Bounds);
            Assert.Equal(new Rectangle(10, 20, 40, 15), button.Bounds);
        }
    }
}
