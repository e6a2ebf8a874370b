/*
 * Drives MenuForm through its named controls on a running message loop. FormDriver opens and shows
 * a new form for each test, Find looks a control up by name anywhere in the form, Pick clicks the
 * radio button with a given text, and Answer closes a message box from a timer while the action
 * that opened it waits inside it. FormTests checks the starting state, what choosing Server or SQL
 * Authentication shows and enables, and when Next and Cancel close the form. The assembly
 * attribute runs test classes one at a time, so Answer never finds another class's box in
 * Application.OpenForms.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using createMenues;
using DevExpress.XtraEditors;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>Drives a shown MenuForm through its controls and answers its message boxes.</summary>
    public abstract class FormDriver : IDisposable
    {
        protected MenuForm form;

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from a newly shown form,
        /// and Dispose frees it afterwards.
        /// </summary>
        protected FormDriver() { Open(); }

        protected void Open()
        {
            form = new MenuForm();
            form.Show();
            // Runs the messages the Show call left queued before any test reads or clicks a
            // control.
            Application.DoEvents();
        }

        public void Dispose() { form.Dispose(); }

        protected T Find<T>(string name) where T : Control
        {
            // Searches all nested controls. An unknown name throws IndexOutOfRangeException, and a
            // control of another type throws InvalidCastException.
            return (T)form.Controls.Find(name, true)[0];
        }

        protected void Pick(string radioGroup, string description)
        {
            // Casts every child to RadioButton, as the RadioGroup stub holds nothing else. A
            // description that matches no button clicks nothing and raises no error.
            foreach (RadioButton button in Find<RadioGroup>(radioGroup).Controls)
                if (button.Text == description) button.PerformClick();
        }

        /// <summary>Runs action, answering the first message box it shows; returns the box's caption and text, or null.</summary>
        protected static string Answer(DialogResult answer, Action action)
        {
            string shown = null;
            // This is a Windows Forms timer, so its Tick runs on the UI thread. The message loop
            // of the box that action opens dispatches it while action is still blocked there. When
            // action shows no box, the timer ticks until action returns, and shown stays null.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms)
                    if (box.GetType().Name == "MessageBoxForm")
                    {
                        timer.Stop();
                        shown = box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        // Setting DialogResult on a modal form closes it, so the blocked call
                        // returns this answer. Stopping the timer first means only the first box
                        // is answered.
                        box.DialogResult = answer;
                        return;
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); }
            return shown;
        }
    }

    public class FormTests : FormDriver
    {
        [Fact]
        public void FormOpensOnWorkstationWithNtAuthentication()
        {
            Assert.Equal(1, Find<RadioGroup>("rdoAdminStation").SelectedIndex);
            Assert.False(Find<GroupControl>("grpServer").Visible);
            Assert.Equal(1, Find<RadioGroup>("rdoType").SelectedIndex);
            Assert.False(Find<TextEdit>("txtUsername").Enabled);
            Assert.False(Find<TextEdit>("txtPassword").Enabled);
            Assert.Equal(Application.StartupPath + "\\", Find<TextBox>("txtfilepath").Text);
        }

        [Fact]
        public void ServerShowsServerDetailsAndWorkstationHidesThem()
        {
            GroupControl group = Find<GroupControl>("grpServer");
            Pick("rdoAdminStation", "Server");
            Assert.True(group.Visible && group.Enabled);
            Pick("rdoAdminStation", "Workstation");
            Assert.False(group.Visible || group.Enabled);
        }

        [Fact]
        public void SqlAuthenticationEnablesUserAndPasswordAndNtDisablesThem()
        {
            Pick("rdoAdminStation", "Server");
            Pick("rdoType", "SQL Authentication");
            Assert.True(Find<TextEdit>("txtUsername").Enabled && Find<TextEdit>("txtPassword").Enabled);
            Pick("rdoType", "NT Authentication");
            Assert.False(Find<TextEdit>("txtUsername").Enabled || Find<TextEdit>("txtPassword").Enabled);
        }

        [Fact]
        public void NextOnWorkstationCloses()
        {
            // Close on a modelessly shown form also disposes it, which is what IsDisposed checks.
            Find<SimpleButton>("cmdInstall").PerformClick();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void NextOnServerWithNoCompanyRefusesAndStaysOpen()
        {
            Pick("rdoAdminStation", "Server");
            // Answer returns the caption, then ": ", then the text. This check and the one in
            // CancelAsksFirst therefore match the start of the box's caption.
            string shown = Answer(DialogResult.OK, Find<SimpleButton>("cmdInstall").PerformClick);
            Assert.StartsWith("Evolution Company cannot be blank", shown);
            Assert.False(form.IsDisposed);
        }

        [Fact]
        public void CancelAsksFirst()
        {
            SimpleButton cancel = Find<SimpleButton>("cmdCancel");
            // Answering No keeps the form open. The second click, answered Yes, closes it.
            Assert.StartsWith("Please confirm", Answer(DialogResult.No, cancel.PerformClick));
            Assert.False(form.IsDisposed);
            Answer(DialogResult.Yes, cancel.PerformClick);
            Assert.True(form.IsDisposed);
        }
    }
}
