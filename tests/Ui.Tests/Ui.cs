/*
 * Starts a background STA thread with its own message loop and hands every action to it through
 * one hidden control. Run waits for each action and watches for message boxes while it runs; the
 * other helpers find controls and show the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Ui.Tests
{
    /// <summary>
    /// One UI thread for all tests. Run closes any message box that comes up meanwhile and returns
    /// their captions.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Built on first use of the class; every Run call marshals through this control's handle.
        /// </summary>
        static readonly Control s_Host = StartUiThread();

        static Control StartUiThread()
        {
            Control host = null;
            Exception error = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                try
                {
                    host = new Control();
                    host.CreateControl();
                }
                catch (Exception e) { error = e; }
                // Signalled even on failure so the caller never waits forever.
                ready.Set();
                if (error == null) Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return host;
        }

        public static List<string> Run(Action action)
        {
            var boxes = new List<string>();
            Exception error = null;
            s_Host.Invoke((Action)(() =>
            {
                var watch = new System.Windows.Forms.Timer { Interval = 100 };
                // Ticks run on the UI thread, so they fire only while the action pumps messages,
                // as a modal message box does.
                watch.Tick += (s, e) =>
                {
                    // ToArray takes a snapshot because Close changes OpenForms.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToArray())
                    {
                        boxes.Add(f.Text);
                        f.Close();
                    }
                };
                watch.Start();
                try { action(); }
                catch (Exception e) { error = e; }
                finally { watch.Dispose(); }
            }));
            // Rethrown on the caller with its original stack trace.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return boxes;
        }

        /// <summary>
        /// Single throws unless exactly one descendant has the name.
        /// </summary>
        public static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

        /// <summary>
        /// Depth-first; the root wins, and null means no match.
        /// </summary>
        public static Control ByText(Control root, string text) =>
            root.Text == text ? root : root.Controls.Cast<Control>().Select(c => ByText(c, text)).FirstOrDefault(c => c != null);

        public static Jalbevel.Form1 OpenForm1()
        {
            var form = new Jalbevel.Form1();
            form.Show();
            // DoEvents handles messages queued by Show before the form is returned.
            Application.DoEvents();
            return form;
        }
    }
}
