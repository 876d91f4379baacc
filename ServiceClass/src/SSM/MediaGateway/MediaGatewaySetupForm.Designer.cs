namespace ServiceClass.SSM.MediaGateway
{
    partial class MediaGatewaySetupForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaGatewaySetupForm));
            this.m_comboBoxNIC1 = new System.Windows.Forms.ComboBox();
            this.m_comboBoxNIC2 = new System.Windows.Forms.ComboBox();
            this.m_txtBoxMediaGatewayPort = new System.Windows.Forms.TextBox();
            this.m_txtBoxHttpPort = new System.Windows.Forms.TextBox();
            this.m_txtBoxRTSPPort = new System.Windows.Forms.TextBox();
            this.m_txtBoxSystemManagerPort = new System.Windows.Forms.TextBox();
            this.m_txtBoxMulticastPort = new System.Windows.Forms.TextBox();
            this.m_lblNIC1 = new System.Windows.Forms.Label();
            this.m_lblNIC2 = new System.Windows.Forms.Label();
            this.m_lblPort = new System.Windows.Forms.Label();
            this.m_lblHttpPort = new System.Windows.Forms.Label();
            this.m_lblRTSPPort = new System.Windows.Forms.Label();
            this.m_lblSystemManagerIP = new System.Windows.Forms.Label();
            this.m_SystemManagerPort = new System.Windows.Forms.Label();
            this.m_lblMulticastStartIP = new System.Windows.Forms.Label();
            this.m_lblMulticastPort = new System.Windows.Forms.Label();
            this.m_lblMediaGateway = new System.Windows.Forms.Label();
            this.m_lblSystemManager = new System.Windows.Forms.Label();
            this.m_lblMulticast = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_lblMulticastEndIP = new System.Windows.Forms.Label();
            this.m_lblMgPort = new System.Windows.Forms.Label();
            this.m_txtBoxSSLPort = new System.Windows.Forms.TextBox();
            this.m_lblSSLPort = new System.Windows.Forms.Label();
            this.m_lblSSLPortRange = new System.Windows.Forms.Label();
            this.m_ipTextBoxMulticastEnd = new IPTextBox.IPTextBox();
            this.m_iptxtBoxSystemManager = new IPTextBox.IPTextBox();
            this.m_ipTextBoxMulticastStart = new IPTextBox.IPTextBox();
            this.SuspendLayout();
            // 
            // m_comboBoxNIC1
            // 
            this.m_comboBoxNIC1.FormattingEnabled = true;
            this.m_comboBoxNIC1.Location = new System.Drawing.Point(78, 20);
            this.m_comboBoxNIC1.Name = "m_comboBoxNIC1";
            this.m_comboBoxNIC1.Size = new System.Drawing.Size(335, 22);
            this.m_comboBoxNIC1.TabIndex = 0;
            this.m_comboBoxNIC1.DropDown += new System.EventHandler(this.ComboBoxNIC1_DropDown);
            this.m_comboBoxNIC1.SelectedValueChanged += new System.EventHandler(this.ComboBoxNic1_SelectedValueChanged);
            this.m_comboBoxNIC1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxNic1_KeyPress);
            // 
            // m_comboBoxNIC2
            // 
            this.m_comboBoxNIC2.FormattingEnabled = true;
            this.m_comboBoxNIC2.Location = new System.Drawing.Point(78, 45);
            this.m_comboBoxNIC2.Name = "m_comboBoxNIC2";
            this.m_comboBoxNIC2.Size = new System.Drawing.Size(335, 22);
            this.m_comboBoxNIC2.TabIndex = 1;
            this.m_comboBoxNIC2.DropDown += new System.EventHandler(this.ComboBoxNIC2_DropDown);
            this.m_comboBoxNIC2.SelectedValueChanged += new System.EventHandler(this.ComboBoxNic2_SelectedValueChanged);
            this.m_comboBoxNIC2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxNic2_KeyPress);
            // 
            // m_txtBoxMediaGatewayPort
            // 
            this.m_txtBoxMediaGatewayPort.Location = new System.Drawing.Point(125, 72);
            this.m_txtBoxMediaGatewayPort.Name = "m_txtBoxMediaGatewayPort";
            this.m_txtBoxMediaGatewayPort.Size = new System.Drawing.Size(100, 22);
            this.m_txtBoxMediaGatewayPort.TabIndex = 2;
            this.m_txtBoxMediaGatewayPort.TextChanged += new System.EventHandler(this.TxtBoxMediaGatewayPort_TextChanged);
            this.m_txtBoxMediaGatewayPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxMediaGatewayPort_KeyPress);
            // 
            // m_txtBoxHttpPort
            // 
            this.m_txtBoxHttpPort.Location = new System.Drawing.Point(78, 124);
            this.m_txtBoxHttpPort.Name = "m_txtBoxHttpPort";
            this.m_txtBoxHttpPort.Size = new System.Drawing.Size(100, 22);
            this.m_txtBoxHttpPort.TabIndex = 3;
            this.m_txtBoxHttpPort.TextChanged += new System.EventHandler(this.TxtBoxHttpPort_TextChanged);
            this.m_txtBoxHttpPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxHttpPort_KeyPress);
            // 
            // m_txtBoxRTSPPort
            // 
            this.m_txtBoxRTSPPort.Location = new System.Drawing.Point(125, 151);
            this.m_txtBoxRTSPPort.Name = "m_txtBoxRTSPPort";
            this.m_txtBoxRTSPPort.Size = new System.Drawing.Size(100, 22);
            this.m_txtBoxRTSPPort.TabIndex = 4;
            this.m_txtBoxRTSPPort.TextChanged += new System.EventHandler(this.TxtBoxRTSPPort_TextChanged);
            this.m_txtBoxRTSPPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxRTSPPort_KeyPress);
            // 
            // m_txtBoxSystemManagerPort
            // 
            this.m_txtBoxSystemManagerPort.Location = new System.Drawing.Point(78, 224);
            this.m_txtBoxSystemManagerPort.Name = "m_txtBoxSystemManagerPort";
            this.m_txtBoxSystemManagerPort.Size = new System.Drawing.Size(128, 22);
            this.m_txtBoxSystemManagerPort.TabIndex = 7;
            this.m_txtBoxSystemManagerPort.TextChanged += new System.EventHandler(this.TxtBoxSystemManagerPort_TextChanged);
            this.m_txtBoxSystemManagerPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxSystemManagerPort_KeyPress);
            // 
            // m_txtBoxMulticastPort
            // 
            this.m_txtBoxMulticastPort.Location = new System.Drawing.Point(272, 239);
            this.m_txtBoxMulticastPort.Name = "m_txtBoxMulticastPort";
            this.m_txtBoxMulticastPort.Size = new System.Drawing.Size(128, 22);
            this.m_txtBoxMulticastPort.TabIndex = 9;
            this.m_txtBoxMulticastPort.TextChanged += new System.EventHandler(this.TxtBoxMulticastEndPort_TextChanged);
            this.m_txtBoxMulticastPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxMulticastEndPort_KeyPress);
            // 
            // m_lblNIC1
            // 
            this.m_lblNIC1.AutoSize = true;
            this.m_lblNIC1.Location = new System.Drawing.Point(10, 24);
            this.m_lblNIC1.Name = "m_lblNIC1";
            this.m_lblNIC1.Size = new System.Drawing.Size(46, 14);
            this.m_lblNIC1.TabIndex = 10;
            this.m_lblNIC1.Text = "NIC #1";
            // 
            // m_lblNIC2
            // 
            this.m_lblNIC2.AutoSize = true;
            this.m_lblNIC2.Location = new System.Drawing.Point(10, 48);
            this.m_lblNIC2.Name = "m_lblNIC2";
            this.m_lblNIC2.Size = new System.Drawing.Size(46, 14);
            this.m_lblNIC2.TabIndex = 11;
            this.m_lblNIC2.Text = "NIC #2";
            // 
            // m_lblPort
            // 
            this.m_lblPort.AutoSize = true;
            this.m_lblPort.Location = new System.Drawing.Point(15, 79);
            this.m_lblPort.Name = "m_lblPort";
            this.m_lblPort.Size = new System.Drawing.Size(30, 14);
            this.m_lblPort.TabIndex = 12;
            this.m_lblPort.Text = "Port";
            // 
            // m_lblHttpPort
            // 
            this.m_lblHttpPort.AutoSize = true;
            this.m_lblHttpPort.Location = new System.Drawing.Point(0, 129);
            this.m_lblHttpPort.Name = "m_lblHttpPort";
            this.m_lblHttpPort.Size = new System.Drawing.Size(65, 14);
            this.m_lblHttpPort.TabIndex = 13;
            this.m_lblHttpPort.Text = "HTTP Port";
            // 
            // m_lblRTSPPort
            // 
            this.m_lblRTSPPort.AutoSize = true;
            this.m_lblRTSPPort.Location = new System.Drawing.Point(1, 150);
            this.m_lblRTSPPort.Name = "m_lblRTSPPort";
            this.m_lblRTSPPort.Size = new System.Drawing.Size(63, 14);
            this.m_lblRTSPPort.TabIndex = 14;
            this.m_lblRTSPPort.Text = "RTSP Port";
            // 
            // m_lblSystemManagerIP
            // 
            this.m_lblSystemManagerIP.AutoSize = true;
            this.m_lblSystemManagerIP.Location = new System.Drawing.Point(21, 200);
            this.m_lblSystemManagerIP.Name = "m_lblSystemManagerIP";
            this.m_lblSystemManagerIP.Size = new System.Drawing.Size(18, 14);
            this.m_lblSystemManagerIP.TabIndex = 15;
            this.m_lblSystemManagerIP.Text = "IP";
            // 
            // m_SystemManagerPort
            // 
            this.m_SystemManagerPort.AutoSize = true;
            this.m_SystemManagerPort.Location = new System.Drawing.Point(15, 227);
            this.m_SystemManagerPort.Name = "m_SystemManagerPort";
            this.m_SystemManagerPort.Size = new System.Drawing.Size(30, 14);
            this.m_SystemManagerPort.TabIndex = 16;
            this.m_SystemManagerPort.Text = "Port";
            // 
            // m_lblMulticastStartIP
            // 
            this.m_lblMulticastStartIP.AutoSize = true;
            this.m_lblMulticastStartIP.Location = new System.Drawing.Point(255, 145);
            this.m_lblMulticastStartIP.Name = "m_lblMulticastStartIP";
            this.m_lblMulticastStartIP.Size = new System.Drawing.Size(100, 14);
            this.m_lblMulticastStartIP.TabIndex = 17;
            this.m_lblMulticastStartIP.Text = "Multicast Start IP";
            // 
            // m_lblMulticastPort
            // 
            this.m_lblMulticastPort.AutoSize = true;
            this.m_lblMulticastPort.Location = new System.Drawing.Point(255, 222);
            this.m_lblMulticastPort.Name = "m_lblMulticastPort";
            this.m_lblMulticastPort.Size = new System.Drawing.Size(30, 14);
            this.m_lblMulticastPort.TabIndex = 18;
            this.m_lblMulticastPort.Text = "Port";
            // 
            // m_lblMediaGateway
            // 
            this.m_lblMediaGateway.AutoSize = true;
            this.m_lblMediaGateway.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.m_lblMediaGateway.Location = new System.Drawing.Point(73, 3);
            this.m_lblMediaGateway.Name = "m_lblMediaGateway";
            this.m_lblMediaGateway.Size = new System.Drawing.Size(96, 14);
            this.m_lblMediaGateway.TabIndex = 19;
            this.m_lblMediaGateway.Text = "MediaServer";
            // 
            // m_lblSystemManager
            // 
            this.m_lblSystemManager.AutoSize = true;
            this.m_lblSystemManager.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.m_lblSystemManager.Location = new System.Drawing.Point(75, 181);
            this.m_lblSystemManager.Name = "m_lblSystemManager";
            this.m_lblSystemManager.Size = new System.Drawing.Size(105, 14);
            this.m_lblSystemManager.TabIndex = 20;
            this.m_lblSystemManager.Text = "SystemManager";
            // 
            // m_lblMulticast
            // 
            this.m_lblMulticast.AutoSize = true;
            this.m_lblMulticast.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.m_lblMulticast.Location = new System.Drawing.Point(245, 127);
            this.m_lblMulticast.Name = "m_lblMulticast";
            this.m_lblMulticast.Size = new System.Drawing.Size(63, 14);
            this.m_lblMulticast.TabIndex = 21;
            this.m_lblMulticast.Text = "Multicast";
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(174, 270);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 25;
            this.m_btnOK.Text = "확인";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(255, 270);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 26;
            this.m_btnCancel.Text = "취소";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.Location = new System.Drawing.Point(336, 270);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Size = new System.Drawing.Size(75, 23);
            this.m_btnApply.TabIndex = 27;
            this.m_btnApply.Text = "적용";
            this.m_btnApply.UseVisualStyleBackColor = true;
            this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
            // 
            // m_lblMulticastEndIP
            // 
            this.m_lblMulticastEndIP.AutoSize = true;
            this.m_lblMulticastEndIP.Location = new System.Drawing.Point(255, 185);
            this.m_lblMulticastEndIP.Name = "m_lblMulticastEndIP";
            this.m_lblMulticastEndIP.Size = new System.Drawing.Size(94, 14);
            this.m_lblMulticastEndIP.TabIndex = 28;
            this.m_lblMulticastEndIP.Text = "Multicast End IP";
            // 
            // m_lblMgPort
            // 
            this.m_lblMgPort.AutoEllipsis = true;
            this.m_lblMgPort.AutoSize = true;
            this.m_lblMgPort.Location = new System.Drawing.Point(184, 75);
            this.m_lblMgPort.Name = "m_lblMgPort";
            this.m_lblMgPort.Size = new System.Drawing.Size(90, 14);
            this.m_lblMgPort.TabIndex = 29;
            this.m_lblMgPort.Text = "(4510 ~ 4511)";
            // 
            // m_txtBoxSSLPort
            // 
            this.m_txtBoxSSLPort.Location = new System.Drawing.Point(78, 98);
            this.m_txtBoxSSLPort.Name = "m_txtBoxSSLPort";
            this.m_txtBoxSSLPort.Size = new System.Drawing.Size(100, 22);
            this.m_txtBoxSSLPort.TabIndex = 30;
            this.m_txtBoxSSLPort.TextChanged += new System.EventHandler(this.TxtBoxSSLPort_TextChanged);
            this.m_txtBoxSSLPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxSSLPort_KeyPress);
            // 
            // m_lblSSLPort
            // 
            this.m_lblSSLPort.AutoSize = true;
            this.m_lblSSLPort.Location = new System.Drawing.Point(15, 101);
            this.m_lblSSLPort.Name = "m_lblSSLPort";
            this.m_lblSSLPort.Size = new System.Drawing.Size(54, 14);
            this.m_lblSSLPort.TabIndex = 32;
            this.m_lblSSLPort.Text = "SSL Port";
            // 
            // m_lblSSLPortRange
            // 
            this.m_lblSSLPortRange.AutoEllipsis = true;
            this.m_lblSSLPortRange.AutoSize = true;
            this.m_lblSSLPortRange.Location = new System.Drawing.Point(184, 102);
            this.m_lblSSLPortRange.Name = "m_lblSSLPortRange";
            this.m_lblSSLPortRange.Size = new System.Drawing.Size(90, 14);
            this.m_lblSSLPortRange.TabIndex = 33;
            this.m_lblSSLPortRange.Text = "(4510 ~ 4511)";
            // 
            // m_ipTextBoxMulticastEnd
            // 
            this.m_ipTextBoxMulticastEnd.BackColor = System.Drawing.SystemColors.Window;
            this.m_ipTextBoxMulticastEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ipTextBoxMulticastEnd.Location = new System.Drawing.Point(272, 201);
            this.m_ipTextBoxMulticastEnd.Name = "m_ipTextBoxMulticastEnd";
            this.m_ipTextBoxMulticastEnd.Size = new System.Drawing.Size(128, 18);
            this.m_ipTextBoxMulticastEnd.TabIndex = 25;
            this.m_ipTextBoxMulticastEnd.Text = "...";
            // 
            // m_iptxtBoxSystemManager
            // 
            this.m_iptxtBoxSystemManager.BackColor = System.Drawing.SystemColors.Window;
            this.m_iptxtBoxSystemManager.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_iptxtBoxSystemManager.Location = new System.Drawing.Point(78, 200);
            this.m_iptxtBoxSystemManager.Name = "m_iptxtBoxSystemManager";
            this.m_iptxtBoxSystemManager.Size = new System.Drawing.Size(128, 18);
            this.m_iptxtBoxSystemManager.TabIndex = 23;
            this.m_iptxtBoxSystemManager.Text = "...";
            this.m_iptxtBoxSystemManager.OnClickIPTextBox += new System.EventHandler(this.IPTxtBoxSystemManager_OnClickIPTextBox);
            // 
            // m_ipTextBoxMulticastStart
            // 
            this.m_ipTextBoxMulticastStart.BackColor = System.Drawing.SystemColors.Window;
            this.m_ipTextBoxMulticastStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ipTextBoxMulticastStart.Location = new System.Drawing.Point(272, 164);
            this.m_ipTextBoxMulticastStart.Name = "m_ipTextBoxMulticastStart";
            this.m_ipTextBoxMulticastStart.Size = new System.Drawing.Size(128, 18);
            this.m_ipTextBoxMulticastStart.TabIndex = 24;
            this.m_ipTextBoxMulticastStart.Text = "...";
            this.m_ipTextBoxMulticastStart.OnClickIPTextBox += new System.EventHandler(this.IpTxtBoxMulticastIP_OnClickIPTextBox);
            // 
            // MediaGatewaySetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(423, 305);
            this.Controls.Add(this.m_lblSSLPortRange);
            this.Controls.Add(this.m_lblSSLPort);
            this.Controls.Add(this.m_txtBoxSSLPort);
            this.Controls.Add(this.m_lblMgPort);
            this.Controls.Add(this.m_lblMulticastEndIP);
            this.Controls.Add(this.m_ipTextBoxMulticastEnd);
            this.Controls.Add(this.m_btnApply);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_lblMulticast);
            this.Controls.Add(this.m_lblSystemManager);
            this.Controls.Add(this.m_lblMediaGateway);
            this.Controls.Add(this.m_lblMulticastPort);
            this.Controls.Add(this.m_lblMulticastStartIP);
            this.Controls.Add(this.m_SystemManagerPort);
            this.Controls.Add(this.m_lblSystemManagerIP);
            this.Controls.Add(this.m_lblRTSPPort);
            this.Controls.Add(this.m_lblHttpPort);
            this.Controls.Add(this.m_lblPort);
            this.Controls.Add(this.m_lblNIC2);
            this.Controls.Add(this.m_lblNIC1);
            this.Controls.Add(this.m_txtBoxMulticastPort);
            this.Controls.Add(this.m_txtBoxSystemManagerPort);
            this.Controls.Add(this.m_txtBoxRTSPPort);
            this.Controls.Add(this.m_txtBoxHttpPort);
            this.Controls.Add(this.m_txtBoxMediaGatewayPort);
            this.Controls.Add(this.m_comboBoxNIC2);
            this.Controls.Add(this.m_comboBoxNIC1);
            this.Controls.Add(this.m_iptxtBoxSystemManager);
            this.Controls.Add(this.m_ipTextBoxMulticastStart);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MediaGatewaySetupForm";
            this.Text = "MediaServer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MediaGatewaySetupForm_FormClosed);
            this.Shown += new System.EventHandler(this.SetupForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox m_comboBoxNIC1;
        private System.Windows.Forms.ComboBox m_comboBoxNIC2;
        private System.Windows.Forms.TextBox m_txtBoxMediaGatewayPort;
        private System.Windows.Forms.TextBox m_txtBoxHttpPort;
        private System.Windows.Forms.TextBox m_txtBoxRTSPPort;
        private IPTextBox.IPTextBox m_iptxtBoxSystemManager;
        private IPTextBox.IPTextBox m_ipTextBoxMulticastStart;
        private System.Windows.Forms.TextBox m_txtBoxSystemManagerPort;
        private System.Windows.Forms.TextBox m_txtBoxMulticastPort;
        private System.Windows.Forms.Label m_lblNIC1;
        private System.Windows.Forms.Label m_lblNIC2;
        private System.Windows.Forms.Label m_lblPort;
        private System.Windows.Forms.Label m_lblHttpPort;
        private System.Windows.Forms.Label m_lblRTSPPort;
        private System.Windows.Forms.Label m_lblSystemManagerIP;
        private System.Windows.Forms.Label m_SystemManagerPort;
        private System.Windows.Forms.Label m_lblMulticastStartIP;
        private System.Windows.Forms.Label m_lblMulticastPort;
        private System.Windows.Forms.Label m_lblMediaGateway;
        private System.Windows.Forms.Label m_lblSystemManager;
        private System.Windows.Forms.Label m_lblMulticast;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnApply;
        private IPTextBox.IPTextBox m_ipTextBoxMulticastEnd;
        private System.Windows.Forms.Label m_lblMulticastEndIP;
        private System.Windows.Forms.Label m_lblMgPort;
        private System.Windows.Forms.TextBox m_txtBoxSSLPort;
        private System.Windows.Forms.Label m_lblSSLPort;
        private System.Windows.Forms.Label m_lblSSLPortRange;
    }
}
