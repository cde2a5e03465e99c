/*
 * Shows a preview of a camera stream in a hosted renvoLix control. Setting TemplateUri builds two
 * addresses from a capture URI: one with the template's own query and one for video only.
 * UpdateMediaUrl loads one of them according to enableMetaData. Visibility drives the stream:
 * showing the window loads the address and plays, and hiding it stops playback. Status events
 * switch between the loader image, the video and the restart button. A first "400" error drops the
 * resolution and fps suffix and retries, and each new video size resizes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace AxisMetadataMonitor.UI
{
    /// <summary>
    /// Video window
    /// </summary>
    public class VideoWindow : Form
    {
        /// <summary>
        /// Appended to preview requests, and removed for the rest of the window's life after the
        /// first error whose text contains "400".
        /// </summary>
        const string videoStreamProperties = @"&resolution=640x360&fps=0";
        /// <summary>
        /// Given to the control as its VideoRenderer setting in the constructor.
        /// </summary>
        const int videoRenderer = 0x11000;
        /// <summary>
        /// One value shared by the H264 and MPEG4 decoding modes.
        /// </summary>
        const int videoDecodingMode = 3;

        #region private members

        /// <summary>
        /// Scheme prefix shared by both preview addresses.
        /// </summary>
        private string protocol = @"axrtsphttp://";
        /// <summary>
        /// Both addresses stay empty until TemplateUri is set. While they are empty, the Protocol
        /// setter finds no scheme to replace and leaves them as they are.
        /// </summary>
        private string videoOnlyUri = "";
        private string videoMetaUri = "";

        /// <summary>
        /// Chooses which of the two addresses UpdateMediaUrl loads; true selects videoMetaUri.
        /// </summary>
        private bool enableMetaData = true;
        /// <summary>
        /// TemplateUri reads this before appending videoStreamProperties, so once OnError clears
        /// it, later templates are built without the suffix.
        /// </summary>
        private bool useVideoStreamProperties = true;

        #endregion

        private System.ComponentModel.IContainer components;
        private PictureBox loaderPictureBox;
        private Panel panel;
        private AxLansaLio.AxRenvoLix renvoLix;
        private Button restartButton;
        private TextBox errorTextBox;

        public VideoWindow()
        {
            this.InitializeComponent();

            this.renvoLix.BackgroundColor = 0x00000000;
            this.renvoLix.ToolbarConfiguration = "+fullscreen";
            this.renvoLix.Popups = 1;
            this.renvoLix.AutoStart = true;
            this.renvoLix.StretchToFit = true;
            this.renvoLix.EnableContextMenu = false;
            this.renvoLix.MaintainAspectRatio = true;
            this.renvoLix.EnableReconnect = false;
            this.renvoLix.VideoRenderer = VideoWindow.videoRenderer;
            this.renvoLix.H264VideoDecodingMode = VideoWindow.videoDecodingMode;
            this.renvoLix.MPEG4VideoDecodingMode = VideoWindow.videoDecodingMode;
            this.renvoLix.SynchronizeUsingRTCP = true;
            this.renvoLix.H264RTPDelay = 500;
            this.renvoLix.H265RTPDelay = 500;
        }

        /// <summary>
        /// The setter rewrites the stored addresses but does not set MediaURL again, so the new
        /// scheme takes effect on the next UpdateMediaUrl call.
        /// </summary>
        public string Protocol
        {
            set
            {
                this.protocol = value;

                Regex regex = new Regex(@"^([a-zA-Z]+://)");

                this.videoOnlyUri = regex.Replace(this.videoOnlyUri, this.protocol);
                this.videoMetaUri = regex.Replace(this.videoMetaUri, this.protocol);
            }
        }

        /// <summary>
        /// Builds a video-only address plus the template's own query with video switched on. For
        /// example, "?video=0&amp;audio=0&amp;event=on" becomes
        /// "?video=1&amp;audio=0&amp;event=on&amp;resolution=640x360&amp;fps=0".
        /// </summary>
        public Uri TemplateUri
        {
            set
            {
                // Uri.Query is either empty or starts with '?', which the branch below relies on
                // when it picks a separator.
                string query = value.Query;

                if (query.Contains("video="))
                {
                    // Only the literal "video=0" is switched on; any other video value is left as
                    // it is.
                    query = query.Replace("video=0", "video=1");
                }
                else
                {
                    // An empty query becomes "?video=1", and "?audio=0" becomes
                    // "?audio=0&video=1".
                    query += (query.Length > 0 ? "&" : "?") + "video=1";
                }

                // A resolution already present in the template wins over the defaults. The suffix
                // starts with '&', which is safe here because the query now holds at least a video
                // parameter.
                if (this.useVideoStreamProperties && !query.Contains("resolution="))
                {
                    query += VideoWindow.videoStreamProperties;
                }

                // The video-only address ignores the template query and explicitly asks for no
                // metadata.
                this.videoOnlyUri = this.protocol + value.Host + value.AbsolutePath + "?video=1&audio=0&metadata=0" + (this.useVideoStreamProperties ? VideoWindow.videoStreamProperties : string.Empty);
                // Only Host and AbsolutePath are taken from the template, so a port such as ":554"
                // in the template is not carried into either address.
                this.videoMetaUri = this.protocol + value.Host + value.AbsolutePath + query;

                // When hidden, VisibleChanged loads the address later instead.
                if (this.Visible)
                {
                    this.UpdateMediaUrl();
                }
            }
        }

        /// <summary>
        /// Assigning MediaURL hands the chosen address to the control. Callers invoke this only
        /// while the window is visible.
        /// </summary>
        private void UpdateMediaUrl()
        {
            if (this.enableMetaData)
            {
                this.renvoLix.MediaURL = this.videoMetaUri;
            }
            else
            {
                this.renvoLix.MediaURL = this.videoOnlyUri;
            }
        }

        #region Event Handlers

        private void renvoLix_OnError(object sender, AxLansaLio._IRenvoLixEvents_OnErrorEvent e)
        {
            if (this.Visible)
            {
                // A "400" is taken as the camera rejecting the resolution and fps parameters, so
                // they are removed once and the stream is retried. Any other error, or a later
                // 400, is shown in the banner.
                if (e.theErrorInfo.Contains("400") && this.useVideoStreamProperties)
                {
                    this.useVideoStreamProperties = false;

                    // Removes the exact suffix text. An address that never had the suffix appended
                    // is left unchanged.
                    this.videoOnlyUri = this.videoOnlyUri.Replace(VideoWindow.videoStreamProperties, string.Empty);
                    this.videoMetaUri = this.videoMetaUri.Replace(VideoWindow.videoStreamProperties, string.Empty);

                    // Reloads the address so the stream is retried without the suffix.
                    this.UpdateMediaUrl();
                }
                else
                {
                    // The banner stays up until a Playing status arrives or the window is hidden.
                    this.errorTextBox.Text = e.theErrorInfo;
                    this.errorTextBox.Visible = true;
                }
            }
        }

        private void renvoLix_OnStatusChange(object sender, AxLansaLio._IRenvoLixEvents_OnStatusChangeEvent e)
        {
            // Status is a bit mask. Opening is tested before Playing, so a status with both bits
            // set shows the loader. Any other status offers the restart button.
            if ((e.theNewStatus & (int)AMCStatus.Opening) > 0)
            {
                // The video stays hidden while opening, so the loader image shows in its place.
                this.renvoLix.Visible = false;

                this.loaderPictureBox.Visible = true;
                this.restartButton.Visible = false;
            }
            else if ((e.theNewStatus & (int)AMCStatus.Playing) > 0)
            {
                this.renvoLix.Visible = true;

                this.loaderPictureBox.Visible = false;
                this.restartButton.Visible = false;

                // A successful start clears any earlier error banner.
                this.errorTextBox.Visible = false;
            }
            else
            {
                // The video's own visibility is left as it was, so a stopped stream can keep its
                // last frame visible beside the restart button.
                this.loaderPictureBox.Visible = false;
                this.restartButton.Visible = true;
            }
        }

        /// <summary>
        /// The stream runs only while the window is visible, and showing it reloads the current
        /// address before playing.
        /// </summary>
        private void VideoWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.UpdateMediaUrl();

                // Play is called after MediaURL is set, so playback uses the current address.
                this.renvoLix.Play();
            }
            else
            {
                // Stopping and hiding the video means the next show starts again from the loader
                // state.
                this.renvoLix.Stop();

                this.errorTextBox.Visible = false;
                this.renvoLix.Visible = false;
            }
        }

        /// <summary>
        /// When the user closes the window it is only hidden, so it can be shown again. Other close
        /// reasons proceed normally.
        /// </summary>
        private void VideoWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The Visible check lets a user close request on an already hidden window go ahead.
            if (e.CloseReason == CloseReason.UserClosing && this.Visible)
            {
                this.Hide();

                e.Cancel = true;
            }
        }

        private void VideoWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Hiding raises VisibleChanged, which also stops the stream.
            if (e.KeyCode == Keys.F12)
            {
                this.Hide();
            }
        }

        private void restartButton_Click(object sender, EventArgs e)
        {
            // Restarts with the MediaURL the control already holds. Nothing is rebuilt.
            this.renvoLix.Play();
        }

        /// <summary>
        /// Sizes the window to the video's size plus the current frame, or to half the screen if
        /// that would not fit. With a 16x39 frame on a 1920x1080 screen, 1280x720 video gives
        /// 1296x759, while 1920x1080 video gives 960x540.
        /// </summary>
        private void renvoLix_OnNewVideoSize(object sender, AxLansaLio._IRenvoLixEvents_OnNewVideoSizeEvent e)
        {
            if (e.theWidth > 0 && e.theHeight > 0)
            {
                // The frame is whatever the form adds around the control at this moment, so the
                // sum reproduces the same margins at the new video size.
                int borderWidth = this.Width - this.renvoLix.Width;
                int borderHeight = this.Height - this.renvoLix.Height;

                Rectangle bounds = Screen.FromControl(this).Bounds;

                if (e.theWidth + borderWidth <= bounds.Width && e.theHeight + borderHeight <= bounds.Height)
                {
                    this.Width = e.theWidth + borderWidth;
                    this.Height = e.theHeight + borderHeight;
                }
                else
                {
                    // The fallback uses half of each screen dimension without regard to the
                    // video's own proportions.
                    this.Width = bounds.Width / 2;
                    this.Height = bounds.Height / 2;
                }
            }
        }

        private void renvoLix_OnDoubleClick(object sender, AxLansaLio._IRenvoLixEvents_OnDoubleClickEvent e)
        {
            // Each double-click flips between full screen and windowed.
            this.renvoLix.FullScreen = !this.renvoLix.FullScreen;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoWindow));
            this.loaderPictureBox = new System.Windows.Forms.PictureBox();
            this.panel = new System.Windows.Forms.Panel();
            this.errorTextBox = new System.Windows.Forms.TextBox();
            this.restartButton = new System.Windows.Forms.Button();
            this.renvoLix = new AxLansaLio.AxRenvoLix();
            ((System.ComponentModel.ISupportInitialize)(this.loaderPictureBox)).BeginInit();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.renvoLix)).BeginInit();
            this.SuspendLayout();
            // 
            // loaderPictureBox
            // 
            this.loaderPictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.loaderPictureBox.BackColor = System.Drawing.SystemColors.Window;
            this.loaderPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.loaderPictureBox.Image = global::AxisMetadataMonitor.Properties.Resources.Loader;
            this.loaderPictureBox.Location = new System.Drawing.Point(304, 164);
            this.loaderPictureBox.Name = "loaderPictureBox";
            this.loaderPictureBox.Size = new System.Drawing.Size(32, 32);
            this.loaderPictureBox.TabIndex = 2;
            this.loaderPictureBox.TabStop = false;
            this.loaderPictureBox.UseWaitCursor = true;
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.BackColor = System.Drawing.SystemColors.Window;
            this.panel.Controls.Add(this.errorTextBox);
            this.panel.Controls.Add(this.restartButton);
            this.panel.Controls.Add(this.loaderPictureBox);
            this.panel.Controls.Add(this.renvoLix);
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(640, 360);
            this.panel.TabIndex = 3;
            // 
            // errorTextBox
            // 
            this.errorTextBox.BackColor = System.Drawing.SystemColors.Info;
            this.errorTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.errorTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.errorTextBox.Enabled = false;
            this.errorTextBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errorTextBox.Location = new System.Drawing.Point(0, 0);
            this.errorTextBox.Multiline = true;
            this.errorTextBox.Name = "errorTextBox";
            this.errorTextBox.ReadOnly = true;
            this.errorTextBox.Size = new System.Drawing.Size(640, 32);
            this.errorTextBox.TabIndex = 5;
            this.errorTextBox.Visible = false;
            // 
            // restartButton
            // 
            this.restartButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.restartButton.BackColor = System.Drawing.SystemColors.Window;
            this.restartButton.BackgroundImage = global::AxisMetadataMonitor.Properties.Resources.Refresh;
            this.restartButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.restartButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.restartButton.Location = new System.Drawing.Point(301, 164);
            this.restartButton.Name = "restartButton";
            this.restartButton.Size = new System.Drawing.Size(38, 38);
            this.restartButton.TabIndex = 4;
            this.restartButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.restartButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.restartButton.UseVisualStyleBackColor = false;
            this.restartButton.Click += new System.EventHandler(this.restartButton_Click);
            // 
            // renvoLix
            // 
            this.renvoLix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.renvoLix.Enabled = true;
            this.renvoLix.Location = new System.Drawing.Point(0, 0);
            this.renvoLix.Name = "renvoLix";
            this.renvoLix.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("renvoLix.OcxState")));
            this.renvoLix.Size = new System.Drawing.Size(640, 360);
            this.renvoLix.TabIndex = 3;
            this.renvoLix.TabStop = false;
            this.renvoLix.Visible = false;
            this.renvoLix.OnError += new AxLansaLio._IRenvoLixEvents_OnErrorEventHandler(this.renvoLix_OnError);
            this.renvoLix.OnDoubleClick += new AxLansaLio._IRenvoLixEvents_OnDoubleClickEventHandler(this.renvoLix_OnDoubleClick);
            this.renvoLix.OnStatusChange += new AxLansaLio._IRenvoLixEvents_OnStatusChangeEventHandler(this.renvoLix_OnStatusChange);
            this.renvoLix.OnNewVideoSize += new AxLansaLio._IRenvoLixEvents_OnNewVideoSizeEventHandler(this.renvoLix_OnNewVideoSize);
            // 
            // VideoWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 360);
            this.Controls.Add(this.panel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "VideoWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Video Preview";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VideoWindow_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.VideoWindow_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VideoWindow_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.loaderPictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.renvoLix)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Flag values in the control's status bit mask, as tested with '&amp;' in OnStatusChange.
        /// </summary>
        private enum AMCStatus : int
        {
            /// <summary>
            /// Each value other than None is a single bit, so several states can be combined in one
            /// status value.
            /// </summary>
            None = 0,
            Initialized = 1,
            Playing = 2,
            Paused = 4,
            Recording = 8,
            Opening = 16,
            Reconecting = 32,
            IssuingPTZCommand = 512,
            ExtendedText = 1024,
            PTZUIModeAbs = 2048,
            PTZUIModeRel = 4096,
            OpeningReceiveAudio = 65536,
            OpeningTransmittAudio = 131072,
            ReceiveAudio = 262144,
            TransmitAudio = 524288,
            TransmitAudioFile = 1048576,
            RecordingAudio = 2097152,
        }
    }
}
