/*
 * Runs the monitor's main form. It joins a MediaParser and a CaptureUriHelper to the address box,
 * the Start, Stop and Video buttons, the element list and the status line. Start hands the typed
 * address to the helper, clears the list and calls BeginConnection. The parser's state and sample
 * callbacks are queued onto the window's thread, where ShowState rewrites the status line and
 * AddSample turns each sample into list entries. Choosing an entry shows it in the property grid,
 * and closing the form disposes the parser.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using AxisMetadataMonitor.Metadata;

namespace AxisMetadataMonitor.UI
{
    /// <summary>
    /// Main window: the capture address with its helper, Start and Stop, the connection's state,
    /// the metadata elements in arrival order with the selected one in a property grid, and the
    /// video preview.
    /// </summary>
    public class MainWindow : Form
    {
        /// <summary>
        /// AddSample looks for Message and UtcTime in the first namespace and for Topic in the
        /// second; an element with that local name in any other namespace is not matched.
        /// </summary>
        static readonly XNamespace schemaNamespace = "http://www.onvif.org/ver10/schema";
        static readonly XNamespace notificationNamespace = "http://docs.oasis-open.org/wsn/b-2";

        #region Members

        MediaParser mediaParser = new MediaParser();
        CaptureUriHelper captureUriHelper = new CaptureUriHelper();
        VideoWindow videoWindow = null;

        #endregion

        private Panel addressPanel;
        private ComboBox uriComboBox;
        private Button helperButton;
        private Button startButton;
        private Button stopButton;
        private Button videoButton;
        private ListBox elementsListBox;
        private PropertyGrid propertyGrid;
        private Label statusLabel;

        public MainWindow()
        {
            this.InitializeComponent();

            this.uriComboBox.Items.AddRange(this.captureUriHelper.History);
            this.AddOwnedForm(this.captureUriHelper);
            // With a Manual start position the helper opens where helperButton_Click places it,
            // just below the address box.
            this.captureUriHelper.StartPosition = FormStartPosition.Manual;
            // OnUriChanged copies the helper's address into the box, and OnApply runs Start, so
            // applying in the helper connects at once.
            this.captureUriHelper.OnUriChanged += (sender, e) => this.uriComboBox.Text = this.captureUriHelper.CurrentUri;
            this.captureUriHelper.OnApply += (sender, e) => this.Start();

            // Both come from worker and parser threads, so they are handed to this window's thread.
            this.mediaParser.OnStateChanged += () => this.BeginInvoke(new Action(this.ShowState));
            this.mediaParser.OnMetaSample += (startTime, metaData) => this.BeginInvoke(new Action(() => this.AddSample(startTime, metaData)));

            this.ShowState();
        }

        #region Private

        void Start()
        {
            string address = this.uriComboBox.Text;

            this.captureUriHelper.CurrentUri = address;
            // Only an address the helper accepts is saved and the history reloaded;
            // BeginConnection below runs either way.
            if (this.captureUriHelper.IsUriValid)
            {
                this.captureUriHelper.Save();

                this.uriComboBox.Items.Clear();
                this.uriComboBox.Items.AddRange(this.captureUriHelper.History);
                // Replacing the items can reset the selection and the text with it, so the address
                // is written back.
                this.uriComboBox.Text = address;
            }

            // With the list empty, the next element gets sequence number 0 and becomes the new
            // reference.
            this.elementsListBox.Items.Clear();
            this.propertyGrid.SelectedObject = null;
            this.mediaParser.BeginConnection(address);
        }

        void ShowState()
        {
            this.statusLabel.Text = (this.mediaParser.State == ParserState.Error) ? "Error: " + this.mediaParser.LastError : this.mediaParser.State.ToString();
        }

        /// <summary>
        /// Each child of the sample's MetadataStream root becomes one element; the connection's first
        /// element gives the reference timestamp of all.
        /// </summary>
        void AddSample(ulong startTime, string metaData)
        {
            // Each direct child of the root is one element. A child whose local name is not a
            // MetadataStreamCategory name, matched case-sensitively, is skipped. Text that is not
            // well-formed XML throws.
            foreach (XElement child in XElement.Parse(metaData).Elements())
            {
                MetadataStreamCategory category;
                if (!Enum.TryParse(child.Name.LocalName, out category))
                {
                    continue;
                }

                XElement message = child.Descendants(schemaNamespace + "Message").FirstOrDefault();
                XAttribute operation = (message != null) ? message.Attribute("PropertyOperation") : null;
                XElement topic = child.Descendants(notificationNamespace + "Topic").FirstOrDefault();
                // The time comes from the first descendant in document order that is either a
                // tt:UtcTime element, giving its text, or carries an unqualified UtcTime
                // attribute, giving that attribute; a tt:Message with UtcTime yields the
                // attribute.
                string utcTime = child.Descendants().Select(d => (d.Name == schemaNamespace + "UtcTime") ? d.Value : (string)d.Attribute("UtcTime")).FirstOrDefault(t => t != null);

                MetadataStreamElement element = new MetadataStreamElement();
                element.Category = category;
                // startTime counts 100-ns ticks since 1601 UTC; a value above long.MaxValue turns
                // negative under the cast, and FromFileTimeUtc then throws.
                element.CaptureTime = DateTime.FromFileTimeUtc((long)startTime);
                // A child without the attribute counts as Changed. A value that is not an exact
                // PropertyOperation name makes Enum.Parse throw, and the sample's remaining
                // children are not added.
                element.PropertyOperation = (operation != null) ? (PropertyOperation)Enum.Parse(typeof(PropertyOperation), operation.Value) : PropertyOperation.Changed;
                element.Topic = (topic != null) ? topic.Value.Trim() : "";
                element.BodyData = child.ToString();
                // Items grow inside the loop, so two children of one sample, added to a list of
                // five, get 5 and 6.
                element.SequenceNumber = this.elementsListBox.Items.Count;

                if (utcTime != null)
                {
                    element.Timestamp = XmlConvert.ToDateTime(utcTime, XmlDateTimeSerializationMode.Utc);
                }

                // The reference is always item 0's Timestamp, or this element's own when the list
                // is empty. For example, elements at 10:00:00.000 and later at 10:00:02.500 both
                // get 10:00:00.000.
                element.SetReferenceTimestamp((this.elementsListBox.Items.Count > 0) ? ((MetadataStreamElement)this.elementsListBox.Items[0]).Timestamp : element.Timestamp);

                this.elementsListBox.Items.Add(element);
            }
        }

        #endregion
        #region Event Handlers

        private void helperButton_Click(object sender, EventArgs e)
        {
            this.captureUriHelper.CurrentUri = this.uriComboBox.Text;
            this.captureUriHelper.Location = this.uriComboBox.PointToScreen(new System.Drawing.Point(0, this.uriComboBox.Height));
            this.captureUriHelper.Show();
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            this.Start();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // Stop only asks the parser to abort; the status line follows through OnStateChanged.
            this.mediaParser.AbortConnection();
        }

        private void videoButton_Click(object sender, EventArgs e)
        {
            Uri templateUri;
            // Only an absolute address is accepted; otherwise the status line shows the error and
            // no window opens.
            if (!Uri.TryCreate(this.uriComboBox.Text, UriKind.Absolute, out templateUri))
            {
                this.statusLabel.Text = "Error: Invalid Capture URI";
                return;
            }

            if (this.videoWindow == null)
            {
                this.videoWindow = new VideoWindow();
            }

            this.videoWindow.TemplateUri = templateUri;
            this.videoWindow.Show(this);
        }

        private void elementsListBox_Format(object sender, ListControlConvertEventArgs e)
        {
            MetadataStreamElement element = (MetadataStreamElement)e.ListItem;

            // Element 3, an Event at 10:00:02.500, reads "3  10:00:02.500  Event  " followed by
            // its topic.
            e.Value = string.Format("{0}  {1:HH:mm:ss.fff}  {2}  {3}", element.SequenceNumber, element.Timestamp, element.Category, element.Topic);
        }

        private void elementsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.propertyGrid.SelectedObject = this.elementsListBox.SelectedItem;
        }

        private void MainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.mediaParser.Dispose();
        }

        #endregion

        /// <summary>
        /// Docking runs from the last added control back. So addressPanel takes the top,
        /// statusLabel the bottom and the list the left, and the grid, added first, fills what
        /// remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.addressPanel = new System.Windows.Forms.Panel();
            this.uriComboBox = new System.Windows.Forms.ComboBox();
            this.helperButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.videoButton = new System.Windows.Forms.Button();
            this.elementsListBox = new System.Windows.Forms.ListBox();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.statusLabel = new System.Windows.Forms.Label();
            this.addressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // addressPanel
            // 
            this.addressPanel.Controls.Add(this.uriComboBox);
            this.addressPanel.Controls.Add(this.helperButton);
            this.addressPanel.Controls.Add(this.startButton);
            this.addressPanel.Controls.Add(this.stopButton);
            this.addressPanel.Controls.Add(this.videoButton);
            this.addressPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.addressPanel.Name = "addressPanel";
            this.addressPanel.Size = new System.Drawing.Size(760, 36);
            this.addressPanel.TabIndex = 0;
            // 
            // uriComboBox
            // 
            this.uriComboBox.Location = new System.Drawing.Point(12, 8);
            this.uriComboBox.Name = "uriComboBox";
            this.uriComboBox.Size = new System.Drawing.Size(450, 21);
            this.uriComboBox.TabIndex = 0;
            // 
            // helperButton
            // 
            this.helperButton.Location = new System.Drawing.Point(468, 7);
            this.helperButton.Name = "helperButton";
            this.helperButton.Size = new System.Drawing.Size(30, 23);
            this.helperButton.TabIndex = 1;
            this.helperButton.Text = "...";
            this.helperButton.Click += new System.EventHandler(this.helperButton_Click);
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(504, 7);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 2;
            this.startButton.Text = "Start";
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Location = new System.Drawing.Point(585, 7);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 3;
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // videoButton
            // 
            this.videoButton.Location = new System.Drawing.Point(666, 7);
            this.videoButton.Name = "videoButton";
            this.videoButton.Size = new System.Drawing.Size(75, 23);
            this.videoButton.TabIndex = 4;
            this.videoButton.Text = "Video";
            this.videoButton.Click += new System.EventHandler(this.videoButton_Click);
            // 
            // elementsListBox
            // 
            this.elementsListBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.elementsListBox.FormattingEnabled = true;
            this.elementsListBox.Name = "elementsListBox";
            this.elementsListBox.Size = new System.Drawing.Size(400, 390);
            this.elementsListBox.TabIndex = 1;
            this.elementsListBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.elementsListBox_Format);
            this.elementsListBox.SelectedIndexChanged += new System.EventHandler(this.elementsListBox_SelectedIndexChanged);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.TabIndex = 2;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(760, 34);
            this.statusLabel.TabIndex = 3;
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 460);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.elementsListBox);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.addressPanel);
            this.Name = "MainWindow";
            this.Text = "Metadata Monitor";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainWindow_FormClosed);
            this.addressPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
