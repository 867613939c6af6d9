/*
 * Shows a splash form first, as the main form of the message loop, and starts a timer set to
 * splashDuration seconds, e.g. 3 gives 3000 ms. When the timer fires, it closes the splash unless
 * the splash is marked busy. OnMainFormClosed then swaps in the real main form and shows it.
 */
using System;
using System.Windows.Forms;

namespace Zalviria.Win.Core.AppContext
{
    public sealed class SplashApplicationContext : ApplicationContext
    {
        #region Private Fields

        Timer splashTimer = null;
        Form application = null;

        #endregion

        #region Constructor

        public SplashApplicationContext(Form mainForm, Form splashForm, int splashDuration)
            : base(splashForm)
        {
            this.application = mainForm;

            this.splashTimer = new Timer();

            this.splashTimer.Tick += SplashTimeUp;
            this.splashTimer.Interval = 1000 * splashDuration;
            this.splashTimer.Enabled = true;
        }

        #endregion

        #region Private Methods

        private void SplashTimeUp(object sender, EventArgs e)
        {
            Form form = this.MainForm;

            // A splash whose Tag is Busy stays open; the timer stays enabled, so the check repeats
            // every interval.
            if (null != form.Tag && form.Tag.Equals("Busy")) return;

            this.splashTimer.Enabled = false;
            this.splashTimer.Dispose();

            form.Tag = true;
            form.Close();
        }

        #endregion

        #region Protected Methods

        protected override void OnMainFormClosed(object sender, EventArgs e)
        {
            Form form = (Form)sender;

            // Only a splash closed by the timer, with Tag true, hands over to the main form. Any
            // other close, including the main form's own, ends the loop.
            if (form.Text.Equals("Splash") && null != form.Tag && form.Tag.Equals(true))
            {
                this.MainForm = this.application;
                this.MainForm.Show();
            }
            else
            {
                base.OnMainFormClosed(sender, e);
            }
        }

        #endregion
    }
}
