namespace TestUSBConnnect
{
    partial class WiFiConfig
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.lblType = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.lblState = new System.Windows.Forms.Label();
            this.chkSave = new System.Windows.Forms.CheckBox();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(12, 15);
            this.lblType.Size = new System.Drawing.Size(40, 20);
            this.lblType.Text = "机型";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.Items.AddRange(new object[] { projectType.X301, projectType.Other });
            this.cmbType.Location = new System.Drawing.Point(60, 12);
            this.cmbType.Size = new System.Drawing.Size(120, 20);
            this.cmbType.SelectedIndex = 0;
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(12, 40);
            this.lblState.Size = new System.Drawing.Size(416, 28);
            // 
            // 每个参数一行：勾选框决定是否参与读写，文本框是参数值
            // 
            string[] names = { "序列号", "生产日期", "网址", "品牌", "型号", "蓝牙名称", "密码", "密码使能", "蓝牙使能", "一对多", "微信", "黑度", "质量" };
            this.chkFields = new System.Windows.Forms.CheckBox[names.Length];
            this.txtFields = new System.Windows.Forms.TextBox[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                this.chkFields[i] = new System.Windows.Forms.CheckBox();
                this.chkFields[i].Location = new System.Drawing.Point(12, 72 + i * 28);
                this.chkFields[i].Size = new System.Drawing.Size(100, 24);
                this.chkFields[i].Text = names[i];
                this.txtFields[i] = new System.Windows.Forms.TextBox();
                this.txtFields[i].Location = new System.Drawing.Point(120, 72 + i * 28);
                this.txtFields[i].Size = new System.Drawing.Size(308, 21);
                this.Controls.Add(this.chkFields[i]);
                this.Controls.Add(this.txtFields[i]);
            }
            // 
            // chkSave
            // 
            this.chkSave.Location = new System.Drawing.Point(12, 440);
            this.chkSave.Size = new System.Drawing.Size(100, 24);
            this.chkSave.Text = "保存参数";
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(240, 440);
            this.btnRead.Size = new System.Drawing.Size(88, 26);
            this.btnRead.Text = "读取";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(340, 440);
            this.btnWrite.Size = new System.Drawing.Size(88, 26);
            this.btnWrite.Text = "写入";
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 476);
            this.progressBar.Size = new System.Drawing.Size(416, 20);
            // 
            // WiFiConfig
            // 
            this.ClientSize = new System.Drawing.Size(440, 508);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.chkSave);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.progressBar);
            this.Text = "打印机参数设置";
            this.Load += new System.EventHandler(this.WiFiConfig_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.CheckBox[] chkFields;
        private System.Windows.Forms.TextBox[] txtFields;
        private System.Windows.Forms.CheckBox chkSave;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.ProgressBar progressBar;
    }
}
