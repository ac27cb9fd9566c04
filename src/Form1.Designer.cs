namespace TormeTo.Winamp2WMP
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboLibrary = new System.Windows.Forms.ComboBox();
            this.btnRead = new System.Windows.Forms.Button();
            this.lblDriveSource = new System.Windows.Forms.Label();
            this.txtDriveSource = new System.Windows.Forms.TextBox();
            this.btnAnticipate = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.dgvPlaylists = new System.Windows.Forms.DataGridView();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lstLog = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlaylists)).BeginInit();
            this.SuspendLayout();
            //
            // cboLibrary
            //
            this.cboLibrary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLibrary.Location = new System.Drawing.Point(12, 12);
            this.cboLibrary.Name = "cboLibrary";
            this.cboLibrary.Size = new System.Drawing.Size(120, 21);
            this.cboLibrary.TabIndex = 0;
            //
            // btnRead
            //
            this.btnRead.Location = new System.Drawing.Point(138, 11);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(75, 23);
            this.btnRead.TabIndex = 1;
            this.btnRead.Text = "Read";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            //
            // lblDriveSource
            //
            this.lblDriveSource.AutoSize = true;
            this.lblDriveSource.Location = new System.Drawing.Point(222, 16);
            this.lblDriveSource.Name = "lblDriveSource";
            this.lblDriveSource.TabIndex = 6;
            this.lblDriveSource.Text = "Card folder:";
            //
            // txtDriveSource
            //
            this.txtDriveSource.Location = new System.Drawing.Point(292, 12);
            this.txtDriveSource.Name = "txtDriveSource";
            this.txtDriveSource.Size = new System.Drawing.Size(140, 20);
            this.txtDriveSource.TabIndex = 7;
            this.txtDriveSource.Text = "E:\\";
            //
            // btnAnticipate
            //
            this.btnAnticipate.Location = new System.Drawing.Point(440, 11);
            this.btnAnticipate.Name = "btnAnticipate";
            this.btnAnticipate.Size = new System.Drawing.Size(75, 23);
            this.btnAnticipate.TabIndex = 8;
            this.btnAnticipate.Text = "Anticipate";
            this.btnAnticipate.Click += new System.EventHandler(this.btnAnticipate_Click);
            //
            // btnUpdate
            //
            this.btnUpdate.Location = new System.Drawing.Point(519, 11);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 9;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            //
            // btnStop
            //
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(598, 11);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(74, 23);
            this.btnStop.TabIndex = 10;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            //
            // dgvPlaylists
            //
            this.dgvPlaylists.AllowUserToAddRows = false;
            this.dgvPlaylists.AllowUserToDeleteRows = false;
            this.dgvPlaylists.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPlaylists.Location = new System.Drawing.Point(12, 44);
            this.dgvPlaylists.Name = "dgvPlaylists";
            this.dgvPlaylists.Size = new System.Drawing.Size(660, 220);
            this.dgvPlaylists.TabIndex = 2;
            //
            // progressBar
            //
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 272);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(660, 20);
            this.progressBar.TabIndex = 3;
            //
            // lblStatus
            //
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 298);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.TabIndex = 4;
            this.lblStatus.Text = "Ready";
            //
            // lstLog
            //
            this.lstLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstLog.HorizontalScrollbar = true;
            this.lstLog.Location = new System.Drawing.Point(12, 318);
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new System.Drawing.Size(660, 200);
            this.lstLog.TabIndex = 5;
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(684, 530);
            this.Controls.Add(this.cboLibrary);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.lblDriveSource);
            this.Controls.Add(this.txtDriveSource);
            this.Controls.Add(this.btnAnticipate);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.dgvPlaylists);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lstLog);
            this.Name = "Form1";
            this.Text = "Playlist Sync";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlaylists)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox cboLibrary;
        internal System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Label lblDriveSource;
        internal System.Windows.Forms.TextBox txtDriveSource;
        internal System.Windows.Forms.Button btnAnticipate;
        internal System.Windows.Forms.Button btnUpdate;
        internal System.Windows.Forms.Button btnStop;
        internal System.Windows.Forms.DataGridView dgvPlaylists;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblStatus;
        internal System.Windows.Forms.ListBox lstLog;
    }
}
