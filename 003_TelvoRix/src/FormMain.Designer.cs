namespace TelvoRix
{
    partial class FormMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpActivation = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnShowActivationWindow = new System.Windows.Forms.Button();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btnDeactivate = new System.Windows.Forms.Button();
            this.lIsActivated = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.pbTrialLaunches = new System.Windows.Forms.ProgressBar();
            this.pbTrialDays = new System.Windows.Forms.ProgressBar();
            this.lTrialLaunchesTotal = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lTrialDaysLeft = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lTrialDaysTotal = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lTrialLaunchesLeft = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lIsTrialExpired = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tpRegistration = new System.Windows.Forms.TabPage();
            this.llRestoreCode = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnShowRegistrationWindow = new System.Windows.Forms.Button();
            this.btnDeregister = new System.Windows.Forms.Button();
            this.lLicenseCode = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.lSupportExpirationDaysLeft = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.lSupportExpirationDaysTotal = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.lSupportExpirationDate = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.lLicenseExpirationDaysLeft = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.lLicenseExpirationDaysTotal = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.lLicenseExpirationDate = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.lIsRegistered = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.tbLicenseCode = new System.Windows.Forms.TextBox();
            this.lCustomerEmail = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.lCustomerName = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.lIsSupportExpired = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.lIsLicenseExpired = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lOrderDate = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lLicenseType = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tpUpdates = new System.Windows.Forms.TabPage();
            this.btnCheckUpdates = new System.Windows.Forms.Button();
            this.lvVersions = new System.Windows.Forms.ListView();
            this.chDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chVersion = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chChanges = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.label10 = new System.Windows.Forms.Label();
            this.tpNewsletters = new System.Windows.Forms.TabPage();
            this.btnSubscribeForNews = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.tbEmailAddress = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lProtectionDate = new System.Windows.Forms.Label();
            this.lIsProtected = new System.Windows.Forms.Label();
            this.lProductVersion = new System.Windows.Forms.Label();
            this.lProductName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.tllsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslItpVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.tcMain.SuspendLayout();
            this.tpActivation.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tpRegistration.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tpUpdates.SuspendLayout();
            this.tpNewsletters.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.ssMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpActivation);
            this.tcMain.Controls.Add(this.tpRegistration);
            this.tcMain.Controls.Add(this.tpUpdates);
            this.tcMain.Controls.Add(this.tpNewsletters);
            this.tcMain.Location = new System.Drawing.Point(12, 147);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(742, 369);
            this.tcMain.TabIndex = 0;
            // 
            // tpActivation
            // 
            this.tpActivation.Controls.Add(this.groupBox3);
            this.tpActivation.Controls.Add(this.lIsActivated);
            this.tpActivation.Controls.Add(this.label19);
            this.tpActivation.Controls.Add(this.pbTrialLaunches);
            this.tpActivation.Controls.Add(this.pbTrialDays);
            this.tpActivation.Controls.Add(this.lTrialLaunchesTotal);
            this.tpActivation.Controls.Add(this.label17);
            this.tpActivation.Controls.Add(this.lTrialDaysLeft);
            this.tpActivation.Controls.Add(this.label15);
            this.tpActivation.Controls.Add(this.lTrialDaysTotal);
            this.tpActivation.Controls.Add(this.label13);
            this.tpActivation.Controls.Add(this.lTrialLaunchesLeft);
            this.tpActivation.Controls.Add(this.label11);
            this.tpActivation.Controls.Add(this.lIsTrialExpired);
            this.tpActivation.Controls.Add(this.label9);
            this.tpActivation.Controls.Add(this.label5);
            this.tpActivation.Location = new System.Drawing.Point(4, 22);
            this.tpActivation.Name = "tpActivation";
            this.tpActivation.Padding = new System.Windows.Forms.Padding(3);
            this.tpActivation.Size = new System.Drawing.Size(734, 343);
            this.tpActivation.TabIndex = 0;
            this.tpActivation.Text = "Activation";
            this.tpActivation.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.btnShowActivationWindow);
            this.groupBox3.Controls.Add(this.btnActivate);
            this.groupBox3.Controls.Add(this.btnDeactivate);
            this.groupBox3.Location = new System.Drawing.Point(593, 204);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(135, 133);
            this.groupBox3.TabIndex = 22;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Operations";
            // 
            // btnShowActivationWindow
            // 
            this.btnShowActivationWindow.Location = new System.Drawing.Point(6, 48);
            this.btnShowActivationWindow.Name = "btnShowActivationWindow";
            this.btnShowActivationWindow.Size = new System.Drawing.Size(122, 48);
            this.btnShowActivationWindow.TabIndex = 22;
            this.btnShowActivationWindow.Text = "Activate \r\n(using pop-up window)";
            this.btnShowActivationWindow.UseVisualStyleBackColor = true;
            this.btnShowActivationWindow.Click += new System.EventHandler(this.btnShowActivationWindow_Click);
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(6, 19);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(122, 23);
            this.btnActivate.TabIndex = 19;
            this.btnActivate.Text = "Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btnDeactivate
            // 
            this.btnDeactivate.Location = new System.Drawing.Point(6, 102);
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.Size = new System.Drawing.Size(122, 23);
            this.btnDeactivate.TabIndex = 20;
            this.btnDeactivate.Text = "Deactivate";
            this.btnDeactivate.UseVisualStyleBackColor = true;
            this.btnDeactivate.Click += new System.EventHandler(this.btnDeactivate_Click);
            // 
            // lIsActivated
            // 
            this.lIsActivated.Location = new System.Drawing.Point(140, 173);
            this.lIsActivated.Name = "lIsActivated";
            this.lIsActivated.Size = new System.Drawing.Size(43, 13);
            this.lIsActivated.TabIndex = 18;
            this.lIsActivated.Text = "no";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(15, 173);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(111, 13);
            this.label19.TabIndex = 17;
            this.label19.Text = "Is software activated:";
            // 
            // pbTrialLaunches
            // 
            this.pbTrialLaunches.Location = new System.Drawing.Point(277, 300);
            this.pbTrialLaunches.Name = "pbTrialLaunches";
            this.pbTrialLaunches.Size = new System.Drawing.Size(157, 19);
            this.pbTrialLaunches.TabIndex = 16;
            this.ttMain.SetToolTip(this.pbTrialLaunches, "Trial launches");
            // 
            // pbTrialDays
            // 
            this.pbTrialDays.Location = new System.Drawing.Point(18, 300);
            this.pbTrialDays.Name = "pbTrialDays";
            this.pbTrialDays.Size = new System.Drawing.Size(157, 19);
            this.pbTrialDays.TabIndex = 16;
            this.ttMain.SetToolTip(this.pbTrialDays, "Trial days");
            // 
            // lTrialLaunchesTotal
            // 
            this.lTrialLaunchesTotal.Location = new System.Drawing.Point(402, 250);
            this.lTrialLaunchesTotal.Name = "lTrialLaunchesTotal";
            this.lTrialLaunchesTotal.Size = new System.Drawing.Size(43, 13);
            this.lTrialLaunchesTotal.TabIndex = 15;
            this.lTrialLaunchesTotal.Text = "no";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(274, 250);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(123, 13);
            this.label17.TabIndex = 14;
            this.label17.Text = "Launches in trial:";
            // 
            // lTrialDaysLeft
            // 
            this.lTrialDaysLeft.Location = new System.Drawing.Point(140, 273);
            this.lTrialDaysLeft.Name = "lTrialDaysLeft";
            this.lTrialDaysLeft.Size = new System.Drawing.Size(43, 13);
            this.lTrialDaysLeft.TabIndex = 13;
            this.lTrialDaysLeft.Text = "0";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(16, 273);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(111, 13);
            this.label15.TabIndex = 12;
            this.label15.Text = "Trial period days left:";
            // 
            // lTrialDaysTotal
            // 
            this.lTrialDaysTotal.Location = new System.Drawing.Point(140, 250);
            this.lTrialDaysTotal.Name = "lTrialDaysTotal";
            this.lTrialDaysTotal.Size = new System.Drawing.Size(43, 13);
            this.lTrialDaysTotal.TabIndex = 11;
            this.lTrialDaysTotal.Text = "10";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(15, 250);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(111, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "Trial period days:";
            // 
            // lTrialLaunchesLeft
            // 
            this.lTrialLaunchesLeft.Location = new System.Drawing.Point(402, 273);
            this.lTrialLaunchesLeft.Name = "lTrialLaunchesLeft";
            this.lTrialLaunchesLeft.Size = new System.Drawing.Size(43, 13);
            this.lTrialLaunchesLeft.TabIndex = 9;
            this.lTrialLaunchesLeft.Text = "no";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(274, 273);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(123, 13);
            this.label11.TabIndex = 8;
            this.label11.Text = "Launches in trial (left):";
            // 
            // lIsTrialExpired
            // 
            this.lIsTrialExpired.Location = new System.Drawing.Point(143, 195);
            this.lIsTrialExpired.Name = "lIsTrialExpired";
            this.lIsTrialExpired.Size = new System.Drawing.Size(43, 13);
            this.lIsTrialExpired.TabIndex = 7;
            this.lIsTrialExpired.Text = "no";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(15, 195);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(123, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "Is trial period expired:";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.Location = new System.Drawing.Point(6, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(722, 120);
            this.label5.TabIndex = 0;
            this.label5.Text = resources.GetString("label5.Text");
            // 
            // tpRegistration
            // 
            this.tpRegistration.Controls.Add(this.llRestoreCode);
            this.tpRegistration.Controls.Add(this.label7);
            this.tpRegistration.Controls.Add(this.groupBox2);
            this.tpRegistration.Controls.Add(this.lLicenseCode);
            this.tpRegistration.Controls.Add(this.label41);
            this.tpRegistration.Controls.Add(this.lSupportExpirationDaysLeft);
            this.tpRegistration.Controls.Add(this.label35);
            this.tpRegistration.Controls.Add(this.lSupportExpirationDaysTotal);
            this.tpRegistration.Controls.Add(this.label37);
            this.tpRegistration.Controls.Add(this.lSupportExpirationDate);
            this.tpRegistration.Controls.Add(this.label39);
            this.tpRegistration.Controls.Add(this.lLicenseExpirationDaysLeft);
            this.tpRegistration.Controls.Add(this.label33);
            this.tpRegistration.Controls.Add(this.lLicenseExpirationDaysTotal);
            this.tpRegistration.Controls.Add(this.label31);
            this.tpRegistration.Controls.Add(this.lLicenseExpirationDate);
            this.tpRegistration.Controls.Add(this.label29);
            this.tpRegistration.Controls.Add(this.lIsRegistered);
            this.tpRegistration.Controls.Add(this.label27);
            this.tpRegistration.Controls.Add(this.label25);
            this.tpRegistration.Controls.Add(this.tbLicenseCode);
            this.tpRegistration.Controls.Add(this.lCustomerEmail);
            this.tpRegistration.Controls.Add(this.label24);
            this.tpRegistration.Controls.Add(this.lCustomerName);
            this.tpRegistration.Controls.Add(this.label22);
            this.tpRegistration.Controls.Add(this.lIsSupportExpired);
            this.tpRegistration.Controls.Add(this.label20);
            this.tpRegistration.Controls.Add(this.lIsLicenseExpired);
            this.tpRegistration.Controls.Add(this.label16);
            this.tpRegistration.Controls.Add(this.lOrderDate);
            this.tpRegistration.Controls.Add(this.label12);
            this.tpRegistration.Controls.Add(this.lLicenseType);
            this.tpRegistration.Controls.Add(this.label8);
            this.tpRegistration.Controls.Add(this.label6);
            this.tpRegistration.Location = new System.Drawing.Point(4, 22);
            this.tpRegistration.Name = "tpRegistration";
            this.tpRegistration.Padding = new System.Windows.Forms.Padding(3);
            this.tpRegistration.Size = new System.Drawing.Size(734, 343);
            this.tpRegistration.TabIndex = 1;
            this.tpRegistration.Text = "Registration";
            this.tpRegistration.UseVisualStyleBackColor = true;
            // 
            // llRestoreCode
            // 
            this.llRestoreCode.AutoSize = true;
            this.llRestoreCode.Location = new System.Drawing.Point(192, 301);
            this.llRestoreCode.Name = "llRestoreCode";
            this.llRestoreCode.Size = new System.Drawing.Size(71, 13);
            this.llRestoreCode.TabIndex = 54;
            this.llRestoreCode.TabStop = true;
            this.llRestoreCode.Text = "Restore code";
            this.llRestoreCode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llRestoreCode_LinkClicked);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 301);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(173, 13);
            this.label7.TabIndex = 53;
            this.label7.Text = "Customer can restore his lost code:";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btnRegister);
            this.groupBox2.Controls.Add(this.btnShowRegistrationWindow);
            this.groupBox2.Controls.Add(this.btnDeregister);
            this.groupBox2.Location = new System.Drawing.Point(593, 204);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(135, 133);
            this.groupBox2.TabIndex = 52;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Operations";
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(6, 19);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(122, 23);
            this.btnRegister.TabIndex = 33;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnShowRegistrationWindow
            // 
            this.btnShowRegistrationWindow.Location = new System.Drawing.Point(6, 48);
            this.btnShowRegistrationWindow.Name = "btnShowRegistrationWindow";
            this.btnShowRegistrationWindow.Size = new System.Drawing.Size(122, 48);
            this.btnShowRegistrationWindow.TabIndex = 35;
            this.btnShowRegistrationWindow.Text = "Register\r\n(using pop-up window)";
            this.btnShowRegistrationWindow.UseVisualStyleBackColor = true;
            this.btnShowRegistrationWindow.Click += new System.EventHandler(this.btnShowRegistrationWindow_Click);
            // 
            // btnDeregister
            // 
            this.btnDeregister.Location = new System.Drawing.Point(6, 102);
            this.btnDeregister.Name = "btnDeregister";
            this.btnDeregister.Size = new System.Drawing.Size(120, 23);
            this.btnDeregister.TabIndex = 34;
            this.btnDeregister.Text = "Deregister";
            this.btnDeregister.UseVisualStyleBackColor = true;
            this.btnDeregister.Click += new System.EventHandler(this.btnDeregister_Click);
            // 
            // lLicenseCode
            // 
            this.lLicenseCode.Location = new System.Drawing.Point(133, 206);
            this.lLicenseCode.Name = "lLicenseCode";
            this.lLicenseCode.Size = new System.Drawing.Size(239, 13);
            this.lLicenseCode.TabIndex = 51;
            this.lLicenseCode.Text = "no";
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(16, 206);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(111, 13);
            this.label41.TabIndex = 50;
            this.label41.Text = "License code:";
            // 
            // lSupportExpirationDaysLeft
            // 
            this.lSupportExpirationDaysLeft.Location = new System.Drawing.Point(590, 174);
            this.lSupportExpirationDaysLeft.Name = "lSupportExpirationDaysLeft";
            this.lSupportExpirationDaysLeft.Size = new System.Drawing.Size(43, 13);
            this.lSupportExpirationDaysLeft.TabIndex = 49;
            this.lSupportExpirationDaysLeft.Text = "no";
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(461, 174);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(123, 13);
            this.label35.TabIndex = 48;
            this.label35.Text = "Support days left:";
            // 
            // lSupportExpirationDaysTotal
            // 
            this.lSupportExpirationDaysTotal.Location = new System.Drawing.Point(590, 158);
            this.lSupportExpirationDaysTotal.Name = "lSupportExpirationDaysTotal";
            this.lSupportExpirationDaysTotal.Size = new System.Drawing.Size(43, 13);
            this.lSupportExpirationDaysTotal.TabIndex = 47;
            this.lSupportExpirationDaysTotal.Text = "no";
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(461, 158);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(123, 13);
            this.label37.TabIndex = 46;
            this.label37.Text = "Support days total:";
            // 
            // lSupportExpirationDate
            // 
            this.lSupportExpirationDate.Location = new System.Drawing.Point(590, 142);
            this.lSupportExpirationDate.Name = "lSupportExpirationDate";
            this.lSupportExpirationDate.Size = new System.Drawing.Size(72, 13);
            this.lSupportExpirationDate.TabIndex = 45;
            this.lSupportExpirationDate.Text = "no";
            this.ttMain.SetToolTip(this.lSupportExpirationDate, "License expiration date");
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(461, 142);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(123, 13);
            this.label39.TabIndex = 44;
            this.label39.Text = "Support expiration date:";
            // 
            // lLicenseExpirationDaysLeft
            // 
            this.lLicenseExpirationDaysLeft.Location = new System.Drawing.Point(378, 174);
            this.lLicenseExpirationDaysLeft.Name = "lLicenseExpirationDaysLeft";
            this.lLicenseExpirationDaysLeft.Size = new System.Drawing.Size(43, 13);
            this.lLicenseExpirationDaysLeft.TabIndex = 43;
            this.lLicenseExpirationDaysLeft.Text = "no";
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(249, 174);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(123, 13);
            this.label33.TabIndex = 42;
            this.label33.Text = "Expiration days left:";
            // 
            // lLicenseExpirationDaysTotal
            // 
            this.lLicenseExpirationDaysTotal.Location = new System.Drawing.Point(378, 158);
            this.lLicenseExpirationDaysTotal.Name = "lLicenseExpirationDaysTotal";
            this.lLicenseExpirationDaysTotal.Size = new System.Drawing.Size(43, 13);
            this.lLicenseExpirationDaysTotal.TabIndex = 41;
            this.lLicenseExpirationDaysTotal.Text = "no";
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(249, 158);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(123, 13);
            this.label31.TabIndex = 40;
            this.label31.Text = "Expiration days total:";
            // 
            // lLicenseExpirationDate
            // 
            this.lLicenseExpirationDate.Location = new System.Drawing.Point(378, 142);
            this.lLicenseExpirationDate.Name = "lLicenseExpirationDate";
            this.lLicenseExpirationDate.Size = new System.Drawing.Size(72, 13);
            this.lLicenseExpirationDate.TabIndex = 39;
            this.lLicenseExpirationDate.Text = "no";
            this.ttMain.SetToolTip(this.lLicenseExpirationDate, "License expiration date");
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(249, 142);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(123, 13);
            this.label29.TabIndex = 38;
            this.label29.Text = "License expiration date:";
            // 
            // lIsRegistered
            // 
            this.lIsRegistered.Location = new System.Drawing.Point(133, 126);
            this.lIsRegistered.Name = "lIsRegistered";
            this.lIsRegistered.Size = new System.Drawing.Size(43, 13);
            this.lIsRegistered.TabIndex = 37;
            this.lIsRegistered.Text = "no";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(16, 126);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(111, 13);
            this.label27.TabIndex = 36;
            this.label27.Text = "Is software registered:";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(16, 262);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(193, 13);
            this.label25.TabIndex = 32;
            this.label25.Text = "Use this license code for registration:";
            // 
            // tbLicenseCode
            // 
            this.tbLicenseCode.Location = new System.Drawing.Point(19, 278);
            this.tbLicenseCode.Name = "tbLicenseCode";
            this.tbLicenseCode.ReadOnly = true;
            this.tbLicenseCode.Size = new System.Drawing.Size(353, 20);
            this.tbLicenseCode.TabIndex = 31;
            // 
            // lCustomerEmail
            // 
            this.lCustomerEmail.Location = new System.Drawing.Point(133, 190);
            this.lCustomerEmail.Name = "lCustomerEmail";
            this.lCustomerEmail.Size = new System.Drawing.Size(239, 13);
            this.lCustomerEmail.TabIndex = 30;
            this.lCustomerEmail.Text = "no";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(16, 190);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(111, 13);
            this.label24.TabIndex = 29;
            this.label24.Text = "Customer e-mail:";
            // 
            // lCustomerName
            // 
            this.lCustomerName.Location = new System.Drawing.Point(133, 174);
            this.lCustomerName.Name = "lCustomerName";
            this.lCustomerName.Size = new System.Drawing.Size(108, 13);
            this.lCustomerName.TabIndex = 28;
            this.lCustomerName.Text = "no";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(16, 174);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(111, 13);
            this.label22.TabIndex = 27;
            this.label22.Text = "Customer name:";
            // 
            // lIsSupportExpired
            // 
            this.lIsSupportExpired.Location = new System.Drawing.Point(590, 126);
            this.lIsSupportExpired.Name = "lIsSupportExpired";
            this.lIsSupportExpired.Size = new System.Drawing.Size(43, 13);
            this.lIsSupportExpired.TabIndex = 26;
            this.lIsSupportExpired.Text = "no";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(461, 126);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(121, 13);
            this.label20.TabIndex = 25;
            this.label20.Text = "Is support expired:";
            // 
            // lIsLicenseExpired
            // 
            this.lIsLicenseExpired.Location = new System.Drawing.Point(378, 126);
            this.lIsLicenseExpired.Name = "lIsLicenseExpired";
            this.lIsLicenseExpired.Size = new System.Drawing.Size(43, 13);
            this.lIsLicenseExpired.TabIndex = 24;
            this.lIsLicenseExpired.Text = "no";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(249, 126);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(123, 13);
            this.label16.TabIndex = 23;
            this.label16.Text = "Is license expired:";
            // 
            // lOrderDate
            // 
            this.lOrderDate.Location = new System.Drawing.Point(133, 158);
            this.lOrderDate.Name = "lOrderDate";
            this.lOrderDate.Size = new System.Drawing.Size(72, 13);
            this.lOrderDate.TabIndex = 22;
            this.lOrderDate.Text = "no";
            this.ttMain.SetToolTip(this.lOrderDate, "order date");
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(16, 158);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(111, 13);
            this.label12.TabIndex = 21;
            this.label12.Text = "Order date:";
            // 
            // lLicenseType
            // 
            this.lLicenseType.Location = new System.Drawing.Point(133, 142);
            this.lLicenseType.Name = "lLicenseType";
            this.lLicenseType.Size = new System.Drawing.Size(43, 13);
            this.lLicenseType.TabIndex = 20;
            this.lLicenseType.Text = "no";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 142);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(111, 13);
            this.label8.TabIndex = 19;
            this.label8.Text = "License type:";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.Location = new System.Drawing.Point(6, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(722, 101);
            this.label6.TabIndex = 1;
            this.label6.Text = resources.GetString("label6.Text");
            // 
            // tpUpdates
            // 
            this.tpUpdates.Controls.Add(this.btnCheckUpdates);
            this.tpUpdates.Controls.Add(this.lvVersions);
            this.tpUpdates.Controls.Add(this.label10);
            this.tpUpdates.Location = new System.Drawing.Point(4, 22);
            this.tpUpdates.Name = "tpUpdates";
            this.tpUpdates.Size = new System.Drawing.Size(734, 343);
            this.tpUpdates.TabIndex = 2;
            this.tpUpdates.Text = "Updates";
            this.tpUpdates.UseVisualStyleBackColor = true;
            // 
            // btnCheckUpdates
            // 
            this.btnCheckUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckUpdates.Location = new System.Drawing.Point(608, 66);
            this.btnCheckUpdates.Name = "btnCheckUpdates";
            this.btnCheckUpdates.Size = new System.Drawing.Size(120, 23);
            this.btnCheckUpdates.TabIndex = 4;
            this.btnCheckUpdates.Text = "Check for updates";
            this.btnCheckUpdates.UseVisualStyleBackColor = true;
            this.btnCheckUpdates.Click += new System.EventHandler(this.btnCheckUpdates_Click);
            // 
            // lvVersions
            // 
            this.lvVersions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvVersions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDate,
            this.chVersion,
            this.chChanges});
            this.lvVersions.FullRowSelect = true;
            this.lvVersions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvVersions.Location = new System.Drawing.Point(5, 95);
            this.lvVersions.Name = "lvVersions";
            this.lvVersions.Size = new System.Drawing.Size(723, 245);
            this.lvVersions.TabIndex = 3;
            this.lvVersions.UseCompatibleStateImageBehavior = false;
            this.lvVersions.View = System.Windows.Forms.View.Details;
            // 
            // chDate
            // 
            this.chDate.Text = "Date";
            this.chDate.Width = 80;
            // 
            // chVersion
            // 
            this.chVersion.Text = "Version";
            this.chVersion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.chVersion.Width = 80;
            // 
            // chChanges
            // 
            this.chChanges.Text = "Changes";
            this.chChanges.Width = 431;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.Location = new System.Drawing.Point(6, 7);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(722, 50);
            this.label10.TabIndex = 2;
            this.label10.Text = "Protection system supports \'check for updates\'.\r\nYou can add new product version" +
    " with descriptions in web control panel and protected software will detect it a" +
    "nd can notify the customer.";
            // 
            // tpNewsletters
            // 
            this.tpNewsletters.Controls.Add(this.btnSubscribeForNews);
            this.tpNewsletters.Controls.Add(this.label18);
            this.tpNewsletters.Controls.Add(this.tbEmailAddress);
            this.tpNewsletters.Controls.Add(this.label14);
            this.tpNewsletters.Location = new System.Drawing.Point(4, 22);
            this.tpNewsletters.Name = "tpNewsletters";
            this.tpNewsletters.Size = new System.Drawing.Size(734, 343);
            this.tpNewsletters.TabIndex = 3;
            this.tpNewsletters.Text = "Newsletters";
            this.tpNewsletters.UseVisualStyleBackColor = true;
            // 
            // btnSubscribeForNews
            // 
            this.btnSubscribeForNews.Location = new System.Drawing.Point(442, 198);
            this.btnSubscribeForNews.Name = "btnSubscribeForNews";
            this.btnSubscribeForNews.Size = new System.Drawing.Size(110, 23);
            this.btnSubscribeForNews.TabIndex = 6;
            this.btnSubscribeForNews.Text = "Subscribe e-mail";
            this.btnSubscribeForNews.UseVisualStyleBackColor = true;
            this.btnSubscribeForNews.Click += new System.EventHandler(this.btnSubscribeForNews_Click);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(6, 184);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(121, 13);
            this.label18.TabIndex = 5;
            this.label18.Text = "E-mail address for news:";
            // 
            // tbEmailAddress
            // 
            this.tbEmailAddress.Location = new System.Drawing.Point(9, 200);
            this.tbEmailAddress.Name = "tbEmailAddress";
            this.tbEmailAddress.Size = new System.Drawing.Size(427, 20);
            this.tbEmailAddress.TabIndex = 4;
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.Location = new System.Drawing.Point(6, 7);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(722, 110);
            this.label14.TabIndex = 3;
            this.label14.Text = resources.GetString("label14.Text");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lProtectionDate);
            this.groupBox1.Controls.Add(this.lIsProtected);
            this.groupBox1.Controls.Add(this.lProductVersion);
            this.groupBox1.Controls.Add(this.lProductName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(12, 65);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(425, 76);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Base information";
            // 
            // lProtectionDate
            // 
            this.lProtectionDate.Location = new System.Drawing.Point(179, 52);
            this.lProtectionDate.Name = "lProtectionDate";
            this.lProtectionDate.Size = new System.Drawing.Size(145, 13);
            this.lProtectionDate.TabIndex = 4;
            this.lProtectionDate.Text = "-------------";
            this.ttMain.SetToolTip(this.lProtectionDate, "Protection date");
            // 
            // lIsProtected
            // 
            this.lIsProtected.Location = new System.Drawing.Point(123, 52);
            this.lIsProtected.Name = "lIsProtected";
            this.lIsProtected.Size = new System.Drawing.Size(50, 13);
            this.lIsProtected.TabIndex = 3;
            this.lIsProtected.Text = "no";
            // 
            // lProductVersion
            // 
            this.lProductVersion.Location = new System.Drawing.Point(123, 36);
            this.lProductVersion.Name = "lProductVersion";
            this.lProductVersion.Size = new System.Drawing.Size(126, 13);
            this.lProductVersion.TabIndex = 2;
            this.lProductVersion.Text = "----";
            // 
            // lProductName
            // 
            this.lProductName.Location = new System.Drawing.Point(123, 20);
            this.lProductName.Name = "lProductName";
            this.lProductName.Size = new System.Drawing.Size(308, 13);
            this.lProductName.TabIndex = 1;
            this.lProductName.Text = "----";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(111, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Is software protected:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Product Version:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(111, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Product Name:";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(9, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(742, 50);
            this.label1.TabIndex = 2;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // ssMain
            // 
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tllsStatus,
            this.tsslItpVersion});
            this.ssMain.Location = new System.Drawing.Point(0, 519);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(766, 22);
            this.ssMain.SizingGrip = false;
            this.ssMain.TabIndex = 3;
            this.ssMain.Text = "ssMain";
            // 
            // tllsStatus
            // 
            this.tllsStatus.AutoSize = false;
            this.tllsStatus.Name = "tllsStatus";
            this.tllsStatus.Size = new System.Drawing.Size(200, 17);
            this.tllsStatus.Text = "Ready";
            this.tllsStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslItpVersion
            // 
            this.tsslItpVersion.AutoSize = false;
            this.tsslItpVersion.Name = "tsslItpVersion";
            this.tsslItpVersion.Size = new System.Drawing.Size(400, 17);
            this.tsslItpVersion.Text = "Protected by MelreRix vXXX";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(766, 541);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tcMain);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MelreRix Demo (API Usage)";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.tcMain.ResumeLayout(false);
            this.tpActivation.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tpRegistration.ResumeLayout(false);
            this.tpRegistration.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tpUpdates.ResumeLayout(false);
            this.tpNewsletters.ResumeLayout(false);
            this.tpNewsletters.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpActivation;
        private System.Windows.Forms.TabPage tpRegistration;
        private System.Windows.Forms.TabPage tpUpdates;
        private System.Windows.Forms.TabPage tpNewsletters;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lIsProtected;
        private System.Windows.Forms.Label lProductVersion;
        private System.Windows.Forms.Label lProductName;
        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.ToolStripStatusLabel tllsStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsslItpVersion;

        private readonly ItpApiPlatformWindows.ItpApiClient _itpApiClient = new ItpApiPlatformWindows.ItpApiClient();
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnShowActivationWindow;
        private System.Windows.Forms.Button btnDeactivate;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.Label lIsActivated;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ProgressBar pbTrialLaunches;
        private System.Windows.Forms.ProgressBar pbTrialDays;
        private System.Windows.Forms.Label lTrialLaunchesTotal;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lTrialDaysLeft;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lTrialDaysTotal;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lTrialLaunchesLeft;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lIsTrialExpired;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lOrderDate;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lLicenseType;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lProtectionDate;
        private System.Windows.Forms.Label lCustomerEmail;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lCustomerName;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label lIsSupportExpired;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lIsLicenseExpired;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tbLicenseCode;
        private System.Windows.Forms.Label lLicenseExpirationDaysLeft;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label lLicenseExpirationDaysTotal;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label lLicenseExpirationDate;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label lIsRegistered;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button btnShowRegistrationWindow;
        private System.Windows.Forms.Button btnDeregister;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Label lSupportExpirationDaysLeft;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label lSupportExpirationDaysTotal;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label lSupportExpirationDate;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label lLicenseCode;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.LinkLabel llRestoreCode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnCheckUpdates;
        private System.Windows.Forms.ListView lvVersions;
        private System.Windows.Forms.ColumnHeader chDate;
        private System.Windows.Forms.ColumnHeader chVersion;
        private System.Windows.Forms.ColumnHeader chChanges;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnSubscribeForNews;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbEmailAddress;
    }
}
