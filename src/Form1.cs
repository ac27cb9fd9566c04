using System;
using System.Threading;
using System.Windows.Forms;
using TormeTo.Winamp2WMP.Callbacks;
using TormeTo.Winamp2WMP.MediaTools;

namespace TormeTo.Winamp2WMP
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Internal so the tests can run the readers and the sync on the form's tool directly.
        /// </summary>
        internal clsMediaTool MT = new clsMediaTool();
        private clsCallbacks CB = new clsCallbacks();

        public Form1()
        {
            InitializeComponent();
            // Set before any read or sync, since the tool's log lines are expected to reach this
            // form's log list.
            MT.mainForm = this;
            this.Text = this.Text + " - " + MT.Version;
            // Names come in enum value order, so an item's index is used as the enum value at 216
            // and 246; this holds only while the values run 0, 1, 2 and so on.
            cboLibrary.Items.AddRange(Enum.GetNames(typeof(clsMediaTool.LibraryEnum)));
        }

        /// <summary>
        /// Called from worker threads, so the line goes to the log through clsCallbacks.
        /// </summary>
        public void WriteLog(string _Text)
        {
            CB.ListBoxAddItem(this, lstLog, _Text);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            foreach (clsMediaTool.LibraryEnum eLibrary in Enum.GetValues(typeof(clsMediaTool.LibraryEnum)))
            {
                // Every library other than Winamp is reported with the iTunes path.
                string sPath = (eLibrary == clsMediaTool.LibraryEnum.Winamp) ? MT.GetWinampXMLLocation : MT.GetiTunesXMLLocation;
                bool bFound = MT.HasLibrary(eLibrary);
                WriteLog(eLibrary.ToString() + (bFound ? " library found: " : " library not found: ") + sPath);
                // Only the first library found is selected; if none is found, nothing is selected.
                if (bFound && cboLibrary.SelectedIndex < 0) { cboLibrary.SelectedIndex = (int)eLibrary; }
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            RunJob("Reading library...", false, ReadLibrary);
        }

        private void btnAnticipate_Click(object sender, EventArgs e)
        {
            RunJob("Anticipating...", true, delegate () { SyncPlaylists(clsMediaTool.RunModeEnum.Anticipated); });
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            RunJob("Updating...", true, delegate () { SyncPlaylists(clsMediaTool.RunModeEnum.Update); });
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only raises a flag; the running sync ends when the tool checks it, and the worker
            // thread then restores the buttons.
            MT.ForceStop = true;
        }

        private void ReadLibrary()
        {
            // The readers add to the tables, so a reread starts from empty ones.
            MT.dtPlaylistList.Clear();
            MT.dtTracksInPlaylists.Clear();
            // Runs on the worker thread, so the index is fetched through clsCallbacks and read
            // back from iTempVal.
            CB.ComboBox_GetSelectedIndex(this, cboLibrary);
            if (CB.iTempVal == (int)clsMediaTool.LibraryEnum.Winamp) { MT.ReadWinampXML(); }
            else { MT.ReadiTunesXML(); }
            WriteLog("Read " + MT.dtPlaylistList.Rows.Count + " playlists, " + MT.dtTracksInPlaylists.Rows.Count + " tracks");
        }

        private void SyncPlaylists(clsMediaTool.RunModeEnum _RunMode)
        {
            // The text box belongs to the window's thread, so its text is fetched through
            // clsCallbacks into cbControlText.
            CB.GetControlText(this, txtDriveSource);
            MT.DriveSource = CB.cbControlText;
            MT.SyncPlaylists(_RunMode);
        }

        /// <summary>
        /// Runs _Job on a worker thread with the buttons disabled and the grid unbound, since the
        /// job fills or reads the tables behind it. Every control change goes through clsCallbacks.
        /// </summary>
        private void RunJob(string _Status, bool _CanStop, ThreadStart _Job)
        {
            // Done before the thread starts, so the buttons are already disabled while the job
            // runs.
            SetBusy(true, _CanStop, _Status);
            Thread tJob = new Thread(delegate ()
            {
                _Job();
                // Rebinds the grid that SetBusy unbound, once the job has filled or used the
                // tables.
                CB.DataGridView_SetSource(this, dgvPlaylists, MT.dtPlaylistList);
                SetBusy(false, false, "Ready");
            });
            // A background thread does not keep the process alive after the window closes.
            tJob.IsBackground = true;
            tJob.Start();
        }

        private void SetBusy(bool _Busy, bool _CanStop, string _Status)
        {
            CB.EnableDisable(this, btnRead, !_Busy);
            CB.EnableDisable(this, btnAnticipate, !_Busy);
            CB.EnableDisable(this, btnUpdate, !_Busy);
            CB.EnableDisable(this, btnStop, _CanStop);
            // The grid is unbound only when going busy; binding it again is left to the job
            // thread.
            if (_Busy) { CB.DataGridView_SetSource(this, dgvPlaylists, null); }
            CB.ProgressBarStyle(this, progressBar, _Busy ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks);
            CB.LabelText(this, lblStatus, _Status);
        }
    }
}
