/*
 * Holds a Windows Forms licensing dialog and a multi-valued string holder used by other XdsObjects
 * types. The dialog fills in the machine ID when it loads. It sends the typed values to XdsLicense
 * for on-line or off-line activation and keeps any license returned in ActivatedLicense.
 * ShowActivation resizes the window to show or hide the activation area. XdsMultiString wraps a
 * list of strings, and its implicit conversions let a plain string, list or array be assigned
 * where an XdsMultiString is expected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    /// <summary>
    /// Dialog for Activating and re-Activating XdsObjects Licenses
    /// </summary>
    public class LicenseDialog : System.Windows.Forms.Form
    {
        public TabPage OnLine;
        public TabPage OffLine;
        public Label Description;
        public TabControl ActivationTabs;
        public TextBox CustomerInfo1;
        public TextBox CustomerInfo2;
        public Label CustomerInfo1Label;
        public Label CustomerInfo2Label;
        public TextBox MachineID;
        public Label MachineIDLabel;
        public TextBox LicenseToken;
        public Label LicenseTokenLabel;
        public Button ActivateOnLine;
        public Button ActivateOffLine;
        public Label OnLineDescription;
        public Label OffLineDescription;
        public Button Cancel;
        public Button LicenseInfoButton;
        public Button OK1;
        public TextBox AuthorisationString;
        public Label AuthorisationStringLabel;
        public PictureBox LogoPictureBox;

        private Container components;
        /// <summary>
        /// Set by either activation handler and left null when activation fails or throws, so code
        /// holding the dialog can read it after it closes.
        /// </summary>
        internal XdsLicense ActivatedLicense;

        /// <summary>
        /// Create Dialog
        /// </summary>
        public LicenseDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Standard Dispose Method
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Dialog Layout
        /// </summary>
        private void InitializeComponent()
        {
            this.Description = new System.Windows.Forms.Label();
            this.ActivationTabs = new System.Windows.Forms.TabControl();
            this.OnLine = new System.Windows.Forms.TabPage();
            this.AuthorisationString = new System.Windows.Forms.TextBox();
            this.AuthorisationStringLabel = new System.Windows.Forms.Label();
            this.OnLineDescription = new System.Windows.Forms.Label();
            this.ActivateOnLine = new System.Windows.Forms.Button();
            this.CustomerInfo2Label = new System.Windows.Forms.Label();
            this.CustomerInfo1 = new System.Windows.Forms.TextBox();
            this.CustomerInfo2 = new System.Windows.Forms.TextBox();
            this.CustomerInfo1Label = new System.Windows.Forms.Label();
            this.OffLine = new System.Windows.Forms.TabPage();
            this.ActivateOffLine = new System.Windows.Forms.Button();
            this.LicenseToken = new System.Windows.Forms.TextBox();
            this.MachineIDLabel = new System.Windows.Forms.Label();
            this.OffLineDescription = new System.Windows.Forms.Label();
            this.MachineID = new System.Windows.Forms.TextBox();
            this.LicenseTokenLabel = new System.Windows.Forms.Label();
            this.Cancel = new System.Windows.Forms.Button();
            this.LicenseInfoButton = new System.Windows.Forms.Button();
            this.OK1 = new System.Windows.Forms.Button();
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.ActivationTabs.SuspendLayout();
            this.OnLine.SuspendLayout();
            this.OffLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.LogoPictureBox).BeginInit();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif",
            9.75F, System.Drawing.FontStyle.Bold, 
            System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Description.Location = new System.Drawing.Point(12, 105);
            this.Description.Name = "Description";
            this.Description.Size = new System.Drawing.Size(499, 117);
            this.Description.TabIndex = 0;
            this.Description.Text =
            "The copy of XdsObjects on this machine needs to be activated.  This may be done on-line (if the machine has an Internet connection) or off-line u" +
            "sing http://activation.licensing.example";
            // 
            // ActivationTabs
            // 
            this.ActivationTabs.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.ActivationTabs.Controls.Add(this.OnLine);
            this.ActivationTabs.Controls.Add(this.OffLine);
            this.ActivationTabs.Location = new System.Drawing.Point(22, 272);
            this.ActivationTabs.Name = "ActivationTabs";
            this.ActivationTabs.SelectedIndex = 0;
            this.ActivationTabs.Size = new System.Drawing.Size(472, 192);
            this.ActivationTabs.TabIndex = 1;
            // 
            // OnLine
            // 
            this.OnLine.BackColor = System.Drawing.Color.White;
            this.OnLine.Controls.Add(this.AuthorisationString);
            this.OnLine.Controls.Add(this.AuthorisationStringLabel);
            this.OnLine.Controls.Add(this.OnLineDescription);
            this.OnLine.Controls.Add(this.ActivateOnLine);
            this.OnLine.Controls.Add(this.CustomerInfo2Label);
            this.OnLine.Controls.Add(this.CustomerInfo1);
            this.OnLine.Controls.Add(this.CustomerInfo2);
            this.OnLine.Controls.Add(this.CustomerInfo1Label);
            this.OnLine.Location = new System.Drawing.Point(4, 25);
            this.OnLine.Name = "OnLine";
            this.OnLine.Size = new System.Drawing.Size(464, 163);
            this.OnLine.TabIndex = 0;
            this.OnLine.Text = "On-Line Activation";
            // 
            // AuthorisationString
            // 
            this.AuthorisationString.Location = new System.Drawing.Point(153, 37);
            this.AuthorisationString.Name = "AuthorisationString";
            this.AuthorisationString.Size = new System.Drawing.Size(265, 20);
            this.AuthorisationString.TabIndex = 1;
            // 
            // AuthorisationStringLabel
            // 
            this.AuthorisationStringLabel.Location = new System.Drawing.Point(27, 37);
            this.AuthorisationStringLabel.Name = "AuthorisationStringLabel";
            this.AuthorisationStringLabel.Size = new System.Drawing.Size(120, 20);
            this.AuthorisationStringLabel.TabIndex = 9;
            this.AuthorisationStringLabel.Text = "Authorisation String";
            this.AuthorisationStringLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OnLineDescription
            // 
            this.OnLineDescription.Location = new System.Drawing.Point(8, 8);
            this.OnLineDescription.Name = "OnLineDescription";
            this.OnLineDescription.Size = new System.Drawing.Size(448, 29);
            this.OnLineDescription.TabIndex = 8;
            this.OnLineDescription.Text =
            "Please enter basic details of the user site, sufficient to identify the license into the boxes below, then press Activate " +
            "On-Line";
            // 
            // ActivateOnLine
            // 
            this.ActivateOnLine.Location = new System.Drawing.Point(160, 127);
            this.ActivateOnLine.Name = "ActivateOnLine";
            this.ActivateOnLine.Size = new System.Drawing.Size(128, 24);
            this.ActivateOnLine.TabIndex = 4;
            this.ActivateOnLine.Text = "Activate On-Line";
            this.ActivateOnLine.Click += new System.EventHandler(this.ActivateOnLine_Click);
            // 
            // CustomerInfo2Label
            // 
            this.CustomerInfo2Label.Location = new System.Drawing.Point(27, 95);
            this.CustomerInfo2Label.Name = "CustomerInfo2Label";
            this.CustomerInfo2Label.Size = new System.Drawing.Size(120, 16);
            this.CustomerInfo2Label.TabIndex = 6;
            this.CustomerInfo2Label.Text = "CustomerInfo2";
            this.CustomerInfo2Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CustomerInfo1
            // 
            this.CustomerInfo1.Location = new System.Drawing.Point(153, 66);
            this.CustomerInfo1.Name = "CustomerInfo1";
            this.CustomerInfo1.Size = new System.Drawing.Size(263, 20);
            this.CustomerInfo1.TabIndex = 2;
            // 
            // CustomerInfo2
            // 
            this.CustomerInfo2.Location = new System.Drawing.Point(153, 95);
            this.CustomerInfo2.Name = "CustomerInfo2";
            this.CustomerInfo2.Size = new System.Drawing.Size(263, 20);
            this.CustomerInfo2.TabIndex = 3;
            // 
            // CustomerInfo1Label
            // 
            this.CustomerInfo1Label.Location = new System.Drawing.Point(27, 66);
            this.CustomerInfo1Label.Name = "CustomerInfo1Label";
            this.CustomerInfo1Label.Size = new System.Drawing.Size(120, 20);
            this.CustomerInfo1Label.TabIndex = 5;
            this.CustomerInfo1Label.Text = "CustomerInfo1";
            this.CustomerInfo1Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OffLine
            // 
            this.OffLine.BackColor = System.Drawing.Color.White;
            this.OffLine.Controls.Add(this.ActivateOffLine);
            this.OffLine.Controls.Add(this.LicenseToken);
            this.OffLine.Controls.Add(this.MachineIDLabel);
            this.OffLine.Controls.Add(this.OffLineDescription);
            this.OffLine.Controls.Add(this.MachineID);
            this.OffLine.Controls.Add(this.LicenseTokenLabel);
            this.OffLine.Location = new System.Drawing.Point(4, 25);
            this.OffLine.Name = "OffLine";
            this.OffLine.Size = new System.Drawing.Size(464, 163);
            this.OffLine.TabIndex = 1;
            this.OffLine.Text = "Off-Line Activation";
            // 
            // ActivateOffLine
            // 
            this.ActivateOffLine.Location = new System.Drawing.Point(128, 124);
            this.ActivateOffLine.Name = "ActivateOffLine";
            this.ActivateOffLine.Size = new System.Drawing.Size(176, 24);
            this.ActivateOffLine.TabIndex = 4;
            this.ActivateOffLine.Text = "Activate Off-Line";
            this.ActivateOffLine.Click += new System.EventHandler(this.ActivateOffLine_Click);
            // 
            // LicenseToken
            // 
            this.LicenseToken.Location = new System.Drawing.Point(128, 88);
            this.LicenseToken.Name = "LicenseToken";
            this.LicenseToken.Size = new System.Drawing.Size(192, 20);
            this.LicenseToken.TabIndex = 3;
            // 
            // MachineIDLabel
            // 
            this.MachineIDLabel.Location = new System.Drawing.Point(16, 64);
            this.MachineIDLabel.Name = "MachineIDLabel";
            this.MachineIDLabel.Size = new System.Drawing.Size(104, 16);
            this.MachineIDLabel.TabIndex = 2;
            this.MachineIDLabel.Text = "Machine ID";
            this.MachineIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // OffLineDescription
            // 
            this.OffLineDescription.Location = new System.Drawing.Point(8, 8);
            this.OffLineDescription.Name = "OffLineDescription";
            this.OffLineDescription.Size = new System.Drawing.Size(448, 48);
            this.OffLineDescription.TabIndex = 1;
            this.OffLineDescription.Text =
            "You, or someone you contact by telephone etc. must enter the Machine ID and your authorisation string into the activation page at h" +
            "ttp://activation.licensing.example/";
            // 
            // MachineID
            // 
            this.MachineID.Location = new System.Drawing.Point(128, 64);
            this.MachineID.Name = "MachineID";
            this.MachineID.Size = new System.Drawing.Size(192, 20);
            this.MachineID.TabIndex = 0;
            // 
            // LicenseTokenLabel
            // 
            this.LicenseTokenLabel.Location = new System.Drawing.Point(16, 88);
            this.LicenseTokenLabel.Name = "LicenseTokenLabel";
            this.LicenseTokenLabel.Size = new System.Drawing.Size(104, 16);
            this.LicenseTokenLabel.TabIndex = 2;
            this.LicenseTokenLabel.Text = "License Token";
            this.LicenseTokenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(335, 474);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(134, 25);
            this.Cancel.TabIndex = 5;
            this.Cancel.Text = "Cancel";
            // 
            // LicenseInfoButton
            // 
            this.LicenseInfoButton.Location = new System.Drawing.Point(247, 225);
            this.LicenseInfoButton.Name = "LicenseInfoButton";
            this.LicenseInfoButton.Size = new System.Drawing.Size(176, 32);
            this.LicenseInfoButton.TabIndex = 7;
            this.LicenseInfoButton.Text = "Show New License Form";
            this.LicenseInfoButton.Visible = false;
            this.LicenseInfoButton.Click += new System.EventHandler(this.NewLicenseButton_Click);
            // 
            // OK1
            // 
            this.OK1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK1.Location = new System.Drawing.Point(116, 225);
            this.OK1.Name = "OK1";
            this.OK1.Size = new System.Drawing.Size(60, 32);
            this.OK1.TabIndex = 6;
            this.OK1.Text = "OK";
            this.OK1.Visible = false;
            // 
            // LogoPictureBox
            // 
            this.LogoPictureBox.Image = ((System.Drawing.Image)(XdsObjects.Resources.Resource1.MC200));
            this.LogoPictureBox.Location = new System.Drawing.Point(158, 12);
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.LogoPictureBox.Size = new System.Drawing.Size(193, 87);
            this.LogoPictureBox.TabIndex = 8;
            this.LogoPictureBox.TabStop = false;
            // 
            // LicenseDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(525, 514);
            this.Controls.Add(this.LogoPictureBox);
            this.Controls.Add(this.OK1);
            this.Controls.Add(this.LicenseInfoButton);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.ActivationTabs);
            this.Controls.Add(this.Description);
            this.Name = "LicenseDialog";
            this.Text = "XdsObjects Licensing";
            this.Load += new System.EventHandler(this.LicenseDialog_Load);
            this.ActivationTabs.ResumeLayout(false);
            this.OnLine.ResumeLayout(false);
            this.OnLine.PerformLayout();
            this.OffLine.ResumeLayout(false);
            this.OffLine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.LogoPictureBox).EndInit();
            this.ResumeLayout(false);
        }

        private void LicenseDialog_Load(object sender, EventArgs e)
        {
            // Filled on load so the user can read the machine ID for off-line activation.
            MachineID.Text = XdsLicense.MachineID;
        }

        /// <summary>
        /// Show or hide the activation part of the dialog
        /// </summary>
        public void ShowActivation(bool Show)
        {
            // Picks the last control to keep visible: Cancel (bottom 474+25=499) when activation
            // is shown, otherwise the license button (bottom 225+32=257), which cuts off the tabs
            // and Cancel.
            int bottom = Show ? Cancel.Bottom : LicenseInfoButton.Bottom;
            // Height includes the window frame while Bottom is in client coordinates, so the frame
            // size (Height minus ClientSize.Height) is added back on top of a 12 pixel margin; for
            // example 499 becomes 511 plus the frame.
            this.Height = bottom + 12 + (this.Height - ClientSize.Height);
            // The OK and new-license buttons appear only when the activation controls are hidden.
            LicenseInfoButton.Visible = !Show;
            OK1.Visible = !Show;
            AuthorisationString.Visible = Show;
            AuthorisationStringLabel.Visible = Show;
        }

        private void ActivateOnLine_Click(object sender, EventArgs e)
        {
            string message;
            try
            {
                Description.Text = "Trying to contact licensing server - please wait a few seconds";
                // Repaints now so the wait message shows before the activation call runs on the UI
                // thread.
                this.Refresh();
                ActivatedLicense = XdsLicense.ActivateOnLine(AuthorisationString.Text, CustomerInfo1.Text, CustomerInfo2.Text, out message);
            }
            catch (Exception ex)
            {
                // Any exception becomes an ordinary failure with its text, so both outcomes reach
                // ShowResult the same way.
                ActivatedLicense = null;
                message = "License Activation failed - error was : " + ex.Message;
            }
            ShowResult(ActivatedLicense != null, message);
        }

        private void ActivateOffLine_Click(object sender, EventArgs e)
        {
            string message;
            try
            {
                ActivatedLicense = XdsLicense.ActivateOffLine(AuthorisationString.Text, LicenseToken.Text, out message);
            }
            catch (Exception ex)
            {
                ActivatedLicense = null;
                message = "License Activation failed - error was : " + ex.Message;
            }
            ShowResult(ActivatedLicense != null, message);
        }

        private void ShowResult(bool success, string message)
        {
            // The message is shown for both outcomes. The dialog closes only on success and
            // otherwise stays open for another attempt.
            MessageBox.Show(message, "License Activation Error");
            if (success)
            {
                Close();
            }
        }

        private void NewLicenseButton_Click(object sender, EventArgs e)
        {
            // Brings back the activation controls that ShowActivation(false) hid.
            ShowActivation(true);
        }
    }

    /// <summary>
    /// Class for holding multi-valued strings kept more or less like the rest of the XdsObjects
    /// Not completely efficient in program memory use by any means, but almost all use will be one at a time per object...
    /// </summary>
    public class XdsMultiString
    {
        /// <summary>
        /// This is supposed to allow direct assignment of a string to an XdsMultiString
        /// i.e. XdsMultiString MS = "foo";
        /// You can't do that (TM) so are forced to say XdsMultiString MS = new XdsMultiString("foo");
        /// However this magically gives us the right characteristics - so long as you always say Myobject.Foo = "foo";
        /// and the underlying object is an XdsMultiString rather than a String
        /// </summary>
        public static implicit operator XdsMultiString(string String)
        {
            // Lets code assign a string to an XdsMultiString property, which gives a one-element
            // list.
            return new XdsMultiString(String);
        }
        /// <summary>
        /// This is supposed to allow:
        /// XdsMultiString MS = new List&lt;string&gt;();
        /// </summary>
        public static implicit operator XdsMultiString(List<string> List)
        {
            return new XdsMultiString(List);
        }

        public static implicit operator XdsMultiString(string[] Array)
        {
            return new XdsMultiString(Array);
        }
        /// <summary>
        /// Create an XdsMultiString and add one String to it
        /// </summary>
        public XdsMultiString(string String)
        {
            // A null argument is stored as a null element, not skipped.
            Strings.Add(String);
        }
        /// <summary>
        /// Create an XdsMultiString and add a list to it
        /// </summary>
        public XdsMultiString(IEnumerable<string> StringList)
        {
            // Elements are copied into this object's own list. A null sequence makes AddRange
            // throw ArgumentNullException.
            Strings.AddRange(StringList);
        }
        /// <summary>
        /// Create an empty XdsMultiString
        /// </summary>
        public XdsMultiString()
        {
        }

        /// <summary>
        /// The Strings setter swaps in the caller's list itself, so later changes to that list show
        /// here.
        /// </summary>
        List<string> StringsValue = new List<string>();			// Storage of the data inside the XdsMultiString
        /// <summary>
        /// Property to set or get the strings inside the XdsMultiString
        /// </summary>
        public List<string> Strings { get { return StringsValue; } set { StringsValue = value; } }

        /// <summary>
        /// Only Values that are not null or empty
        /// </summary>
        public IEnumerable<string> NonNullValues { get { return from X in Strings where !string.IsNullOrEmpty(X) select X; } }

        /// <summary>
        /// Given an XdsObjects.XML_InnerObjects.Slot - return an XdsMultiString with the ValueList from the slot
        /// Return null if the slot or its ValueList was null
        /// </summary>
        internal static XdsMultiString FromSlot(Slot slot)
        {
            // Returns null rather than an empty object so callers can tell a missing slot from a
            // slot with no values.
            if (slot == null || slot.ValueList == null)
            {
                return null;
            }
            return new XdsMultiString(slot.ValueList);
        }

        /// <summary>
        /// Returns a CR/LF seperated string of values in the XdsMultiString
        /// </summary>
        public string AllValues
        {
            get 
            {
                StringBuilder builder = new StringBuilder(); 
                foreach(string S in Strings) 
                {
                    // A line break is added after every value, including the last, so "a" and "b"
                    // give "a", newline, "b", newline.
                    builder.AppendLine(S); 
                }
                return builder.ToString(); 
            }
            // Splits on CRLF, LF or a lone CR. Feeding back the getter's output leaves an extra
            // empty last element ("a\r\nb\r\n" gives "a", "b", ""), which NonNullValues skips. A
            // null value makes Regex.Split throw.
            set { Strings = Regex.Split(value, "\\r?\\n|\\r").ToList(); }
        }
        /// <summary>
        /// As this is a collection - allow easy checking of contents
        /// </summary>
        public bool Contains(string String)
        {
            // Uses the list's default string equality, so the match is exact and case-sensitive.
            return Strings.Contains(String); 
        }
    }
}
