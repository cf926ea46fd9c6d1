/*
 * Builds the program's main form in a test by starting the same helpers in order, then drives it
 * through its controller, soft-key menu and text boxes. A WinForms timer ticking every 20 ms finds
 * a modal form other than the main one, records the text of its label, runs OnDialog, then closes
 * it with the next queued answer, or OK when the queue is empty. Pump lets the timer, the UI and
 * background work run, and WaitFor repeats it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Belbetix.Location;
using Belbetix.WinMobile.Helpers;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Forms;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Timer = System.Windows.Forms.Timer;

namespace WinMoSquare.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does (settings, theme, GPS, cache, FormMain) and answers
    /// its modal dialogs, recording their text.
    /// </summary>
    public sealed class App : IDisposable
    {
        public readonly FormMain Form;
        public readonly List<string> Dialogs = new List<string>();
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        public Action OnDialog;
        readonly Timer _timer = new Timer { Interval = 20 };

        public App(bool skipSplash = true, bool keepSettings = false)
        {
            TestEnvironment.Init();
            if (!keepSettings)
            {
                // Unless keepSettings is set, saved settings, cache.db and the Skyhook location
                // are cleared so each test starts from defaults.
                File.Delete(AppSettings.SettingsFilePath);
                File.Delete("cache.db");
                SkyhookHelper.Location = null;
            }
            AppSettings.Load();
            FormHelper.Initialize();
            GpsHelper.Open();
            CacheHelper.LoadCache();
            // The timer starts before FormMain exists, so a dialog shown while the form is built
            // or shown is also answered, since ShowDialog runs its own message loop in which the
            // timer still ticks.
            _timer.Tick += AnswerDialog;
            _timer.Start();
            Form = new FormMain();
            Form.Show();
            if (skipSplash)
                Form.SplashController.Done();
            Pump();
        }

        void AnswerDialog(object sender, EventArgs e)
        {
            var dialog = Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f != Form && f.Modal);
            if (dialog == null)
                return;
            // Single throws unless the dialog holds exactly one Label.
            Dialogs.Add(dialog.Controls.OfType<Label>().Single().Text);
            if (OnDialog != null)
                OnDialog();
            // Setting DialogResult on a modal form closes it and makes ShowDialog return that
            // value.
            dialog.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
        }

        public static void Pump()
        {
            // Five passes of DoEvents with a 10 ms sleep, about 50 ms in all.
            for (var i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public string Title { get { return Form.TitleBar.TitleText; } }

        public string[] Rows { get { return Form.TouchListBox.Items.Select(i => i.Text).ToArray(); } }

        public string SubText(string row)
        {
            // A missing row gives index -1, so Items throws.
            return Form.TouchListBox.Items[Array.IndexOf(Rows, row)].SubText;
        }

        /// <summary>
        /// Taps the first row with that text, as the list's ItemClick does.
        /// </summary>
        public void Tap(string row)
        {
            var index = Array.IndexOf(Rows, row);
            Assert(index >= 0, "no row " + row + " in " + string.Join(", ", Rows));
            // Calls the controller directly, so the list's SelectedIndex is not changed.
            Form.FormController.ItemClick(index);
            Pump();
        }

        /// <summary>
        /// Presses the soft key with that label.
        /// </summary>
        public void SoftKey(string label)
        {
            Form.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == label).PerformClick();
            Pump();
        }

        public void Type(Control panel, string field, string text)
        {
            // A field name with no matching control gives null here, so this throws.
            panel.Controls[field].Text = text;
        }

        public void SignIn(string username = "naomi@example.com", string password = "secret")
        {
            Type(Form.SignInPanel, "textBoxUsername", username);
            Type(Form.SignInPanel, "textBoxPassword", password);
            SoftKey("Sign In");
        }

        /// <summary>
        /// Waits for the photos and icons that download in the background.
        /// </summary>
        public void WaitFor(Func<bool> condition)
        {
            // Up to 600 pumps of about 50 ms each, roughly 30 seconds.
            for (var i = 0; i < 600 && !condition(); i++)
                Pump();
            Assert(condition(), "timed out");
        }

        static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new Xunit.Sdk.XunitException(message);
        }

        public void Dispose()
        {
            // The timer is disposed first so it cannot tick against the disposed form.
            _timer.Dispose();
            Form.Dispose();
            Pump();
        }
    }
}
