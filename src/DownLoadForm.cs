/*
 * Downloads an update installer to the temp folder and starts it, showing progress in a small
 * fixed-size window. The constructor stores the update info and sets the window titles. The Load
 * handler creates a WebClient, hooks its progress and completion events, and starts an
 * asynchronous download to a fixed temp path. Progress events drive the bar and the byte-count
 * label. The completion handler either shows the error for three seconds or launches the
 * downloaded setup, then closes the form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using QuariVan.LARP64.Updater.Service;

using DevExpress.XtraEditors;
using QuariVan.LARP64.Updater.Properties;

namespace QuariVan.LARP64.Updater
{
    public class DownLoadForm : XtraForm
    {
        private IContainer components = null;
        private DevExpress.XtraEditors.GroupControl StatusGroup;
        private DevExpress.XtraEditors.ProgressBarControl bar;
        private DevExpress.LookAndFeel.DefaultLookAndFeel DefaultLook;
        private DevExpress.XtraEditors.LabelControl AppLabel;
        private DevExpress.XtraEditors.LabelControl StatusLabel;
        private readonly ApplicationUpdateInfo _app;
        /// <summary>
        /// GetTempPath returns a path ending in a directory separator, so plain concatenation
        /// yields a full file path inside the temp folder.
        /// </summary>
        private readonly string _setupFile = string.Format("{0}LARPSetup.exe", Path.GetTempPath());
        private WebClient _webclient;

        #region Constructor / Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DownLoadForm(ApplicationUpdateInfo app)
        {
            _app = app;
            // Must run before the next lines, because the controls they set are created here; the
            // title set afterwards replaces the designer's default.
            InitializeComponent();
            StatusGroup.Text = Resources.strStatus;
            Text = Resources.strTitle;
        }
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

                // The client is only created in the Load handler, so it can still be null here.
                if (_webclient != null) _webclient.Dispose();

            }
            base.Dispose(disposing);
        }
        #endregion

        #region Events handling
        /// <summary>
        /// Download the update file on Load.
        /// </summary>
        private void DownLoadForm_Load(object sender, EventArgs e)
        {
            AppLabel.Text = string.Format(Resources.strUpdating, _app.ID, _app.Version);
            _webclient = new WebClient();
            var uri = new Uri(_app.DownLoadLocation);
            _webclient.DownloadProgressChanged += ClientDownloadProgressChanged;
            _webclient.DownloadFileCompleted += ClientDownloadFileCompleted;
            try
            {
                // Returns at once; failures during the transfer arrive as Error in the completion
                // event, so this catch covers only errors raised while starting.
                _webclient.DownloadFileAsync(uri, _setupFile);
            }
            catch (Exception ex)
            {
                StatusLabel.Text = ex.Message;
                Thread.Sleep(3000);
                Close();
            }
        }

        private void ClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A cancelled download or a missing file skips both branches and just closes.
            if (e.Error != null)
            {
                StatusLabel.Text = e.Error.Message;
                // Lets the label repaint before the UI thread blocks in Sleep.
                Application.DoEvents();
                Thread.Sleep(3000);
            }
            else if (!e.Cancelled && File.Exists(_setupFile))
            {
                StatusLabel.Text = Resources.strLaunching;
                Application.DoEvents();
                // Start can return null when no new process is created; WaitForInputIdle keeps
                // this form open until the installer's window is ready, and the using only
                // releases the handle.
                using (var pro = Process.Start(_setupFile))
                {
                    if (pro != null)
                        pro.WaitForInputIdle();
                }
            }

            Close();
        }

        private void ClientDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            bar.Properties.Maximum = 100;
            // Percent is 0 to 100, e.g. 512 of 2048 bytes gives 25.
            bar.Position = e.ProgressPercentage;
            StatusLabel.Text = string.Format(Resources.strDownloading, e.BytesReceived, e.TotalBytesToReceive);
        }
        #endregion

        #region Initialization
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownLoadForm));
            this.StatusGroup = new DevExpress.XtraEditors.GroupControl();
            this.StatusLabel = new DevExpress.XtraEditors.LabelControl();
            this.AppLabel = new DevExpress.XtraEditors.LabelControl();
            this.bar = new DevExpress.XtraEditors.ProgressBarControl();
            this.DefaultLook = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.StatusGroup)).BeginInit();
            this.StatusGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // StatusGroup
            // 
            this.StatusGroup.Controls.Add(this.StatusLabel);
            this.StatusGroup.Controls.Add(this.AppLabel);
            this.StatusGroup.Controls.Add(this.bar);
            this.StatusGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StatusGroup.Location = new System.Drawing.Point(0, 0);
            this.StatusGroup.Name = "StatusGroup";
            this.StatusGroup.Size = new System.Drawing.Size(574, 107);
            this.StatusGroup.TabIndex = 0;
            this.StatusGroup.Text = "Status";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(12, 53);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(12, 13);
            this.StatusLabel.TabIndex = 2;
            this.StatusLabel.Text = "...";
            // 
            // AppLabel
            // 
            this.AppLabel.Location = new System.Drawing.Point(12, 34);
            this.AppLabel.Name = "AppLabel";
            this.AppLabel.Size = new System.Drawing.Size(12, 13);
            this.AppLabel.TabIndex = 1;
            this.AppLabel.Text = "...";
            // 
            // bar
            // 
            this.bar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bar.Location = new System.Drawing.Point(12, 84);
            this.bar.Name = "bar";
            this.bar.Size = new System.Drawing.Size(550, 18);
            this.bar.TabIndex = 0;
            // 
            // DefaultLook
            // 
            this.DefaultLook.LookAndFeel.SkinName = "Blue";
            // 
            // DownLoadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 107);
            this.Controls.Add(this.StatusGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Blue";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownLoadForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "quariVan Application Updater";
            this.Load += new System.EventHandler(this.DownLoadForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.StatusGroup)).EndInit();
            this.StatusGroup.ResumeLayout(false);
            this.StatusGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
