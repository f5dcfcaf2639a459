/*
 * Runs the printer-parameter window. On load and on each matching device change, it reconnects and
 * shows the serial number and date. Its two buttons read or write only the checked parameters
 * through PrintConfig: a checked box becomes a non-null field and an unchecked one becomes null.
 * The progress bar counts the checked boxes.
 */
using System;
using System.Windows.Forms;

namespace TestUSBConnnect
{
    /// <summary>
    /// 主窗口：连接打印机，读写勾选的参数
    /// </summary>
    public partial class WiFiConfig : Form
    {
        public WiFiConfig()
        {
            InitializeComponent();
        }

        private void WiFiConfig_Load(object sender, EventArgs e)
        {
            // CheckDevice runs first because ShowDevice decides whether a printer is connected
            // from MyUsbDevice.
            USBMonitor.CheckDevice();
            ShowDevice();
        }

        /// <summary>
        /// 显示连接状态，连接时读出序列号和生产日期
        /// </summary>
        private void ShowDevice()
        {
            PrintConfig pc = new PrintConfig();
            if (USBMonitor.MyUsbDevice == null)
                lblState.Text = "未连接打印机";
            else if (pc.ReadConfig((projectType)cmbType.SelectedItem))
                lblState.Text = "已连接  序列号：" + pc.SerialNum + "  生产日期：" + pc.PD;
            else
                lblState.Text = "已连接，读取序列号失败";
        }

        /// <summary>
        /// 勾选的参数取文本框的值（或空串），未勾选的为null
        /// </summary>
        private PrintConfig CheckedConfig(bool withText)
        {
            string[] v = new string[chkFields.Length];
            for (int i = 0; i < v.Length; i++)
                v[i] = chkFields[i].Checked ? (withText ? txtFields[i].Text : "") : null;
            // The thirteen values follow the order of the designer's names array, so adding a
            // parameter means changing both lists together.
            return new PrintConfig(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12]);
        }

        /// <summary>
        /// 进度条归零，最大值为参与的参数个数
        /// </summary>
        private void StartProgress(PrintConfig pc)
        {
            progressBar.Value = 0;
            // Maximum is the count of checked boxes, which equals the number of non-null fields
            // that advance SetValue, so the bar ends full.
            progressBar.Maximum = Array.FindAll(chkFields, c => c.Checked).Length;
            pc.SetValue = i => progressBar.Value = i;
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            PrintConfig pc = CheckedConfig(false);
            StartProgress(pc);
            if (!pc.ReadConfig())
            {
                MessageBox.Show("读取失败");
                return;
            }
            // Values map back by index, so the boxes of unchecked parameters are left untouched.
            string[] values = { pc.SerialNum, pc.PD, pc.Website, pc.Brand, pc.Model, pc.BluetoothName, pc.Password, pc.PasswordEnable, pc.BluetoothEnable, pc.Multiple, pc.WeChat, pc.Blackness, pc.Quality };
            for (int i = 0; i < values.Length; i++)
                if (chkFields[i].Checked)
                    txtFields[i].Text = values[i];
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            PrintConfig NewPC = CheckedConfig(true);
            PrintConfig pc = new PrintConfig();
            StartProgress(pc);
            // The write rewrites NewPC.SerialNum, which is why the box is refreshed after it, even
            // when the write failed.
            bool result = pc.WriteConfig(NewPC, chkSave.Checked, (projectType)cmbType.SelectedItem);
            // 显示实际发送的纯数字序列号
            if (chkFields[0].Checked)
                txtFields[0].Text = NewPC.SerialNum;
            if (!result)
                MessageBox.Show("写入失败");
        }

        /// <summary>
        /// 设备变化时重新连接打印机
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // ScanUDisk is true only for a device-change message carrying the nodes-changed code;
            // every message still goes on to base.WndProc.
            if (USBMonitor.ScanUDisk(ref m))
            {
                ShowDevice();
            }
            base.WndProc(ref m);
        }
    }
}
