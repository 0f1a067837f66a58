/*
 * Drives Form_Login through the harness: each test gets a fresh database and a shown login form,
 * acts on its private controls by field name, and reads results from message boxes, printed output
 * and any Form_CheckProcess that opens. Badge scans take the form "user%password" to log in, while
 * a bare user id only selects that user. Off-line mode is covered from code entry through the
 * prompt to return on-line and the timer tick that ends it. The "Program" collection keeps these
 * tests from running in parallel with the others that share the open forms and the database.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static HT_CheckProcess.Tests.Harness;

namespace HT_CheckProcess.Tests
{
    /// <summary>Form_Login: the user list, log-in by password and by badge, Off Line, Close.</summary>
    [Collection("Program")]
    public class LoginTests : IDisposable
    {
        readonly Form_Login login;

        /// <summary>
        /// Reset and ResetDatabase run before the form is built, so the user list it loads comes
        /// from the fresh database.
        /// </summary>
        public LoginTests()
        {
            Reset();
            ResetDatabase();
            login = Do(() =>
            {
                Form_Login form = new Form_Login();
                form.Show();
                return form;
            });
        }

        /// <summary>
        /// Reset also runs after each test, so a form left open here does not carry into the next
        /// test of the collection.
        /// </summary>
        public void Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Looks up a private control of the login form by its field name; T must match the type of
        /// that field.
        /// </summary>
        T Control<T>(string name)
        {
            return Do(() => Field<T>(login, name));
        }

        /// <summary>
        /// SingleOrDefault gives null while no check screen is open, which the tests assert after
        /// failed log-ins; two open at once would throw.
        /// </summary>
        Form_CheckProcess CheckScreen()
        {
            return Do(() => Application.OpenForms.OfType<Form_CheckProcess>().SingleOrDefault());
        }

        [Fact]
        public void ListsEnabledUsersButQaAndHandsTheHandyNumberToTheTerminal()
        {
            // Both the set and the order of the listed users are fixed.
            Assert.Equal(new object[] { "AD01", "LD01", "OP01", "OP02" }, Do(() => Control<ComboBox>("cmbUsername").Items.Cast<object>().ToArray()));
            Assert.Contains("handy no. 07", Output);
            Assert.Equal("Checking Process V.1.0.0.0", Do(() => login.Text));
        }

        [Fact]
        public void LogsInWithTheRightPasswordOnly()
        {
            // Clicking before any user or password is given must raise the "Input Error" box.
            Click(Control<Button>("btnLogin"));
            Assert.Equal("Input Error", Expect("OK"));
            ComboBox users = Control<ComboBox>("cmbUsername");
            TextBox password = Control<TextBox>("txtPassword");
            Do(() =>
            {
                users.SelectedItem = "OP01";
                password.Text = "2222";
                Control<Button>("btnLogin").PerformClick();
            });
            // A wrong password shows lblError rather than a message box, and no check screen
            // opens.
            Assert.True(Do(() => Control<Label>("lblError").Visible));
            Assert.Null(CheckScreen());
            Do(() =>
            {
                password.Text = "1111";
                // The second attempt goes through the Return key handler instead of the button, so
                // both ways of logging in are covered.
                Call(login, "txtPassword_KeyDown", password, new KeyEventArgs(Keys.Return));
            });
            Form_CheckProcess check = CheckScreen();
            Assert.Equal("OP01", Do(() => Field<string>(check, "_userName")));
            Assert.False(Do(() => Field<CheckBox>(check, "cbxOffLine").Checked));
            Assert.False(Do(() => login.Visible));
        }

        [Fact]
        public void BadgeScanLogsInOrPicksTheUser()
        {
            // A badge without a % part only picks that user in the list, and no check screen
            // opens.
            Scan("LD01");
            Assert.Equal("LD01", Do(() => Control<ComboBox>("cmbUsername").SelectedItem));
            Assert.Null(CheckScreen());
            // Only output printed after this point is searched, so the buzzer and vibrator lines
            // must come from the failed badge.
            int printed = Output.Length;
            Scan("ZZ99%1234");
            Assert.True(Do(() => Control<Label>("lblError").Visible));
            Assert.Contains("vibrator 100 ms x1", Output.Substring(printed));
            Assert.Contains("buzzer 400 ms x1", Output.Substring(printed));
            Assert.Null(CheckScreen());
            Scan("OP02%2222");
            Assert.Equal("OP02", Do(() => Field<string>(CheckScreen(), "_userName")));
        }

        [Fact]
        public void OffLineNeedsTheCodeAndLogsInWithoutPassword()
        {
            CheckBox offLine = Control<CheckBox>("cbxOffLine");
            Click(offLine);
            // 1234 is refused; the password dialog stays open until it is cancelled, and the box
            // then ends unchecked with the dialog disposed.
            EnterCode("1234");
            Assert.Equal("ใส่รหัสไม่ถูกต้อง", Expect("OK"));
            Form password = Dialog();
            Assert.IsType<Form_Password>(password);
            Answer(password, "ยกเลิก");
            Assert.True(Do(() => !offLine.Checked && password.IsDisposed));

            Click(offLine);
            EnterCode("4321");
            // With 4321 the box stays checked and timer1 starts.
            Assert.True(Do(() => offLine.Checked && Control<Timer>("timer1").Enabled));
            Click(offLine);
            Assert.Equal("คุณต้องการเปลี่ยนเป็น OnLine หรือไม่ ?", Expect("No"));
            Assert.True(Do(() => offLine.Checked));
            Click(offLine);
            Expect("Yes");
            Assert.False(Do(() => offLine.Checked || Control<Timer>("timer1").Enabled));

            Click(offLine);
            EnterCode("4321");
            // The tick handler is called directly, so the test need not wait for the timer; the
            // form goes back on-line with no dialog.
            Do(() => Call(login, "timer1_Tick_1", null, EventArgs.Empty));
            Assert.False(Do(() => offLine.Checked));
            Assert.Null(Dialog());

            Click(offLine);
            EnterCode("4321");
            Do(() => Control<ComboBox>("cmbUsername").SelectedItem = "OP01");
            // While off-line, only a user is needed; the check screen opens with its own off-line
            // box checked.
            Do(() => Control<Button>("btnLogin").PerformClick());
            Assert.True(Do(() => Field<CheckBox>(CheckScreen(), "cbxOffLine").Checked));
        }

        [Fact]
        public void CloseEndsTheProgram()
        {
            // Exits is read first, so the wait is for exactly one exit more than before the click.
            int exits = Exits;
            Do(() => Control<Button>("btnClose").PerformClick());
            WaitFor(() => Exits == exits + 1);
            Assert.Empty(Do(() => Application.OpenForms.Cast<Form>().ToArray()));
        }
    }
}
