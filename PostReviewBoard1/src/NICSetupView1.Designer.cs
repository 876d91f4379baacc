namespace PostReviewBoard1
{
    partial class NICSetupView1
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
            this.m_groupBoxSM = new System.Windows.Forms.GroupBox();
            this.m_lblNICNote2 = new System.Windows.Forms.Label();
            this.m_lblNICNote1 = new System.Windows.Forms.Label();
            this.m_lblNIC2 = new System.Windows.Forms.Label();
            this.m_lblNIC1 = new System.Windows.Forms.Label();
            this.m_comboBoxNIC2 = new System.Windows.Forms.ComboBox();
            this.m_comboBoxNIC1 = new System.Windows.Forms.ComboBox();
            this.m_groupBoxSM.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_groupBoxSM
            // 
            this.m_groupBoxSM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBoxSM.Controls.Add(this.m_lblNICNote2);
            this.m_groupBoxSM.Controls.Add(this.m_lblNICNote1);
            this.m_groupBoxSM.Controls.Add(this.m_lblNIC2);
            this.m_groupBoxSM.Controls.Add(this.m_lblNIC1);
            this.m_groupBoxSM.Controls.Add(this.m_comboBoxNIC2);
            this.m_groupBoxSM.Controls.Add(this.m_comboBoxNIC1);
            this.m_groupBoxSM.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_groupBoxSM.Location = new System.Drawing.Point(0, 0);
            this.m_groupBoxSM.Margin = new System.Windows.Forms.Padding(0);
            this.m_groupBoxSM.Name = "m_groupBoxSM";
            this.m_groupBoxSM.Padding = new System.Windows.Forms.Padding(0);
            this.m_groupBoxSM.Size = new System.Drawing.Size(410, 115);
            this.m_groupBoxSM.TabIndex = 39;
            this.m_groupBoxSM.TabStop = false;
            this.m_groupBoxSM.Text = "Network Card";
            // 
            // m_lblNICNote2
            // 
            this.m_lblNICNote2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblNICNote2.Location = new System.Drawing.Point(55, 91);
            this.m_lblNICNote2.Name = "m_lblNICNote2";
            this.m_lblNICNote2.Size = new System.Drawing.Size(322, 14);
            this.m_lblNICNote2.TabIndex = 17;
            this.m_lblNICNote2.Text = "NICNote2";
            // 
            // m_lblNICNote1
            // 
            this.m_lblNICNote1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblNICNote1.Location = new System.Drawing.Point(55, 45);
            this.m_lblNICNote1.Name = "m_lblNICNote1";
            this.m_lblNICNote1.Size = new System.Drawing.Size(322, 14);
            this.m_lblNICNote1.TabIndex = 16;
            this.m_lblNICNote1.Text = "NICNote1";
            // 
            // m_lblNIC2
            // 
            this.m_lblNIC2.AutoSize = true;
            this.m_lblNIC2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblNIC2.Location = new System.Drawing.Point(6, 69);
            this.m_lblNIC2.Name = "m_lblNIC2";
            this.m_lblNIC2.Size = new System.Drawing.Size(46, 14);
            this.m_lblNIC2.TabIndex = 15;
            this.m_lblNIC2.Text = "NIC #2";
            // 
            // m_lblNIC1
            // 
            this.m_lblNIC1.AutoSize = true;
            this.m_lblNIC1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblNIC1.Location = new System.Drawing.Point(6, 23);
            this.m_lblNIC1.Name = "m_lblNIC1";
            this.m_lblNIC1.Size = new System.Drawing.Size(46, 14);
            this.m_lblNIC1.TabIndex = 14;
            this.m_lblNIC1.Text = "NIC #1";
            // 
            // m_comboBoxNIC2
            // 
            this.m_comboBoxNIC2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_comboBoxNIC2.FormattingEnabled = true;
            this.m_comboBoxNIC2.Location = new System.Drawing.Point(55, 66);
            this.m_comboBoxNIC2.Name = "m_comboBoxNIC2";
            this.m_comboBoxNIC2.Size = new System.Drawing.Size(322, 22);
            this.m_comboBoxNIC2.TabIndex = 13;
            this.m_comboBoxNIC2.DropDown += new System.EventHandler(this.ComboBoxNIC2_DropDown);
            this.m_comboBoxNIC2.SelectedValueChanged += new System.EventHandler(this.ComboBoxNic2_SelectedValueChanged);
            this.m_comboBoxNIC2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxNic2_KeyPress);
            this.m_comboBoxNIC2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // m_comboBoxNIC1
            // 
            this.m_comboBoxNIC1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_comboBoxNIC1.FormattingEnabled = true;
            this.m_comboBoxNIC1.Location = new System.Drawing.Point(55, 20);
            this.m_comboBoxNIC1.Name = "m_comboBoxNIC1";
            this.m_comboBoxNIC1.Size = new System.Drawing.Size(322, 22);
            this.m_comboBoxNIC1.TabIndex = 12;
            this.m_comboBoxNIC1.DropDown += new System.EventHandler(this.ComboBoxNIC1_DropDown);
            this.m_comboBoxNIC1.SelectedValueChanged += new System.EventHandler(this.ComboBoxNic1_SelectedValueChanged);
            this.m_comboBoxNIC1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxNic1_KeyPress);
            this.m_comboBoxNIC1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // NICSetupView1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_groupBoxSM);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "NICSetupView1";
            this.Size = new System.Drawing.Size(410, 115);
            this.m_groupBoxSM.ResumeLayout(false);
            this.m_groupBoxSM.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox m_groupBoxSM;
        private System.Windows.Forms.Label m_lblNIC1;
        private System.Windows.Forms.Label m_lblNIC2;
        private System.Windows.Forms.ComboBox m_comboBoxNIC1;
        private System.Windows.Forms.ComboBox m_comboBoxNIC2;
        private System.Windows.Forms.Label m_lblNICNote1;
        private System.Windows.Forms.Label m_lblNICNote2;
    }
}
