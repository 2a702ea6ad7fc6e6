/*
 * A modal dialog that edits a clone of the given ProxySettings, so the caller's object is not
 * touched. On load, the radio that matches the saved type is checked. Its CheckedChanged handler
 * then fills host, port and credentials through LoadFormFieldValues, and the fields are made
 * editable only for Custom. OK builds a new ProxySettings from the controls, stores it in place of
 * the clone and returns DialogResult.OK. Cancel keeps the clone as it was.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PridaDor;
using PridaDor.Bo.Core;
using PridaDor.Constants;

namespace ItpWindows.Forms {
    public class FormProxySettings : Form {
        /// <summary>
        /// Holds the constructor's clone until OK replaces it with settings built from the
        /// controls. Proxy returns whichever of the two is current.
        /// </summary>
        private ProxySettings _proxy;
        private IContainer components;
        private RadioButton _radioCustom;
        private RadioButton _radioNoProxy;
        private Label _labelType;
        private ComboBox _comboBoxType;
        private Label _labelHost;
        private TextBox _textBoxHost;
        private Label _labelPort;
        private NumericUpDown _numericPort;
        private Label _labelField;
        private CheckBox _checkUseAuthentication;
        private TextBox _textBoxUsername;
        private Label _labelUsername;
        private Label _labelPassword;
        private TextBox _textBoxPassword;
        private Button _buttonOk;
        private Button _buttonCancel;
        private RadioButton _radioIeProxy;

        public FormProxySettings(ProxySettings proxy) {
            InitializeComponent();
            // Cloning keeps the caller's instance separate from the edits. After Cancel, Proxy
            // still returns this unchanged clone.
            SetProxy(proxy.Clone());
            Icon = ImageResources.GetIconResource();
        }

        public ProxySettings Proxy => _proxy;

        private void SetProxy(ProxySettings value) {
            _proxy = value;
        }

        private void FormProxySettings_Load(object sender, EventArgs e) {
            // The radio handlers are already wired by InitializeComponent. Changing a radio's
            // Checked state here therefore also loads and enables the fields for that type.
            LoadFormValues();
        }


        private void LoadFormValues() {
            // A ProxyType outside these three cases checks no radio. In that case GetProxyType
            // reports NoProxy on OK.
            switch ( Proxy.ProxyType ) {
                case ProxyType.IeProxy:
                    _radioIeProxy.Checked = true;
                    break;
                case ProxyType.NoProxy:
                    _radioNoProxy.Checked = true;
                    break;
                case ProxyType.Custom:
                    _radioCustom.Checked = true;
                    break;
            }

            // InitializeComponent adds a single item to the combo box, so index 0 is its only
            // choice.
            _comboBoxType.SelectedIndex = 0;
        }

        /// <summary>
        /// IeProxy fills host and port from the detected proxy, NoProxy clears everything and suggests
        /// port 8080, and Custom restores the saved values. Setting _numericPort.Value outside
        /// Minimum..Maximum throws; Maximum is 65535, the highest port.
        /// </summary>
        private void LoadFormFieldValues(ProxyType proxyType) {
            switch ( proxyType ) {
                case ProxyType.IeProxy: {
                    // CheckedChanged fires on uncheck as well as check, so detection runs both
                    // when IeProxy is selected and when it is left.
                    var proxyHost = ProxyDetector.DetectProxy();
                    _textBoxHost.Text = proxyHost.Address;
                    _numericPort.Value = proxyHost.Port;
                    _textBoxUsername.Text = string.Empty;
                    _textBoxPassword.Text = string.Empty;
                    _checkUseAuthentication.Checked = false;
                    break;
                }
                case ProxyType.NoProxy:
                    _textBoxHost.Text = string.Empty;
                    _numericPort.Value = 8080;
                    _textBoxUsername.Text = string.Empty;
                    _textBoxPassword.Text = string.Empty;
                    _checkUseAuthentication.Checked = false;
                    break;
                case ProxyType.Custom:
                    _textBoxHost.Text = Proxy.Host.Address;
                    _numericPort.Value = Proxy.Host.Port;
                    _textBoxUsername.Text = Proxy.Username;
                    _textBoxPassword.Text = Proxy.Password;
                    _checkUseAuthentication.Checked = Proxy.UseAuthentication;
                    break;
            }
        }

        private void ConfigureSettings(object sender, EventArgs e) {
            // Host is built even for IeProxy and NoProxy, so it carries whatever the read-only
            // fields show. All text values are trimmed.
            SetProxy(new ProxySettings {
                ProxyType = GetProxyType(),
                Host = CreateHost(),
                UseAuthentication = _checkUseAuthentication.Checked,
                Username = _textBoxUsername.Text.Trim(),
                Password = _textBoxPassword.Text.Trim()
            });
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }

        private ProxyHost CreateHost() {
            return new ProxyHost {
                Address = _textBoxHost.Text.Trim(),
                Port = ( int ) _numericPort.Value
            };
        }

        /// <summary>
        /// Falls back to NoProxy when no radio is checked.
        /// </summary>
        private ProxyType GetProxyType() {
            // All three radios are added directly to the form, so WinForms keeps at most one of
            // them checked.
            if ( _radioNoProxy.Checked )
                return ProxyType.NoProxy;
            if ( _radioCustom.Checked )
                return ProxyType.Custom;
            if ( _radioIeProxy.Checked )
                return ProxyType.IeProxy;
            return ProxyType.NoProxy;
        }

        private void _buttonCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        private void _checkUseAuthentication_CheckedChanged(object sender, EventArgs e) {
            // Credentials are editable only when Custom is selected and authentication is ticked.
            var applyAuthentication = _checkUseAuthentication.Checked && _radioCustom.Checked;
            EnableUserNamePasswordControls(applyAuthentication);
        }

        private void _radioCustom_CheckedChanged(object sender, EventArgs e) {
            LoadFormFieldValues(ProxyType.Custom);
            // Every radio handler passes _radioCustom.Checked. Host, port and authentication are
            // therefore editable only for Custom, and the other types show their values read-only.
            EnableFormProxyType(_radioCustom.Checked);
        }

        private void _radioNoProxy_CheckedChanged(object sender, EventArgs e) {
            LoadFormFieldValues(ProxyType.NoProxy);
            EnableFormProxyType(_radioCustom.Checked);
        }

        private void EnableFormProxyType(bool enabled) {
            _labelType.Enabled = enabled;
            _comboBoxType.Enabled = enabled;
            _labelHost.Enabled = enabled;
            _textBoxHost.Enabled = enabled;
            _labelPort.Enabled = enabled;
            _numericPort.Enabled = enabled;
            _labelField.Enabled = enabled;
            _checkUseAuthentication.Enabled = enabled;

            // At this point _checkUseAuthentication.Enabled equals enabled. For Custom, the
            // credential fields follow the checkbox; for the other types they are disabled.
            if ( _checkUseAuthentication.Enabled && enabled ) {
                EnableUserNamePasswordControls(_checkUseAuthentication.Checked);
            } else {
                EnableUserNamePasswordControls(enabled);
            }
        }

        private void EnableUserNamePasswordControls(bool enabled) {
            _labelUsername.Enabled = enabled;
            _textBoxUsername.Enabled = enabled;
            _labelPassword.Enabled = enabled;
            _textBoxPassword.Enabled = enabled;
        }

        private void _radioIeProxy_CheckedChanged(object sender, EventArgs e) {
            LoadFormFieldValues(ProxyType.IeProxy);
            EnableFormProxyType(_radioCustom.Checked);
        }

        protected override void Dispose(bool disposing) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies their texts and layout from the form's resources under
        /// keys from Strings.Decode, and wires the handlers. BeginInit and EndInit on _numericPort
        /// hold back its value checks until Maximum is set. AcceptButton and CancelButton make
        /// Enter run ConfigureSettings and Esc close the dialog with Cancel.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(FormProxySettings));
            _radioCustom = new RadioButton();
            _radioNoProxy = new RadioButton();
            _labelType = new Label();
            _comboBoxType = new ComboBox();
            _labelHost = new Label();
            _textBoxHost = new TextBox();
            _labelPort = new Label();
            _numericPort = new NumericUpDown();
            _labelField = new Label();
            _checkUseAuthentication = new CheckBox();
            _textBoxUsername = new TextBox();
            _labelUsername = new Label();
            _labelPassword = new Label();
            _textBoxPassword = new TextBox();
            _buttonOk = new Button();
            _buttonCancel = new Button();
            _radioIeProxy = new RadioButton();
            ( ( ISupportInitialize ) _numericPort ).BeginInit();
            SuspendLayout();

            resources.ApplyResources(_radioCustom, Strings.Decode(-1776057307));
            _radioCustom.Name = Strings.Decode(-1776057307);
            _radioCustom.TabStop = true;
            _radioCustom.UseVisualStyleBackColor = true;
            _radioCustom.CheckedChanged += _radioCustom_CheckedChanged;

            resources.ApplyResources(_radioNoProxy, Strings.Decode(-1776057268));
            _radioNoProxy.Name = Strings.Decode(-1776057268);
            _radioNoProxy.TabStop = true;
            _radioNoProxy.UseVisualStyleBackColor = true;
            _radioNoProxy.CheckedChanged += _radioNoProxy_CheckedChanged;

            resources.ApplyResources(_labelType, Strings.Decode(-1776057252));
            _labelType.Name = Strings.Decode(-1776057252);

            _comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxType.FormattingEnabled = true;
            _comboBoxType.Items.AddRange(new object[] { resources.GetString(Strings.Decode(-1776057235)) });
            resources.ApplyResources(_comboBoxType, Strings.Decode(-1776057227));
            _comboBoxType.Name = Strings.Decode(-1776057227);

            resources.ApplyResources(_labelHost, Strings.Decode(-1776056953));
            _labelHost.Name = Strings.Decode(-1776056953);

            resources.ApplyResources(_textBoxHost, Strings.Decode(-1776056941));
            _textBoxHost.Name = Strings.Decode(-1776056941);

            resources.ApplyResources(_labelPort, Strings.Decode(-1776056904));
            _labelPort.Name = Strings.Decode(-1776056904);

            resources.ApplyResources(_numericPort, Strings.Decode(-1776056887));
            _numericPort.Maximum = new decimal(new[] { 65535, 0, 0, 0 });
            _numericPort.Name = Strings.Decode(-1776056887);

            resources.ApplyResources(_labelField, Strings.Decode(-1776056876));
            _labelField.Name = Strings.Decode(-1776056876);

            resources.ApplyResources(_checkUseAuthentication, Strings.Decode(-1776056863));
            _checkUseAuthentication.Name = Strings.Decode(-1776056863);
            _checkUseAuthentication.UseVisualStyleBackColor = true;
            _checkUseAuthentication.CheckedChanged += _checkUseAuthentication_CheckedChanged;

            resources.ApplyResources(_textBoxUsername, Strings.Decode(-1776057076));
            _textBoxUsername.Name = Strings.Decode(-1776057076);

            resources.ApplyResources(_labelUsername, Strings.Decode(-1776057086));
            _labelUsername.Name = Strings.Decode(-1776057086);

            resources.ApplyResources(_labelPassword, Strings.Decode(-1776057065));
            _labelPassword.Name = Strings.Decode(-1776057065);

            resources.ApplyResources(_textBoxPassword, Strings.Decode(-1776057052));
            _textBoxPassword.Name = Strings.Decode(-1776057052);
            _textBoxPassword.UseSystemPasswordChar = true;

            resources.ApplyResources(_buttonOk, Strings.Decode(-1776057498));
            _buttonOk.Name = Strings.Decode(-1776057498);
            _buttonOk.UseVisualStyleBackColor = true;
            _buttonOk.Click += ConfigureSettings;

            resources.ApplyResources(_buttonCancel, Strings.Decode(-1776057780));
            _buttonCancel.DialogResult = DialogResult.Cancel;
            _buttonCancel.Name = Strings.Decode(-1776057780);
            _buttonCancel.UseVisualStyleBackColor = true;
            _buttonCancel.Click += _buttonCancel_Click;

            resources.ApplyResources(_radioIeProxy, Strings.Decode(-1776057030));
            _radioIeProxy.Name = Strings.Decode(-1776057030);
            _radioIeProxy.TabStop = true;
            _radioIeProxy.UseVisualStyleBackColor = true;
            _radioIeProxy.CheckedChanged += _radioIeProxy_CheckedChanged;

            AcceptButton = _buttonOk;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = _buttonCancel;
            resources.ApplyResources(this, Strings.Decode(-1776057023));
            Controls.Add(_buttonCancel);
            Controls.Add(_buttonOk);
            Controls.Add(_textBoxPassword);
            Controls.Add(_textBoxUsername);
            Controls.Add(_checkUseAuthentication);
            Controls.Add(_labelField);
            Controls.Add(_numericPort);
            Controls.Add(_labelPort);
            Controls.Add(_textBoxHost);
            Controls.Add(_comboBoxType);
            Controls.Add(_labelPassword);
            Controls.Add(_labelUsername);
            Controls.Add(_labelHost);
            Controls.Add(_labelType);
            Controls.Add(_radioIeProxy);
            Controls.Add(_radioNoProxy);
            Controls.Add(_radioCustom);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = Strings.Decode(-1776057003);
            Load += FormProxySettings_Load;
            ( ( ISupportInitialize ) _numericPort ).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
