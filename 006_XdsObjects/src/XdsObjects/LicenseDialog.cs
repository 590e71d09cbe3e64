/*
 * Builds and runs a Windows Forms dialog that activates the library's license either on-line or
 * off-line through XdsLicense. On load the machine ID is shown; each Activate button passes the
 * entered fields to XdsLicense, keeps the result in newLicense, and hands the outcome to
 * ShowMessage, which closes the form only when a license came back. ShowActivation switches
 * between a short layout with OK and the show-form button and the full activation layout, resizing
 * the window to fit.
 */
namespace XdsObjects
{
    using XdsObjects.ZenmeRen;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class LicenseDialog : Form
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
        private GroupBox groupBox1;
        public TextBox ProxyDomainText;
        public Label DomainLabel;
        public Label PasswordLabel;
        public TextBox ProxyUserNameText;
        public TextBox ProxyPasswordText;
        public Label UsernameLabel;
        private TextBox originalLicenseText;
        private CheckBox reinstallCheck;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Holds the license from the latest activation attempt, or null when it failed or threw.
        /// </summary>
        internal XdsLicense newLicense;

        public LicenseDialog()
        {
            InitializeComponent();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Hidden at start: OK1 and LicenseInfoButton. ShowActivation later swaps these with the
        /// authorisation-string controls.
        /// </summary>
        private void InitializeComponent()
        {
            Description = new System.Windows.Forms.Label();
            ActivationTabs = new System.Windows.Forms.TabControl();
            OnLine = new System.Windows.Forms.TabPage();
            originalLicenseText = new System.Windows.Forms.TextBox();
            reinstallCheck = new System.Windows.Forms.CheckBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            ProxyDomainText = new System.Windows.Forms.TextBox();
            DomainLabel = new System.Windows.Forms.Label();
            PasswordLabel = new System.Windows.Forms.Label();
            ProxyUserNameText = new System.Windows.Forms.TextBox();
            ProxyPasswordText = new System.Windows.Forms.TextBox();
            UsernameLabel = new System.Windows.Forms.Label();
            AuthorisationString = new System.Windows.Forms.TextBox();
            AuthorisationStringLabel = new System.Windows.Forms.Label();
            OnLineDescription = new System.Windows.Forms.Label();
            ActivateOnLine = new System.Windows.Forms.Button();
            CustomerInfo2Label = new System.Windows.Forms.Label();
            CustomerInfo1 = new System.Windows.Forms.TextBox();
            CustomerInfo2 = new System.Windows.Forms.TextBox();
            CustomerInfo1Label = new System.Windows.Forms.Label();
            OffLine = new System.Windows.Forms.TabPage();
            ActivateOffLine = new System.Windows.Forms.Button();
            LicenseToken = new System.Windows.Forms.TextBox();
            MachineIDLabel = new System.Windows.Forms.Label();
            OffLineDescription = new System.Windows.Forms.Label();
            MachineID = new System.Windows.Forms.TextBox();
            LicenseTokenLabel = new System.Windows.Forms.Label();
            Cancel = new System.Windows.Forms.Button();
            LicenseInfoButton = new System.Windows.Forms.Button();
            OK1 = new System.Windows.Forms.Button();
            LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.ActivationTabs.SuspendLayout();
            this.OnLine.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.OffLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            this.SuspendLayout();

            Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            Description.Location = new System.Drawing.Point(12, 105);
            Description.Name = "Description";
            Description.Size = new System.Drawing.Size(499, 117);
            Description.TabIndex = 0;
            Description.Text = "The copy of XdsObjects on this machine needs to be activated.  This may be done" +
                " on-line (if the machine has an Internet connection) or off-line using http://a" +
                "ctivation.vendor.example";         

            ActivationTabs.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            ActivationTabs.Controls.Add(this.OnLine);
            ActivationTabs.Controls.Add(this.OffLine);
            ActivationTabs.Location = new System.Drawing.Point(30, 271);
            ActivationTabs.Name = "ActivationTabs";
            ActivationTabs.SelectedIndex = 0;
            ActivationTabs.Size = new System.Drawing.Size(461, 310);
            ActivationTabs.TabIndex = 1;

            OnLine.BackColor = System.Drawing.Color.White;
            OnLine.Controls.Add(this.originalLicenseText);
            OnLine.Controls.Add(this.reinstallCheck);
            OnLine.Controls.Add(this.groupBox1);
            OnLine.Controls.Add(this.AuthorisationString);
            OnLine.Controls.Add(this.AuthorisationStringLabel);
            OnLine.Controls.Add(this.OnLineDescription);
            OnLine.Controls.Add(this.ActivateOnLine);
            OnLine.Controls.Add(this.CustomerInfo2Label);
            OnLine.Controls.Add(this.CustomerInfo1);
            OnLine.Controls.Add(this.CustomerInfo2);
            OnLine.Controls.Add(this.CustomerInfo1Label);
            OnLine.Location = new System.Drawing.Point(4, 25);
            OnLine.Name = "OnLine";
            OnLine.Size = new System.Drawing.Size(453, 281);
            OnLine.TabIndex = 0;
            OnLine.Text = "On-Line Activation";

            originalLicenseText.Enabled = false;
            originalLicenseText.Location = new System.Drawing.Point(153, 123);
            originalLicenseText.Name = "originalLicenseText";
            originalLicenseText.Size = new System.Drawing.Size(263, 20);
            originalLicenseText.TabIndex = 5;
            originalLicenseText.Text = "Information about the original license, machineID etc.";
            this.originalLicenseText.Enter += new System.EventHandler(this.originalLicenseText_Enter);

            reinstallCheck.AutoSize = true;
            reinstallCheck.Location = new System.Drawing.Point(29, 123);
            reinstallCheck.Name = "reinstallCheck";
            reinstallCheck.Size = new System.Drawing.Size(67, 17);
            reinstallCheck.TabIndex = 4;
            reinstallCheck.Text = "ReInstall";
            reinstallCheck.UseVisualStyleBackColor = true;
            reinstallCheck.CheckedChanged += new System.EventHandler(this.ReInstallCheckChanged);

            groupBox1.Controls.Add(this.ProxyDomainText);
            groupBox1.Controls.Add(this.DomainLabel);
            groupBox1.Controls.Add(this.PasswordLabel);
            groupBox1.Controls.Add(this.ProxyUserNameText);
            groupBox1.Controls.Add(this.ProxyPasswordText);
            groupBox1.Controls.Add(this.UsernameLabel);
            groupBox1.Location = new System.Drawing.Point(32, 146);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(386, 98);
            groupBox1.TabIndex = 6;
            groupBox1.TabStop = false;
            groupBox1.Text = "Proxy Settings";

            ProxyDomainText.Location = new System.Drawing.Point(121, 17);
            ProxyDomainText.Name = "ProxyDomainText";
            ProxyDomainText.Size = new System.Drawing.Size(256, 20);
            ProxyDomainText.TabIndex = 7;

            DomainLabel.AutoSize = true;
            DomainLabel.Location = new System.Drawing.Point(51, 20);
            DomainLabel.Name = "DomainLabel";
            DomainLabel.Size = new System.Drawing.Size(43, 13);
            DomainLabel.TabIndex = 15;
            DomainLabel.Text = "Domain";
            DomainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            PasswordLabel.AutoSize = true;
            PasswordLabel.Location = new System.Drawing.Point(51, 75);
            PasswordLabel.Name = "PasswordLabel";
            PasswordLabel.Size = new System.Drawing.Size(53, 13);
            PasswordLabel.TabIndex = 14;
            PasswordLabel.Text = "Password";
            PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            ProxyUserNameText.Location = new System.Drawing.Point(121, 43);
            ProxyUserNameText.Name = "ProxyUserNameText";
            ProxyUserNameText.Size = new System.Drawing.Size(256, 20);
            ProxyUserNameText.TabIndex = 8;

            ProxyPasswordText.Location = new System.Drawing.Point(121, 73);
            ProxyPasswordText.Name = "ProxyPasswordText";
            ProxyPasswordText.PasswordChar = '*';
            ProxyPasswordText.Size = new System.Drawing.Size(256, 20);
            ProxyPasswordText.TabIndex = 9;
            
            UsernameLabel.AutoSize = true;
            UsernameLabel.Location = new System.Drawing.Point(51, 46);
            UsernameLabel.Name = "UsernameLabel";
            UsernameLabel.Size = new System.Drawing.Size(55, 13);
            UsernameLabel.TabIndex = 13;
            UsernameLabel.Text = "Username";
            UsernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            AuthorisationString.Location = new System.Drawing.Point(153, 37);
            AuthorisationString.Name = "AuthorisationString";
            AuthorisationString.Size = new System.Drawing.Size(263, 20);
            AuthorisationString.TabIndex = 1;
            AuthorisationStringLabel.Location = new System.Drawing.Point(27, 37);
            AuthorisationStringLabel.Name = "AuthorisationStringLabel";
            AuthorisationStringLabel.Size = new System.Drawing.Size(120, 20);
            AuthorisationStringLabel.TabIndex = 9;
            AuthorisationStringLabel.Text = "Authorisation String";
            AuthorisationStringLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            OnLineDescription.Location = new System.Drawing.Point(8, 8);
            OnLineDescription.Name = "OnLineDescription";
            OnLineDescription.Size = new System.Drawing.Size(444, 29);
            OnLineDescription.TabIndex = 8;
            OnLineDescription.Text = "Please enter basic details of the user site, sufficient to identify the license " +
                "into the boxes below, then press Activate On-Line";
            // 
            // ActivateOnLine
            // 
            ActivateOnLine.Location = new System.Drawing.Point(156, 250);
            ActivateOnLine.Name = "ActivateOnLine";
            ActivateOnLine.Size = new System.Drawing.Size(127, 24);
            ActivateOnLine.TabIndex = 10;
            ActivateOnLine.Text = "Activate On-Line";
            ActivateOnLine.Click += new System.EventHandler(this.ActivateOnline);
            // 
            // CustomerInfo2Label
            // 
            CustomerInfo2Label.Location = new System.Drawing.Point(27, 95);
            CustomerInfo2Label.Name = "CustomerInfo2Label";
            CustomerInfo2Label.Size = new System.Drawing.Size(120, 16);
            CustomerInfo2Label.TabIndex = 6;
            CustomerInfo2Label.Text = "CustomerInfo2";
            CustomerInfo2Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CustomerInfo1
            // 
            CustomerInfo1.Location = new System.Drawing.Point(153, 66);
            CustomerInfo1.Name = "CustomerInfo1";
            CustomerInfo1.Size = new System.Drawing.Size(263, 20);
            CustomerInfo1.TabIndex = 2;
            // 
            // CustomerInfo2
            // 
            CustomerInfo2.Location = new System.Drawing.Point(153, 95);
            CustomerInfo2.Name = "CustomerInfo2";
            CustomerInfo2.Size = new System.Drawing.Size(263, 20);
            CustomerInfo2.TabIndex = 3;
            // 
            // CustomerInfo1Label
            // 
            CustomerInfo1Label.Location = new System.Drawing.Point(27, 66);
            CustomerInfo1Label.Name = "CustomerInfo1Label";
            CustomerInfo1Label.Size = new System.Drawing.Size(120, 20);
            CustomerInfo1Label.TabIndex = 5;
            CustomerInfo1Label.Text = "CustomerInfo1";
            CustomerInfo1Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OffLine
            // 
            OffLine.BackColor = System.Drawing.Color.White;
            OffLine.Controls.Add(this.ActivateOffLine);
            OffLine.Controls.Add(this.LicenseToken);
            OffLine.Controls.Add(this.MachineIDLabel);
            OffLine.Controls.Add(this.OffLineDescription);
            OffLine.Controls.Add(this.MachineID);
            OffLine.Controls.Add(this.LicenseTokenLabel);
            OffLine.Location = new System.Drawing.Point(4, 25);
            OffLine.Name = "OffLine";
            OffLine.Size = new System.Drawing.Size(453, 281);
            OffLine.TabIndex = 1;
            OffLine.Text = "Off-Line Activation";
            // 
            // ActivateOffLine
            // 
            ActivateOffLine.Location = new System.Drawing.Point(128, 124);
            ActivateOffLine.Name = "ActivateOffLine";
            ActivateOffLine.Size = new System.Drawing.Size(176, 24);
            ActivateOffLine.TabIndex = 4;
            ActivateOffLine.Text = "Activate Off-Line";
            ActivateOffLine.Click += new System.EventHandler(this.ActivateOffline);
            // 
            // LicenseToken
            // 
            LicenseToken.Location = new System.Drawing.Point(128, 88);
            LicenseToken.Name = "LicenseToken";
            LicenseToken.Size = new System.Drawing.Size(192, 20);
            LicenseToken.TabIndex = 3;
            // 
            // MachineIDLabel
            // 
            MachineIDLabel.Location = new System.Drawing.Point(16, 64);
            MachineIDLabel.Name = "MachineIDLabel";
            MachineIDLabel.Size = new System.Drawing.Size(104, 16);
            MachineIDLabel.TabIndex = 2;
            MachineIDLabel.Text = "Machine ID";
            MachineIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // OffLineDescription
            // 
            OffLineDescription.Location = new System.Drawing.Point(8, 8);
            OffLineDescription.Name = "OffLineDescription";
            OffLineDescription.Size = new System.Drawing.Size(448, 48);
            OffLineDescription.TabIndex = 1;
            OffLineDescription.Text = "You, or someone you contact by telephone etc. must enter the Machine ID and your" +
                " authorisation string into the activation page at http://activation.vendor" +
                ".example/";
            // 
            // MachineID
            // 
            MachineID.Location = new System.Drawing.Point(128, 64);
            MachineID.Name = "MachineID";
            MachineID.Size = new System.Drawing.Size(192, 20);
            MachineID.TabIndex = 0;
            // 
            // LicenseTokenLabel
            // 
            LicenseTokenLabel.Location = new System.Drawing.Point(16, 88);
            LicenseTokenLabel.Name = "LicenseTokenLabel";
            LicenseTokenLabel.Size = new System.Drawing.Size(104, 16);
            LicenseTokenLabel.TabIndex = 2;
            LicenseTokenLabel.Text = "License Token";
            LicenseTokenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Cancel
            // 
            Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Cancel.Location = new System.Drawing.Point(352, 587);
            Cancel.Name = "Cancel";
            Cancel.Size = new System.Drawing.Size(134, 25);
            Cancel.TabIndex = 10;
            Cancel.Text = "Cancel";
            // 
            // LicenseInfoButton
            // 
            LicenseInfoButton.Location = new System.Drawing.Point(247, 225);
            LicenseInfoButton.Name = "LicenseInfoButton";
            LicenseInfoButton.Size = new System.Drawing.Size(176, 32);
            LicenseInfoButton.TabIndex = 7;
            LicenseInfoButton.Text = "Show New License Form";
            LicenseInfoButton.Visible = false;
            LicenseInfoButton.Click += new System.EventHandler(this.OfflineClick);
            // 
            // OK1
            // 
            OK1.DialogResult = System.Windows.Forms.DialogResult.OK;
            OK1.Location = new System.Drawing.Point(116, 225);
            OK1.Name = "OK1";
            OK1.Size = new System.Drawing.Size(60, 32);
            OK1.TabIndex = 6;
            OK1.Text = "OK";
            OK1.Visible = false;
            // 
            // LogoPictureBox
            // 
            LogoPictureBox.Image = XdsObjects.Resources.Resource1.MC200;
            LogoPictureBox.Location = new System.Drawing.Point(158, 12);
            LogoPictureBox.Name = "LogoPictureBox";
            LogoPictureBox.Size = new System.Drawing.Size(193, 87);
            LogoPictureBox.TabIndex = 8;
            LogoPictureBox.TabStop = false;
            //
            // LicenseDialog
            //
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(522, 630);
            this.Controls.Add(LogoPictureBox);
            this.Controls.Add(OK1);
            this.Controls.Add(LicenseInfoButton);
            this.Controls.Add(Cancel);
            this.Controls.Add(ActivationTabs);
            this.Controls.Add(Description);
            this.Name = "LicenseDialog";
            this.Text = "XdsObjects Licensing";
            this.Load += new System.EventHandler(this.Form1_Load);

            this.ActivationTabs.ResumeLayout(false);
            this.OnLine.ResumeLayout(false);
            this.OnLine.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.OffLine.ResumeLayout(false);
            this.OffLine.PerformLayout();

            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();

            this.ResumeLayout(false);
        }
        #endregion

        private void Form1_Load(object sender, EventArgs e)
        {
            // Filled on Load so the off-line tab shows the ID before any activation is tried.
            MachineID.Text = XdsLicense.MachineID;
        }

        public void ShowActivation(bool Show)
        {
            // Fits the window to the lowest visible button: its bottom plus a 12-pixel margin,
            // plus the border and caption height (Height minus ClientSize.Height). Full layout:
            // Cancel ends at 587+25=612, so the client area is 624. Short layout:
            // LicenseInfoButton ends at 225+32=257, giving 269.
            this.Height = (Show == true ? Cancel.Bottom : LicenseInfoButton.Bottom) + 12 + (this.Height - ClientSize.Height);
            LicenseInfoButton.Visible = !Show;
            OK1.Visible = !Show;
            AuthorisationString.Visible = Show;
            AuthorisationStringLabel.Visible = Show;

        }

        private void ActivateOnline(object sender, System.EventArgs e)
        {
            
            string errorMessage=null;
            LicenseActivationMethod method=LicenseActivationMethod.NewLicenseRequest;

            // With ReInstall checked the field starts with placeholder text. It can only be empty
            // here after focusing it, because its Enter handler clears it.
            if (string.IsNullOrEmpty(originalLicenseText.Text) && reinstallCheck.Checked)
            {
                ShowMessage(false, "Original License Information cannot be empty");
                return;
            }

            try
            {
                if (reinstallCheck.Checked)
                {
                     method = LicenseActivationMethod.Reinstall;
                }
                else
                {
                    method = LicenseActivationMethod.NewLicenseRequest;
                }


                // Proxy credentials are set only when password, domain and username are all
                // non-empty. Otherwise XdsLicense keeps whatever proxy values it already had.
                if (!string.IsNullOrEmpty(ProxyPasswordText.Text))
                {
                    if (!string.IsNullOrEmpty(ProxyDomainText.Text) && !string.IsNullOrEmpty(ProxyUserNameText.Text))
                    {
                            XdsLicense.ProxyDomain = ProxyDomainText.Text;
                            XdsLicense.ProxyUsername = ProxyUserNameText.Text;
                            XdsLicense.ProxyPassword = ProxyPasswordText.Text;
                    }
                }
                

                
                Description.Text = "Trying to contact licensing server - please wait a few seconds";
                // Repaints now so the wait message is visible before the blocking server call.
                this.Refresh();


                newLicense = XdsLicense.DoOnlineCommit(AuthorisationString.Text, originalLicenseText.Text, CustomerInfo1.Text, CustomerInfo2.Text, out errorMessage,method);
                
            }
            
            catch(Exception ex) 
            {
                newLicense = null;
                errorMessage="License Activation failed - error was : " + ex.Message;
            }
            
            ShowMessage(newLicense!=null,errorMessage);
        }

        private void ActivateOffline(object sender, System.EventArgs e)
        {
            string errorMessage=null;
            try
            {
                newLicense = XdsLicense.ActivateOffLine(AuthorisationString.Text, LicenseToken.Text, out errorMessage);
            }
            catch(Exception ex)
            {
                newLicense = null;
                errorMessage="License Activation failed - error was : " + ex.Message;
            }
            ShowMessage(newLicense!=null, errorMessage);

        }

        private void ShowMessage(bool success, string message)
        {
            // Both outcomes use the same icon and only the caption differs. The form stays open
            // after a failure so the user can retry.
            string caption = success ? "License Activation" : "License Activation Error";

            MessageDialog.Show(message, caption, MessageBoxIcon.Asterisk);

            if (success)
            {
                this.Close();
            }
        }

        private void OfflineClick(object sender, System.EventArgs e)
        {
            // Handler for LicenseInfoButton: expands the short layout into the full activation
            // form.
            ShowActivation(true);
        }

        private void ReInstallCheckChanged(object sender, EventArgs e)
        {
            // Unchecking also restores the placeholder text.
            originalLicenseText.Enabled = reinstallCheck.Checked;
            if(reinstallCheck.Checked==false)
            {
                originalLicenseText.Text = "Information about the original license, machineID etc.";
            }
        }

        private void originalLicenseText_Enter(object sender, EventArgs e)
        {
            // Clears the field on every focus, which removes the placeholder but also any text
            // typed earlier.
            originalLicenseText.Text ="";
        }
       
    }
 
}
