/*
 * A small tool window that lets the user compose an RTSP capture address from a host name and
 * three data-kind checkboxes, and keeps a saved history of addresses. Setting CurrentUri parses a
 * string into uriBuilder and pushes its host and query flags into the controls, while isParsing
 * mutes the control handlers. Edits to the host box or checkboxes go the other way, rewriting
 * uriBuilder's host or query and raising OnUriChanged. Return raises OnApply, and Save records the
 * current address at the head of the persisted history.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace AxisMetadataMonitor.UI
{
    public class CaptureUriHelper : Form
    {
        /// <summary>
        /// Cap on saved history entries; Save trims the list back to this after inserting.
        /// </summary>
        const int uriHistoryLength = 10;
        /// <summary>
        /// Placeholder host that ParseUri swaps for templateIpAddress, so a template address still
        /// parses and passes the IPv4 check.
        /// </summary>
        const string templateHostName = "<server-name>";
        const string templateIpAddress = "0.0.0.0";

        Regex validRtspUrlRegExp = new Regex(@"^(rtsp://)([0-9a-zA-Z;/?:@&=+$\.\-_!~*'()%]+)?(#[0-9a-zA-Z;/?:@&=+$\.\-_!~*'()%]+)?", RegexOptions.IgnoreCase);
        /// <summary>
        /// Unanchored: a parameter passes if it holds some non-'=' text, then '=', then more
        /// non-'=' text, so "a=b" passes while "a", "=b" and "a=" fail and are dropped when the
        /// query is rebuilt.
        /// </summary>
        Regex validParamValueString = new Regex(@"[^=]+=[^=]+");
        Regex validHostnameRegex = new Regex(@"^(([a-zA-Z]|[a-zA-Z][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z]|[A-Za-z][A-Za-z0-9\-]*[A-Za-z0-9])$");
        Regex validIpAddressRegex = new Regex(@"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");

        /// <summary>
        /// These find a parameter by name anywhere in the text with an optional leading '&amp;', so
        /// they work both on a whole query in ParseUri and on single split parameters in
        /// someCheckBox_CheckedChanged.
        /// </summary>
        Regex eventParamRegExp = new Regex(@"(&?event=[^&]+)", RegexOptions.IgnoreCase);
        Regex ptzParamRegExp = new Regex(@"(&?ptz=[^&]+)", RegexOptions.IgnoreCase);
        Regex analyticsParamRegExp = new Regex(@"(&?analytics=[^&]+)", RegexOptions.IgnoreCase);
        Regex eventTopicRegExp = new Regex(@"(&?eventtopic=[^&]+)", RegexOptions.IgnoreCase);

        #region Members

        /// <summary>
        /// Holds the address being edited; null until ParseUri succeeds or CreateNewUri runs, and
        /// CurrentUri, CurrentHost and Save all read it.
        /// </summary>
        UriBuilder uriBuilder = null;

        /// <summary>
        /// True after a successful parse or a fresh default address; while false, the next control
        /// edit starts over through CreateNewUri.
        /// </summary>
        bool isUriValid = false;
        /// <summary>
        /// Set while ParseUri writes to the controls, so their change handlers return early instead
        /// of rewriting uriBuilder.
        /// </summary>
        bool isParsing = false;

        #endregion
        #region Events

        public event EventHandler OnUriChanged;
        public event EventHandler OnApply;

        #endregion

        private System.ComponentModel.IContainer components;
        private TextBox hostTextBox;
        private CheckBox eventsCheckBox;
        private CheckBox ptzCheckBox;
        private CheckBox analyticsCheckBox;
        private Label label1;
        private ToolTip eventsToolTip;
        private ToolTip ptzToolTip;
        private ToolTip analyticsToolTip;
        private Button collapseButton;

        /// <summary>
        /// The tooltip texts are assigned after InitializeComponent because that is where the
        /// tooltip objects are created.
        /// </summary>
        public CaptureUriHelper()
        {
            this.InitializeComponent();

            this.eventsToolTip.SetToolTip(this.eventsCheckBox, "Capture event data");
            this.ptzToolTip.SetToolTip(this.ptzCheckBox, "Capture PTZ position and movement information");
            this.analyticsToolTip.SetToolTip(this.analyticsCheckBox, "Capture video content description");
        }

        #region Public interface

        /// <summary>
        /// A value that fails to parse leaves the previous uriBuilder in place, so the getter keeps
        /// returning the last good address.
        /// </summary>
        public string CurrentUri
        {
            set { this.ParseUri(value); }
            get { return this.uriBuilder.Uri.ToString(); }
        }

        /// <summary>
        /// Returns a copy of the persisted list, newest first as Save orders it, so callers can't
        /// change the settings through the array.
        /// </summary>
        public string[] History
        {
            get
            {
                string[] history = new string[Properties.Settings.Default.CaptureUriHistory.Count];
                Properties.Settings.Default.CaptureUriHistory.CopyTo(history, 0);
                return history;
            }
        }

        /// <summary>
        /// Compares by AbsoluteUri. An address already stored is moved to index 0 and false is
        /// returned; a new one is inserted at index 0 and true is returned. With 10 entries stored,
        /// a new address makes 11, and the entry at index 10, the oldest, is removed. Both paths
        /// persist the settings.
        /// </summary>
        public bool Save()
        {
            for (int i = 0; i < Properties.Settings.Default.CaptureUriHistory.Count; i++)
            {
                if (this.uriBuilder.Uri.AbsoluteUri == Properties.Settings.Default.CaptureUriHistory[i])
                {
                    string uri = Properties.Settings.Default.CaptureUriHistory[i];
                    Properties.Settings.Default.CaptureUriHistory.RemoveAt(i);
                    Properties.Settings.Default.CaptureUriHistory.Insert(0, uri);
                    Properties.Settings.Default.Save();
                    return false;
                }
            }

            Properties.Settings.Default.CaptureUriHistory.Insert(0, this.uriBuilder.Uri.AbsoluteUri);

            if (Properties.Settings.Default.CaptureUriHistory.Count > uriHistoryLength)
            {
                Properties.Settings.Default.CaptureUriHistory.RemoveAt(uriHistoryLength);
            }

            Properties.Settings.Default.Save();

            return true;
        }

        public string CurrentHost
        {
            get { return this.uriBuilder.Host; }
        }

        public bool IsUriValid
        {
            get { return this.isUriValid; }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Lets the window appear without taking focus from the window that is active.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        #endregion

        #region Private

        /// <summary>
        /// The template host is replaced first and OnUriChanged is raised right away, before
        /// uriBuilder holds the new address. On any exception, such as one from the Uri
        /// constructor, the catch leaves isUriValid false and uriBuilder unchanged; isParsing is
        /// cleared either way.
        /// </summary>
        void ParseUri(string uriString)
        {
            this.isParsing = true;
            this.isUriValid = false;

            try
            {
                if (uriString.Contains(templateHostName))
                {
                    uriString = uriString.Replace(templateHostName, templateIpAddress);

                    if (this.OnUriChanged != null)
                    {
                        this.OnUriChanged(this, new EventArgs());
                    }
                }

                if (this.validRtspUrlRegExp.IsMatch(uriString))
                {
                    Uri uri = new Uri(uriString);

                    // The result is not used here; the call only tints the host box to show
                    // whether the parsed host is acceptable.
                    this.ValidateHostname(uri.Host);

                    this.hostTextBox.Text = uri.Host;
                    // The events box is ticked if the query holds either an event or an eventtopic
                    // parameter.
                    this.eventsCheckBox.Checked = this.eventParamRegExp.IsMatch(uri.Query) || this.eventTopicRegExp.IsMatch(uri.Query);
                    this.ptzCheckBox.Checked = this.ptzParamRegExp.IsMatch(uri.Query);
                    this.analyticsCheckBox.Checked = this.analyticsParamRegExp.IsMatch(uri.Query);

                    this.uriBuilder = new UriBuilder(uri);

                    this.isUriValid = true;
                }
            }
            catch { }

            this.isParsing = false;
        }

        void CreateNewUri()
        {
            this.uriBuilder = new UriBuilder();
            this.uriBuilder.Scheme = "rtsp";
            
            this.uriBuilder.Host = (this.hostTextBox.Text.Length > 0 && this.ValidateHostname(this.hostTextBox.Text)) ? this.hostTextBox.Text : templateIpAddress;
            this.uriBuilder.Path = "axis-media/media.amp";

            this.uriBuilder.Query = "video=0&audio=0";

            this.isUriValid = true;
        }

        /// <summary>
        /// Besides testing the name, sets the host box background: window colour when it matches
        /// the hostname or IPv4 pattern, MistyRose when it matches neither.
        /// </summary>
        bool ValidateHostname(string hostName)
        {
            if (this.validHostnameRegex.IsMatch(hostName) || this.validIpAddressRegex.IsMatch(hostName))
            {
                this.hostTextBox.BackColor = SystemColors.Window;

                return true;
            }
            else
            {
                this.hostTextBox.BackColor = Color.MistyRose;

                return false;
            }
        }

        #endregion
        #region Event Handlers

        private void hostTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.isParsing)
            {
                return;
            }

            // With no valid address, the checkbox handler builds the default one with the kinds
            // that are ticked, so a rebuild drops none of them.
            if (!this.isUriValid)
            {
                this.someCheckBox_CheckedChanged(sender, e);
            }

            // An invalid name leaves uriBuilder's host as it was and raises no event; only the
            // tint changes.
            if (this.ValidateHostname(this.hostTextBox.Text))
            {
                this.uriBuilder.Host = this.hostTextBox.Text;

                if (this.OnUriChanged != null)
                {
                    this.OnUriChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Rebuilds the query from the checkbox states. Each well-formed parameter is kept unless
        /// it belongs to an unticked kind, then a default parameter is appended for each ticked
        /// kind not already present. Example: with only Events ticked on the default address,
        /// "video=0&amp;audio=0" becomes "video=0&amp;audio=0&amp;event=on"; unticking Events again
        /// drops "event=on".
        /// </summary>
        private void someCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.isParsing)
            {
                return;
            }

            // Start from the beginning if URI is not valid

            if (!this.isUriValid)
            {
                this.CreateNewUri();
            }

            // An address with any other path is replaced by the default, which discards its path
            // and query.
            if (this.uriBuilder.Path != "/axis-media/media.amp")
            {
                this.CreateNewUri();
            }

            var uriParams = new List<string>();

            bool eventParamFound = false;
            bool ptzParamFound = false;
            bool analyticsParamFound = false;

            if (this.uriBuilder.Query.Length > 0)
            {
                // Substring(1) drops the leading '?' that UriBuilder.Query returns.
                foreach (string param in this.uriBuilder.Query.Substring(1).Split('&'))
                {
                    if (this.validParamValueString.IsMatch(param))
                    {
                        // The event test comes before the eventtopic test. Either one marks events
                        // as found, so a kept eventtopic parameter stops "event=on" from being
                        // added.
                        if (this.eventParamRegExp.IsMatch(param))
                        {
                            if (this.eventsCheckBox.Checked)
                            {
                                eventParamFound = true;

                                uriParams.Add(param);
                            }
                        }
                        else if (this.eventTopicRegExp.IsMatch(param))
                        {
                            if (this.eventsCheckBox.Checked)
                            {
                                eventParamFound = true;

                                uriParams.Add(param);
                            }
                        }
                        else if (this.ptzParamRegExp.IsMatch(param))
                        {
                            if (this.ptzCheckBox.Checked)
                            {
                                ptzParamFound = true;

                                uriParams.Add(param);
                            }
                        }
                        else if (this.analyticsParamRegExp.IsMatch(param))
                        {
                            if (this.analyticsCheckBox.Checked)
                            {
                                analyticsParamFound = true;

                                uriParams.Add(param);
                            }
                        }
                        else
                        {
                            // Parameters of no known kind, such as video and audio, pass through
                            // unchanged.
                            uriParams.Add(param);
                        }
                    }
                }
            }

            if (this.eventsCheckBox.Checked && !eventParamFound)
            {
                uriParams.Add("event=on");
            }

            if (this.ptzCheckBox.Checked && !ptzParamFound)
            {
                uriParams.Add("ptz=all");
            }

            if (this.analyticsCheckBox.Checked && !analyticsParamFound)
            {
                uriParams.Add("analytics=polygon");
            }

            this.uriBuilder.Query = string.Join("&", uriParams.ToArray());

            if (this.OnUriChanged != null)
            {
                this.OnUriChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Shared by the host box and all three checkboxes. Return raises OnApply and Escape hides
        /// the window; SuppressKeyPress keeps the key from reaching the control as a key press.
        /// </summary>
        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:

                    if (this.OnApply != null)
                    {
                        this.OnApply(this, new EventArgs());
                    }

                    e.SuppressKeyPress = true;

                    break;

                case Keys.Escape:

                    this.Hide();

                    e.SuppressKeyPress = true;

                    break;
            }
        }

        /// <summary>
        /// Hides the window instead of closing it, so the form and its state can be shown again.
        /// </summary>
        private void collapseButton_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        #endregion

        /// <summary>
        /// Disposing the components container also frees the three tooltips created in it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the host box's TextChanged and each checkbox's CheckedChanged to the handlers
        /// above, and the KeyDown of those four controls to control_KeyDown. The form is a fixed
        /// tool window with no control box that stays out of the taskbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hostTextBox = new System.Windows.Forms.TextBox();
            this.eventsCheckBox = new System.Windows.Forms.CheckBox();
            this.ptzCheckBox = new System.Windows.Forms.CheckBox();
            this.analyticsCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.eventsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ptzToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.analyticsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.collapseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // hostTextBox
            // 
            this.hostTextBox.Location = new System.Drawing.Point(47, 13);
            this.hostTextBox.Name = "hostTextBox";
            this.hostTextBox.Size = new System.Drawing.Size(134, 20);
            this.hostTextBox.TabIndex = 0;
            this.hostTextBox.TextChanged += new System.EventHandler(this.hostTextBox_TextChanged);
            this.hostTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
            // 
            // eventsCheckBox
            // 
            this.eventsCheckBox.AutoSize = true;
            this.eventsCheckBox.Location = new System.Drawing.Point(12, 39);
            this.eventsCheckBox.Name = "eventsCheckBox";
            this.eventsCheckBox.Size = new System.Drawing.Size(78, 17);
            this.eventsCheckBox.TabIndex = 1;
            this.eventsCheckBox.Text = "Event data";
            this.eventsCheckBox.UseVisualStyleBackColor = true;
            this.eventsCheckBox.CheckedChanged += new System.EventHandler(this.someCheckBox_CheckedChanged);
            this.eventsCheckBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
            // 
            // ptzCheckBox
            // 
            this.ptzCheckBox.AutoSize = true;
            this.ptzCheckBox.Location = new System.Drawing.Point(12, 62);
            this.ptzCheckBox.Name = "ptzCheckBox";
            this.ptzCheckBox.Size = new System.Drawing.Size(71, 17);
            this.ptzCheckBox.TabIndex = 2;
            this.ptzCheckBox.Text = "PTZ data";
            this.ptzCheckBox.UseVisualStyleBackColor = true;
            this.ptzCheckBox.CheckedChanged += new System.EventHandler(this.someCheckBox_CheckedChanged);
            this.ptzCheckBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
            // 
            // analyticsCheckBox
            // 
            this.analyticsCheckBox.AutoSize = true;
            this.analyticsCheckBox.Location = new System.Drawing.Point(12, 85);
            this.analyticsCheckBox.Name = "analyticsCheckBox";
            this.analyticsCheckBox.Size = new System.Drawing.Size(92, 17);
            this.analyticsCheckBox.TabIndex = 3;
            this.analyticsCheckBox.Text = "Video content";
            this.analyticsCheckBox.UseVisualStyleBackColor = true;
            this.analyticsCheckBox.CheckedChanged += new System.EventHandler(this.someCheckBox_CheckedChanged);
            this.analyticsCheckBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Host:";
            // 
            // eventsToolTip
            // 
            this.eventsToolTip.AutoPopDelay = 5000;
            this.eventsToolTip.InitialDelay = 500;
            this.eventsToolTip.ReshowDelay = 100;
            // 
            // collapseButton
            // 
            this.collapseButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.collapseButton.FlatAppearance.BorderSize = 0;
            this.collapseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.collapseButton.Image = global::AxisMetadataMonitor.Properties.Resources.collapse;
            this.collapseButton.Location = new System.Drawing.Point(166, 86);
            this.collapseButton.Name = "collapseButton";
            this.collapseButton.Size = new System.Drawing.Size(15, 15);
            this.collapseButton.TabIndex = 6;
            this.collapseButton.TabStop = false;
            this.collapseButton.UseVisualStyleBackColor = true;
            this.collapseButton.Click += new System.EventHandler(this.collapseButton_Click);
            // 
            // CaptureUriHelper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(193, 111);
            this.ControlBox = false;
            this.Controls.Add(this.collapseButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.analyticsCheckBox);
            this.Controls.Add(this.ptzCheckBox);
            this.Controls.Add(this.eventsCheckBox);
            this.Controls.Add(this.hostTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CaptureUriHelper";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
