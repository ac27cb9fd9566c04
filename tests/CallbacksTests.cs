using System.Threading;
using System.Windows.Forms;
using TormeTo.Winamp2WMP.Callbacks;
using Xunit;

namespace TormeTo.Winamp2WMP.Tests
{
    public class CallbacksTests
    {
        [Fact]
        public void CallsFromAWorkerThreadRunOnTheWindowsThread()
        {
            using (Window window = new Window())
            {
                clsCallbacks cb = new clsCallbacks();
                // Created on the window's thread so that it belongs to the window, as real
                // controls do.
                ComboBox cboNothingChosen = window.On(() => { ComboBox cbo = new ComboBox(); window.Form.Controls.Add(cbo); return cbo; });
                cb.ComboBox_GetSelectedItem(window.Form, cboNothingChosen);
                // With nothing selected, the selected item comes back as an empty string rather
                // than null.
                Assert.Equal("", cb.sTempVal);

                ManualResetEvent mreTicked = new ManualResetEvent(false);
                System.Windows.Forms.Timer timer = window.On(() => new System.Windows.Forms.Timer { Interval = 10 });
                timer.Tick += delegate { mreTicked.Set(); };
                // Ticks come only if the timer is started on the window's thread, so a wait that
                // times out means the call ran on the wrong thread.
                cb.EnableDisableTimer(window.Form, timer, true);
                Assert.True(mreTicked.WaitOne(5000));
            }
        }
    }
}
