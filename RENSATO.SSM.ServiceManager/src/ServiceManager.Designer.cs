namespace RENSATO.SSM.ServiceManager
{
    partial class ServiceManager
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
            System.Text.StringBuilder sbUseRestoreTab = new System.Text.StringBuilder();
            GetPrivateProfileString("SERVICEMANAGER", "USE_RESTORE_TAB", "0", sbUseRestoreTab, 32, System.Windows.Forms.Application.StartupPath + "\\config.ini");
            useRestoreTab = sbUseRestoreTab.ToString() != "0";
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceManager));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.StartService_toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.StopServices_toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.viewPrToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Dashboard_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.tabPage_Version = new System.Windows.Forms.TabPage();
            this.label_Version = new System.Windows.Forms.Label();
            this.Tab4LblCopyRight = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPage_Language = new System.Windows.Forms.TabPage();
            this.m_comboBoxSelectLanguage = new System.Windows.Forms.ComboBox();
            this.m_lblSelectLanguage = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabPage_NetworkSetting = new System.Windows.Forms.TabPage();
            this.m_panelNetworkSettingForm = new System.Windows.Forms.Panel();
            this.tabPage_ServiceStatus = new System.Windows.Forms.TabPage();
            this.m_dataGridViewServiceStatus = new System.Windows.Forms.DataGridView();
            this.m_chkBoxWatchServiceStartType = new System.Windows.Forms.CheckBox();
            this.mbtn_StopAllServices = new System.Windows.Forms.Button();
            this.mbtn_StartAllServices = new System.Windows.Forms.Button();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            if (useRestoreTab)
            {
                this.tabPage_Restore = new System.Windows.Forms.TabPage();
            }
            this.m_comboBoxSelectDate = new System.Windows.Forms.ComboBox();
            this.m_lblSelectDate = new System.Windows.Forms.Label();
            this.groupBox_SelectDate = new System.Windows.Forms.GroupBox();
            this.button_restore = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.tabPage_Version.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage_Language.SuspendLayout();
            this.tabPage_NetworkSetting.SuspendLayout();
            this.tabPage_ServiceStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewServiceStatus)).BeginInit();
            this.m_tabControl.SuspendLayout();
            if (useRestoreTab)
            {
                this.tabPage_Restore.SuspendLayout();
            }
            this.groupBox_SelectDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "dalbeRex Service Manager";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.ServiceManager_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.contextMenuStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StartService_toolStripMenuItem2,
            this.StopServices_toolStripMenuItem3,
            this.viewPrToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(176, 98);
            // 
            // StartService_toolStripMenuItem2
            // 
            this.StartService_toolStripMenuItem2.Name = "StartService_toolStripMenuItem2";
            this.StartService_toolStripMenuItem2.Size = new System.Drawing.Size(175, 22);
            this.StartService_toolStripMenuItem2.Text = "Start Services";
            this.StartService_toolStripMenuItem2.Click += new System.EventHandler(this.Menu_StartServices);
            // 
            // StopServices_toolStripMenuItem3
            // 
            this.StopServices_toolStripMenuItem3.Name = "StopServices_toolStripMenuItem3";
            this.StopServices_toolStripMenuItem3.Size = new System.Drawing.Size(175, 22);
            this.StopServices_toolStripMenuItem3.Text = "Stop Services";
            this.StopServices_toolStripMenuItem3.Click += new System.EventHandler(this.Menu_StopServices);
            // 
            // viewPrToolStripMenuItem
            // 
            this.viewPrToolStripMenuItem.Name = "viewPrToolStripMenuItem";
            this.viewPrToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.viewPrToolStripMenuItem.Text = "View the Service Status";
            this.viewPrToolStripMenuItem.Click += new System.EventHandler(this.MenuViewProperties);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(172, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.Menu_Exit);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(172, 6);
            // 
            // Dashboard_toolStripMenuItem
            // 
            this.Dashboard_toolStripMenuItem.Name = "Dashboard_toolStripMenuItem";
            this.Dashboard_toolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.Dashboard_toolStripMenuItem.Text = "SSM Web";
            this.Dashboard_toolStripMenuItem.Click += new System.EventHandler(this.Menu_SSMWeb);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.Location = new System.Drawing.Point(411, 451);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.mbtn_Cancel_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnApply.Enabled = false;
            this.m_btnApply.Location = new System.Drawing.Point(334, 451);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Size = new System.Drawing.Size(75, 23);
            this.m_btnApply.TabIndex = 4;
            this.m_btnApply.Text = "Apply";
            this.m_btnApply.UseVisualStyleBackColor = true;
            this.m_btnApply.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // tabPage_Version
            // 
            this.tabPage_Version.Controls.Add(this.label_Version);
            this.tabPage_Version.Controls.Add(this.Tab4LblCopyRight);
            this.tabPage_Version.Controls.Add(this.pictureBox1);
            this.tabPage_Version.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 129);
            this.tabPage_Version.ForeColor = System.Drawing.Color.FromArgb(121, 121, 121);
            this.tabPage_Version.Location = new System.Drawing.Point(4, 23);
            this.tabPage_Version.Name = "tabPage_Version";
            this.tabPage_Version.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Version.Size = new System.Drawing.Size(472, 413);
            this.tabPage_Version.TabIndex = 1;
            this.tabPage_Version.Text = "Version";
            this.tabPage_Version.UseVisualStyleBackColor = true;
            // 
            // label_Version
            // 
            this.label_Version.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label_Version.AutoEllipsis = true;
            this.label_Version.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label_Version.ForeColor = System.Drawing.Color.Black;
            this.label_Version.Location = new System.Drawing.Point(0, 156);
            this.label_Version.Name = "label_Version";
            this.label_Version.Size = new System.Drawing.Size(472, 32);
            this.label_Version.TabIndex = 12;
            this.label_Version.Text = "Version_Info";
            this.label_Version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Tab4LblCopyRight
            // 
            this.Tab4LblCopyRight.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Tab4LblCopyRight.AutoEllipsis = true;
            this.Tab4LblCopyRight.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Tab4LblCopyRight.Location = new System.Drawing.Point(0, 301);
            this.Tab4LblCopyRight.Name = "Tab4LblCopyRight";
            this.Tab4LblCopyRight.Size = new System.Drawing.Size(472, 14);
            this.Tab4LblCopyRight.TabIndex = 10;
            this.Tab4LblCopyRight.Text = "ⓒ 2018 Elmebex Velnelor Co., Ltd. All rights reserved.";
            this.Tab4LblCopyRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox1.Image = global::RENSATO.SSM.ServiceManager.Properties.Resources.logo_fensafen_SSM;
            this.pictureBox1.Location = new System.Drawing.Point(0, 92);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(472, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // tabPage_Language
            // 
            this.tabPage_Language.Controls.Add(this.m_comboBoxSelectLanguage);
            this.tabPage_Language.Controls.Add(this.m_lblSelectLanguage);
            this.tabPage_Language.Controls.Add(this.groupBox1);
            this.tabPage_Language.Location = new System.Drawing.Point(4, 23);
            this.tabPage_Language.Name = "tabPage_Language";
            this.tabPage_Language.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Language.Size = new System.Drawing.Size(472, 413);
            this.tabPage_Language.TabIndex = 4;
            this.tabPage_Language.Text = "언어";
            this.tabPage_Language.UseVisualStyleBackColor = true;
            // 
            // m_comboBoxSelectLanguage
            // 
            this.m_comboBoxSelectLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxSelectLanguage.FormattingEnabled = true;
            this.m_comboBoxSelectLanguage.Location = new System.Drawing.Point(25, 39);
            this.m_comboBoxSelectLanguage.Name = "m_comboBoxSelectLanguage";
            this.m_comboBoxSelectLanguage.Size = new System.Drawing.Size(121, 22);
            this.m_comboBoxSelectLanguage.TabIndex = 1;
            this.m_comboBoxSelectLanguage.SelectedValueChanged += new System.EventHandler(this.SelectLanguage_SelectedValueChanged);
            // 
            // m_lblSelectLanguage
            // 
            this.m_lblSelectLanguage.AutoSize = true;
            this.m_lblSelectLanguage.Location = new System.Drawing.Point(25, 14);
            this.m_lblSelectLanguage.Name = "m_lblSelectLanguage";
            this.m_lblSelectLanguage.Size = new System.Drawing.Size(55, 14);
            this.m_lblSelectLanguage.TabIndex = 0;
            this.m_lblSelectLanguage.Text = "언어선택";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(7, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(439, 62);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // tabPage_NetworkSetting
            // 
            this.tabPage_NetworkSetting.Controls.Add(this.m_panelNetworkSettingForm);
            this.tabPage_NetworkSetting.Location = new System.Drawing.Point(4, 23);
            this.tabPage_NetworkSetting.Name = "tabPage_NetworkSetting";
            this.tabPage_NetworkSetting.Size = new System.Drawing.Size(472, 413);
            this.tabPage_NetworkSetting.TabIndex = 7;
            this.tabPage_NetworkSetting.Text = "Network Settings";
            this.tabPage_NetworkSetting.UseVisualStyleBackColor = true;
            // 
            // m_panelNetworkSettingForm
            // 
            this.m_panelNetworkSettingForm.BackColor = System.Drawing.Color.Transparent;
            this.m_panelNetworkSettingForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelNetworkSettingForm.Location = new System.Drawing.Point(0, 0);
            this.m_panelNetworkSettingForm.Margin = new System.Windows.Forms.Padding(0);
            this.m_panelNetworkSettingForm.Name = "m_panelNetworkSettingForm";
            this.m_panelNetworkSettingForm.Size = new System.Drawing.Size(472, 413);
            this.m_panelNetworkSettingForm.TabIndex = 0;
            // 
            // tabPage_ServiceStatus
            // 
            this.tabPage_ServiceStatus.Controls.Add(this.m_dataGridViewServiceStatus);
            this.tabPage_ServiceStatus.Controls.Add(this.m_chkBoxWatchServiceStartType);
            this.tabPage_ServiceStatus.Controls.Add(this.mbtn_StopAllServices);
            this.tabPage_ServiceStatus.Controls.Add(this.mbtn_StartAllServices);
            this.tabPage_ServiceStatus.Location = new System.Drawing.Point(4, 23);
            this.tabPage_ServiceStatus.Name = "tabPage_ServiceStatus";
            this.tabPage_ServiceStatus.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_ServiceStatus.Size = new System.Drawing.Size(472, 413);
            this.tabPage_ServiceStatus.TabIndex = 0;
            this.tabPage_ServiceStatus.Text = "Service Status";
            this.tabPage_ServiceStatus.UseVisualStyleBackColor = true;
            // 
            // m_dataGridViewServiceStatus
            // 
            this.m_dataGridViewServiceStatus.AllowUserToAddRows = false;
            this.m_dataGridViewServiceStatus.AllowUserToDeleteRows = false;
            this.m_dataGridViewServiceStatus.AllowUserToResizeRows = false;
            this.m_dataGridViewServiceStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 129);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dataGridViewServiceStatus.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dataGridViewServiceStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 129);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_dataGridViewServiceStatus.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_dataGridViewServiceStatus.Location = new System.Drawing.Point(7, 10);
            this.m_dataGridViewServiceStatus.MultiSelect = false;
            this.m_dataGridViewServiceStatus.Name = "m_dataGridViewServiceStatus";
            this.m_dataGridViewServiceStatus.ReadOnly = true;
            this.m_dataGridViewServiceStatus.RowHeadersVisible = false;
            this.m_dataGridViewServiceStatus.RowTemplate.Height = 23;
            this.m_dataGridViewServiceStatus.Size = new System.Drawing.Size(457, 331);
            this.m_dataGridViewServiceStatus.TabIndex = 13;
            this.m_dataGridViewServiceStatus.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ServieStatus_CellClick);
            // 
            // m_chkBoxWatchServiceStartType
            // 
            this.m_chkBoxWatchServiceStartType.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_chkBoxWatchServiceStartType.AutoSize = true;
            this.m_chkBoxWatchServiceStartType.Location = new System.Drawing.Point(85, 389);
            this.m_chkBoxWatchServiceStartType.Name = "m_chkBoxWatchServiceStartType";
            this.m_chkBoxWatchServiceStartType.Size = new System.Drawing.Size(272, 18);
            this.m_chkBoxWatchServiceStartType.TabIndex = 0;
            this.m_chkBoxWatchServiceStartType.Text = "Run dalbeRex Services When the system starts.";
            this.m_chkBoxWatchServiceStartType.UseVisualStyleBackColor = true;
            this.m_chkBoxWatchServiceStartType.CheckedChanged += new System.EventHandler(this.mchk_TypeOfStartServices_CheckedChanged);
            // 
            // mbtn_StopAllServices
            // 
            this.mbtn_StopAllServices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mbtn_StopAllServices.Location = new System.Drawing.Point(237, 347);
            this.mbtn_StopAllServices.Name = "mbtn_StopAllServices";
            this.mbtn_StopAllServices.Size = new System.Drawing.Size(136, 32);
            this.mbtn_StopAllServices.TabIndex = 12;
            this.mbtn_StopAllServices.Text = "Stop Services";
            this.mbtn_StopAllServices.UseVisualStyleBackColor = true;
            this.mbtn_StopAllServices.Click += new System.EventHandler(this.mbtn_StopAllServices_Click);
            // 
            // mbtn_StartAllServices
            // 
            this.mbtn_StartAllServices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mbtn_StartAllServices.Location = new System.Drawing.Point(85, 347);
            this.mbtn_StartAllServices.Name = "mbtn_StartAllServices";
            this.mbtn_StartAllServices.Size = new System.Drawing.Size(136, 32);
            this.mbtn_StartAllServices.TabIndex = 11;
            this.mbtn_StartAllServices.Text = "Start Services";
            this.mbtn_StartAllServices.UseVisualStyleBackColor = true;
            this.mbtn_StartAllServices.Click += new System.EventHandler(this.mbtn_StartAllServices_Click);
            // 
            // m_tabControl
            // 
            this.m_tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tabControl.Controls.Add(this.tabPage_ServiceStatus);
            this.m_tabControl.Controls.Add(this.tabPage_NetworkSetting);
            this.m_tabControl.Controls.Add(this.tabPage_Language);
            if (useRestoreTab)
            {
                this.m_tabControl.Controls.Add(this.tabPage_Restore);
            }
            this.m_tabControl.Controls.Add(this.tabPage_Version);
            this.m_tabControl.Location = new System.Drawing.Point(10, 5);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new System.Drawing.Size(480, 440);
            this.m_tabControl.TabIndex = 1;
            this.m_tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.Tab_Selecting);
            // 
            // tabPage_Restore
            // 
            if (useRestoreTab)
            {
                this.tabPage_Restore.Controls.Add(this.m_comboBoxSelectDate);
                this.tabPage_Restore.Controls.Add(this.m_lblSelectDate);
                this.tabPage_Restore.Controls.Add(this.groupBox_SelectDate);
                this.tabPage_Restore.Location = new System.Drawing.Point(4, 23);
                this.tabPage_Restore.Name = "tabPage_Restore";
                this.tabPage_Restore.Padding = new System.Windows.Forms.Padding(3);
                this.tabPage_Restore.Size = new System.Drawing.Size(472, 413);
                this.tabPage_Restore.TabIndex = 8;
                this.tabPage_Restore.Text = "Config Restore";
                this.tabPage_Restore.UseVisualStyleBackColor = true;
            }
            // 
            // m_comboBoxSelectDate
            // 
            this.m_comboBoxSelectDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxSelectDate.FormattingEnabled = true;
            this.m_comboBoxSelectDate.Location = new System.Drawing.Point(25, 39);
            this.m_comboBoxSelectDate.Name = "m_comboBoxSelectDate";
            this.m_comboBoxSelectDate.Size = new System.Drawing.Size(153, 22);
            this.m_comboBoxSelectDate.TabIndex = 4;
            // 
            // m_lblSelectDate
            // 
            this.m_lblSelectDate.AutoSize = true;
            this.m_lblSelectDate.Location = new System.Drawing.Point(25, 14);
            this.m_lblSelectDate.Name = "m_lblSelectDate";
            this.m_lblSelectDate.Size = new System.Drawing.Size(55, 14);
            this.m_lblSelectDate.TabIndex = 3;
            this.m_lblSelectDate.Text = "날짜선택";
            // 
            // groupBox_SelectDate
            // 
            this.groupBox_SelectDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_SelectDate.Controls.Add(this.button_restore);
            this.groupBox_SelectDate.Location = new System.Drawing.Point(7, 13);
            this.groupBox_SelectDate.Name = "groupBox_SelectDate";
            this.groupBox_SelectDate.Size = new System.Drawing.Size(439, 62);
            this.groupBox_SelectDate.TabIndex = 5;
            this.groupBox_SelectDate.TabStop = false;
            // 
            // button_restore
            // 
            this.button_restore.Location = new System.Drawing.Point(177, 25);
            this.button_restore.Name = "button_restore";
            this.button_restore.Size = new System.Drawing.Size(39, 23);
            this.button_restore.TabIndex = 0;
            this.button_restore.Text = "OK";
            this.button_restore.UseVisualStyleBackColor = true;
            this.button_restore.Click += new System.EventHandler(this.button_restore_Click);
            // 
            // ServiceManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 482);
            this.Controls.Add(this.m_tabControl);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnApply);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 129);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(516, 520);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(516, 520);
            this.Name = "ServiceManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SSM Service Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ServiceManager_Closing);
            this.Load += new System.EventHandler(this.ServiceManager_Load);
            this.Shown += new System.EventHandler(this.ServiceManager_Shown);
            this.DoubleClick += new System.EventHandler(this.ServiceManager_DoubleClick);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabPage_Version.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage_Language.ResumeLayout(false);
            this.tabPage_Language.PerformLayout();
            this.tabPage_NetworkSetting.ResumeLayout(false);
            this.tabPage_ServiceStatus.ResumeLayout(false);
            this.tabPage_ServiceStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewServiceStatus)).EndInit();
            this.m_tabControl.ResumeLayout(false);
            if (useRestoreTab)
            {
                this.tabPage_Restore.ResumeLayout(false);
                this.tabPage_Restore.PerformLayout();
            }
            this.groupBox_SelectDate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem StartService_toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem StopServices_toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem viewPrToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Button m_btnApply;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Dashboard_toolStripMenuItem;
        private System.Windows.Forms.TabPage tabPage_Version;
        private System.Windows.Forms.Label label_Version;
        private System.Windows.Forms.Label Tab4LblCopyRight;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabPage tabPage_Language;
        private System.Windows.Forms.ComboBox m_comboBoxSelectLanguage;
        private System.Windows.Forms.Label m_lblSelectLanguage;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabPage tabPage_NetworkSetting;
        private System.Windows.Forms.Panel m_panelNetworkSettingForm;
        private System.Windows.Forms.TabPage tabPage_ServiceStatus;
        private System.Windows.Forms.DataGridView m_dataGridViewServiceStatus;
        private System.Windows.Forms.CheckBox m_chkBoxWatchServiceStartType;
        private System.Windows.Forms.Button mbtn_StopAllServices;
        private System.Windows.Forms.Button mbtn_StartAllServices;
        private System.Windows.Forms.TabControl m_tabControl;
        private System.Windows.Forms.TabPage tabPage_Restore;
        private System.Windows.Forms.ComboBox m_comboBoxSelectDate;
        private System.Windows.Forms.Label m_lblSelectDate;
        private System.Windows.Forms.GroupBox groupBox_SelectDate;
        private System.Windows.Forms.Button button_restore;
        private bool useRestoreTab;
    }
}
