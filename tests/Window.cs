using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TormeTo.Winamp2WMP.Tests
{
    /// <summary>
    /// Form1 running on its own UI thread, as Program starts it, driven from the test's thread.
    /// </summary>
    internal sealed class Window : IDisposable
    {
        public Form1 Form;
        private readonly Thread tUI;

        public Window()
        {
            ManualResetEvent mreShown = new ManualResetEvent(false);
            tUI = new Thread(() =>
            {
                Form = new Form1();
                Form.Shown += delegate { mreShown.Set(); };
                Application.Run(Form);
            });
            tUI.SetApartmentState(ApartmentState.STA);
            tUI.Start();
            mreShown.WaitOne();
        }

        public T On<T>(Func<T> _Call)
        {
            return (T)Form.Invoke(_Call);
        }

        public void Click(Func<Button> _Button)
        {
            On(() => { _Button().PerformClick(); return 0; });
        }

        public string[] Log()
        {
            return On(() => Form.lstLog.Items.Cast<string>().ToArray());
        }

        /// <summary>
        /// Polls for up to ten seconds until _Done holds, and returns whether it did.
        /// </summary>
        public bool WaitFor(Func<bool> _Done)
        {
            for (int i = 0; i < 1000 && !_Done(); i++) { Thread.Sleep(10); }
            return _Done();
        }

        public void Dispose()
        {
            On(() => { Form.Close(); return 0; });
            tUI.Join();
        }
    }
}
