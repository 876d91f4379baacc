namespace ServiceClass.SSM.SunapiServer
{
    partial class SunapiServerSetupForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SunapiServerSetupForm));
            this.m_txtBoxSunapiServerSetupPort = new System.Windows.Forms.TextBox();
            this.m_lblSunapiServer = new System.Windows.Forms.Label();
            this.m_lblPort = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_txtBoxSSLPort = new System.Windows.Forms.TextBox();
            this.m_lblSSL = new System.Windows.Forms.Label();
            this.m_lblSSLPort = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_txtBoxSunapiServerSetupPort
            // 
            this.m_txtBoxSunapiServerSetupPort.Location = new System.Drawing.Point(57, 33);
            this.m_txtBoxSunapiServerSetupPort.Name = "m_txtBoxSunapiServerPort";
            this.m_txtBoxSunapiServerSetupPort.Size = new System.Drawing.Size(114, 22);
            this.m_txtBoxSunapiServerSetupPort.TabIndex = 4;
            this.m_txtBoxSunapiServerSetupPort.TextChanged += new System.EventHandler(this.txtBoxSunapiServerPort_TextChanged);
            this.m_txtBoxSunapiServerSetupPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxSunapiServerPort_KeyPress);
            // 
            // m_lblSunapiServer
            // 
            this.m_lblSunapiServer.AutoSize = true;
            this.m_lblSunapiServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.m_lblSunapiServer.Location = new System.Drawing.Point(54, 16);
            this.m_lblSunapiServer.Name = "m_lblSunapiServer";
            this.m_lblSunapiServer.Size = new System.Drawing.Size(109, 14);
            this.m_lblSunapiServer.TabIndex = 5;
            this.m_lblSunapiServer.Text = "Sunapi Server";
            // 
            // m_lblPort
            // 
            this.m_lblPort.AutoSize = true;
            this.m_lblPort.Location = new System.Drawing.Point(12, 33);
            this.m_lblPort.Name = "m_lblPort";
            this.m_lblPort.Size = new System.Drawing.Size(30, 14);
            this.m_lblPort.TabIndex = 6;
            this.m_lblPort.Text = "Port";
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(37, 158);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 7;
            this.m_btnOK.Text = "확인";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.Location = new System.Drawing.Point(199, 158);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Size = new System.Drawing.Size(75, 23);
            this.m_btnApply.TabIndex = 8;
            this.m_btnApply.Text = "적용";
            this.m_btnApply.UseVisualStyleBackColor = true;
            this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(118, 158);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 9;
            this.m_btnCancel.Text = "취소";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_txtBoxSSLPort
            // 
            this.m_txtBoxSSLPort.Location = new System.Drawing.Point(57, 77);
            this.m_txtBoxSSLPort.Name = "m_txtBoxSSLPort";
            this.m_txtBoxSSLPort.Size = new System.Drawing.Size(114, 22);
            this.m_txtBoxSSLPort.TabIndex = 10;
            this.m_txtBoxSSLPort.TextChanged += new System.EventHandler(this.TxtBoxSSLPoprt_TextChanged);
            this.m_txtBoxSSLPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxSSLPort_Keypress);
            // 
            // m_lblSSL
            // 
            this.m_lblSSL.AutoSize = true;
            this.m_lblSSL.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.m_lblSSL.Location = new System.Drawing.Point(54, 60);
            this.m_lblSSL.Name = "m_lblSSL";
            this.m_lblSSL.Size = new System.Drawing.Size(30, 14);
            this.m_lblSSL.TabIndex = 32;
            this.m_lblSSL.Text = "SSL";
            // 
            // m_lblSSLPort
            // 
            this.m_lblSSLPort.AutoSize = true;
            this.m_lblSSLPort.Location = new System.Drawing.Point(12, 80);
            this.m_lblSSLPort.Name = "m_lblSSLPort";
            this.m_lblSSLPort.Size = new System.Drawing.Size(30, 14);
            this.m_lblSSLPort.TabIndex = 33;
            this.m_lblSSLPort.Text = "Port";
            // 
            // SunapiServerSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(283, 193);
            this.Controls.Add(this.m_lblSSLPort);
            this.Controls.Add(this.m_lblSSL);
            this.Controls.Add(this.m_txtBoxSSLPort);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnApply);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_lblPort);
            this.Controls.Add(this.m_lblSunapiServer);
            this.Controls.Add(this.m_txtBoxSunapiServerSetupPort);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SunapiServerSetupForm";
            this.Text = "SunapiServer";
            this.Shown += new System.EventHandler(this.SystemManagerSetupForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox m_txtBoxSunapiServerSetupPort;
        private System.Windows.Forms.Label m_lblSunapiServer;
        private System.Windows.Forms.Label m_lblPort;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnApply;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.TextBox m_txtBoxSSLPort;
        private System.Windows.Forms.Label m_lblSSL;
        private System.Windows.Forms.Label m_lblSSLPort;
    }
}
