/*
 * Holds a printer's configuration as nullable strings and moves it over USB through
 * USBMonitor.WriteRead, one field per request. Each field has a fixed id byte placed in a
 * four-byte command whose last byte selects the operation: reads end with 0x52 and writes with
 * 0x57, and a separate 0x53 command stores the parameters. ReadConfig() fills only the fields that
 * are already non-null. WriteConfig sends only the non-null fields of another instance, optionally
 * saves, then sends a fixed restart command and waits. Both report progress by calling SetValue
 * with a running count, and both turn any exception into a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TestUSBConnnect
{
    /// <summary>
    /// A null field means "not requested": the same instance serves as the list of fields to read,
    /// and an instance passed to WriteConfig as NewPC serves as the list of fields to write.
    /// </summary>
    public class PrintConfig
    {
        /// <summary>
        /// 序列号
        /// 11位的序列号 用于X301使用 X301新机器需要写入序列号 
        /// 且写入12位的序列号之后才能打印 否则打出的是黑块
        /// </summary>
        string serialNum;
        /// <summary>
        /// Some fields travel as encoded text: serial number, production date, website, brand,
        /// model, Bluetooth name and password. The flag-like fields from PasswordEnable to Quality
        /// travel as a single byte, held here as its decimal string, for example byte 1 as "1".
        /// Setters accept any string; flag text is only parsed when WriteConfig sends it.
        /// </summary>
        public string SerialNum { get => serialNum; set => serialNum = value; }
        /// <summary>
        /// 生产日期 打印俩截
        /// </summary>
        string pd;
        public string PD { get => pd; set => pd = value; }
        /// <summary>
        /// 下截厂家网址
        /// </summary>
        string website;
        public string Website { get => website; set => website = value; }
        /// <summary>
        /// 品牌 打印上截
        /// </summary>
        string brand;
        public string Brand { get => brand; set => brand = value; }
        /// <summary>
        /// 型号 打印上截
        /// </summary>
        string model;
        public string Model { get => model; set => model = value; }
        /// <summary>
        /// 蓝牙名称
        /// </summary>
        string bluetoothName;
        public string BluetoothName { get => bluetoothName; set => bluetoothName = value; }
        /// <summary>
        /// 密码
        /// </summary>
        string password;
        public string Password { get => password; set => password = value; }
        /// <summary>
        /// 密码使能
        /// </summary>
        string passwordEnable;
        public string PasswordEnable { get => passwordEnable; set => passwordEnable = value; }
        /// <summary>
        /// 蓝牙使能
        /// </summary>
        string bluetoothEnable;
        public string BluetoothEnable { get => bluetoothEnable; set => bluetoothEnable = value; }
        /// <summary>
        /// 一对多
        /// </summary>
        string multiple;
        public string Multiple { get => multiple; set => multiple = value; }
        /// <summary>
        /// 是否支持微信打印
        /// </summary>
        string weChat;
        public string WeChat { get => weChat; set => weChat = value; }
        /// <summary>
        /// 黑度
        /// </summary>
        string blackness;
        public string Blackness { get => blackness; set => blackness = value; }
        /// <summary>
        /// 引纸算法
        /// </summary>
        string quality;
        public string Quality { get => quality; set => quality = value; }
        /// <summary>
        /// 这个事件触发就进度条加一
        /// </summary>
        public Action<int> SetValue = null;
        /// <summary>
        /// 查询打印机配置信息
        /// </summary>
        /// <returns>结果</returns>
        public bool ReadConfig(projectType pt)
        {
            // Reads the serial number and production date whatever the current field values are,
            // and stops with false at the first null reply.
            try
            {
                // Counts completed reads, so SetValue receives 1 after the serial number and 2
                // after the production date.
                int sumBar = 0;
                byte[] sendBytes = new byte[] { 0x10, 0x02, 0x01, 0x52 };
                // Asks for a 32-byte reply; a null reply is treated as a failed read.
                byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                if (recBytes != null)
                {
                    // The text is taken from the reply by USBMonitor.OperationByte with 5 as its
                    // second argument; every text field read uses this same call.
                    this.SerialNum = USBMonitor.OperationByte(recBytes, 5);
                }
                else
                { return false; }
                if (SetValue != null)
                {
                    SetValue(++sumBar);
                }
                // Same frame as the serial number read, with field id 0x02 in the third byte.
                sendBytes = new byte[] { 0x10, 0x02, 0x02, 0x52 };
                recBytes = USBMonitor.WriteRead(sendBytes, 32);
                if (recBytes != null)
                {
                    this.PD = USBMonitor.OperationByte(recBytes, 5);
                }
                else
                { return false; }
                if (SetValue != null)
                {
                    SetValue(++sumBar);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, including one thrown by the SetValue callback, ends the read with
                // false; a field already filled keeps its new value.
                return false;
            }
        }

        /// <summary>
        /// Queries only the fields that are non-null on entry, in a fixed order, and replaces each
        /// with the printer's value, so a caller requests a field by giving it any non-null
        /// placeholder. Returns false at the first null reply, leaving earlier fields updated and
        /// later ones unchanged.
        /// </summary>
        public bool ReadConfig()
        {
            try
            {
                // sumBar counts only the fields actually queried, so with just Brand and Model
                // set, SetValue gets 1 and then 2, not 4 and 5.
                int sumBar = 0;
                #region 序列号
                if (SerialNum != null)
                {
                    // Read layout: 0x10 0x02, field id, 0x52. The ids used in order are 0x01–0x05,
                    // 0x0B, 0x0C, 0x0D, 0x10, 0x11, 0x12, 0x15 and 0x16, the same ids WriteConfig
                    // uses.
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x01, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.SerialNum = USBMonitor.OperationByte(recBytes, 5);
                        // Progress is reported only inside the success branch, after the field has
                        // been replaced.
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 生产日期
                if (PD != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x02, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.PD = USBMonitor.OperationByte(recBytes, 5);
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 网址
                if (Website != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x03, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.Website = USBMonitor.OperationByte(recBytes, 5);
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 品牌
                if (Brand != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x04, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.Brand = USBMonitor.OperationByte(recBytes, 5);
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 型号
                if (Model != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x05, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.Model = USBMonitor.OperationByte(recBytes, 5);
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 蓝牙名称
                if (BluetoothName != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x0B, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.BluetoothName = USBMonitor.OperationByte(recBytes, 5);
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 密码
                if (Password != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x0C, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.Password = USBMonitor.OperationByte(recBytes, 5);
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 密码使能
                if (PasswordEnable != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x0D, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        // Flag fields are the single byte at index 5 of the reply, stored as its
                        // decimal text so WriteConfig can parse it back with Convert.ToByte; byte
                        // 0 becomes "0". A reply shorter than six bytes throws here and ends in
                        // false through the catch.
                        this.PasswordEnable = recBytes[5].ToString();
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 蓝牙使能
                if (BluetoothEnable != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x10, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.BluetoothEnable = recBytes[5].ToString();
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 一对多
                if (Multiple != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x11, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.Multiple = recBytes[5].ToString();
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 微信
                if (WeChat != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x12, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.WeChat = recBytes[5].ToString();
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 黑度
                if (Blackness != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x15, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.Blackness = recBytes[5].ToString();
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                #region 质量
                if (Quality != null)
                {
                    byte[] sendBytes = new byte[] { 0x10, 0x02, 0x16, 0x52 };
                    byte[] recBytes = USBMonitor.WriteRead(sendBytes, 32);
                    if (recBytes != null)
                    {
                        this.Quality = recBytes[5].ToString();
                        if (SetValue != null)
                        {
                            SetValue(++sumBar);
                        }
                    }
                    else
                    { return false; }
                }
                #endregion
                // Reached when every requested field got a reply; fields left null were never
                // sent.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="NewPC">要写入的配置</param>
        /// <param name="save">是否需要保存参数</param>
        /// <returns>结果</returns>
        public bool WriteConfig(PrintConfig NewPC, bool save, projectType pt)
        {
            // Writes NewPC's non-null fields in the same order as the reads, each as its own
            // command. The first 0xFF status shows a message box and returns false. Fields written
            // before it stay written on the printer, and the save and restart are skipped.
            try
            {
                int sumBar = 0;
                #region 序列号
                if (NewPC.SerialNum != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x01, 0x57 };
                    // Strips every non-digit, so "AB-123 45" becomes "12345". The stripped value
                    // is written back into NewPC.SerialNum, so the caller's object changes even if
                    // the write later fails.
                    NewPC.SerialNum = System.Text.RegularExpressions.Regex.Replace(NewPC.SerialNum, "[^0-9]+", "");
                    //类似类型转换 参数2 字符串 
                    byte[] tem = Encoding.GetEncoding("GB2312").GetBytes(NewPC.SerialNum);
                    // For X301 the payload is padded toward 12 bytes from the padding array.
                    // Because the serial number now holds only digits, its character count equals
                    // its byte count.
                    if (pt == projectType.X301)
                    {
                        //为了兼容X301必须11位的
                        byte[] padding = new byte[] { 0x0D, 0x0A, 0x0D, 0x0A, 0x0D, 0x0A, 0x0D, 0x0A };
                        if (NewPC.SerialNum.Length < 12)
                        {
                            List<byte> temB = new List<byte>();
                            temB.AddRange(tem);
                            // Example: an 11-digit serial number takes 1 padding byte and gives 12
                            // bytes. A 3-digit one asks for 9, but the array holds only 8, giving
                            // 11 bytes. A serial number of 12 or more digits is sent unpadded.
                            temB.AddRange(padding.Take(12 - NewPC.SerialNum.Length));
                            tem = temB.ToArray();
                        }
                    }

                    // The length byte precedes the payload. Convert.ToByte throws
                    // OverflowException above 255 bytes, which the catch turns into false before
                    // anything is sent for this field.
                    byte num = Convert.ToByte(tem.Length);
                    //使用list模拟栈操作
                    List<byte> ByteData = new List<byte>();
                    // Frame is the 4-byte header, 1 length byte, then the payload. For Brand "ABC"
                    // that is 10 02 04 57 03 followed by the three encoded bytes, 8 bytes in all.
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.AddRange(tem);
                    byte[] WriteData = ByteData.ToArray();
                    // Write replies are read as 8 bytes and only index 4 is checked, where 0xFF
                    // marks a refused write. A null or shorter reply throws on indexing and ends
                    // in false through the catch, with no message box.
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("序列号设置失败");
                        return false;
                    }
                    // As in the reads, progress counts only the fields actually written.
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 生产日期
                if (NewPC.PD != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x02, 0x57 };
                    // Production date, website, brand, model, Bluetooth name and password all use
                    // this GB2312 encoding and length-prefixed frame, without the digit filter or
                    // padding.
                    byte[] tem = Encoding.GetEncoding("GB2312").GetBytes(NewPC.PD);
                    byte num = Convert.ToByte(tem.Length);
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.AddRange(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("生产日期设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 网址
                if (NewPC.Website != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x03, 0x57 };
                    byte[] tem = Encoding.GetEncoding("GB2312").GetBytes(NewPC.Website);
                    byte num = Convert.ToByte(tem.Length);
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.AddRange(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("网址设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 品牌
                if (NewPC.Brand != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x04, 0x57 };
                    byte[] tem = Encoding.GetEncoding("GB2312").GetBytes(NewPC.Brand);
                    byte num = Convert.ToByte(tem.Length);
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.AddRange(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("品牌设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 型号
                if (NewPC.Model != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x05, 0x57 };
                    byte[] tem = Encoding.GetEncoding("GB2312").GetBytes(NewPC.Model);
                    byte num = Convert.ToByte(tem.Length);
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.AddRange(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("型号设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 蓝牙名称
                if (NewPC.BluetoothName != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x0B, 0x57 };
                    byte[] tem = Encoding.GetEncoding("GB2312").GetBytes(NewPC.BluetoothName);
                    byte num = Convert.ToByte(tem.Length);
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.AddRange(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("蓝牙名称设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 密码
                if (NewPC.Password != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x0C, 0x57 };
                    byte[] tem = Encoding.GetEncoding("GB2312").GetBytes(NewPC.Password);
                    byte num = Convert.ToByte(tem.Length);
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.AddRange(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("密码设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 密码使能
                if (NewPC.PasswordEnable != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x0D, 0x57 };
                    // Flag fields send exactly one data byte, so the length byte is fixed at 1.
                    // The text must parse as a decimal from 0 to 255, for example "1" gives 0x01;
                    // anything else throws and yields false.
                    byte tem = Convert.ToByte(NewPC.PasswordEnable);
                    byte num = 0x01;
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.Add(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("密码使能设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 蓝牙使能
                if (NewPC.BluetoothEnable != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x10, 0x57 };
                    byte tem = Convert.ToByte(NewPC.BluetoothEnable);
                    byte num = 0x01;
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.Add(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("后缀使能设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 一对多
                if (NewPC.Multiple != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x11, 0x57 };
                    byte tem = Convert.ToByte(NewPC.Multiple);
                    byte num = 0x01;
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.Add(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("一对多设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 微信
                if (NewPC.WeChat != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x12, 0x57 };
                    byte tem = Convert.ToByte(NewPC.WeChat);
                    byte num = 0x01;
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.Add(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("微信支持设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 黑度
                if (NewPC.Blackness != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x15, 0x57 };
                    byte tem = Convert.ToByte(NewPC.Blackness);
                    byte num = 0x01;
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.Add(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("黑度设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 质量
                if (NewPC.Quality != null)
                {
                    byte[] type = new byte[] { 0x10, 0x02, 0x16, 0x57 };
                    byte tem = Convert.ToByte(NewPC.Quality);
                    byte num = 0x01;
                    List<byte> ByteData = new List<byte>();
                    ByteData.AddRange(type);
                    ByteData.Add(num);
                    ByteData.Add(tem);
                    byte[] WriteData = ByteData.ToArray();
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("质量设置失败");
                        return false;
                    }
                    if (SetValue != null)
                    {
                        SetValue(++sumBar);
                    }
                }
                #endregion
                #region 是否保存参数
                // The save command carries no field data. It is sent only when save is true, and
                // only after every field write passed its status check.
                if (save)
                {
                    byte[] WriteData = new byte[] { 0x10, 0x02, 0x00, 0x53 };
                    byte[] Response_Data = USBMonitor.WriteRead(WriteData, 8);
                    if (Response_Data[4] == 0xFF)
                    {
                        System.Windows.Forms.MessageBox.Show("保存失败");
                        return false;
                    }
                }
                #endregion
                //这是重启指令
                USBMonitor.WriteRead(new byte[] { 0x10, 0x03, 0x08, 0x00, 0xFF, 0xFD, 0x3D, 0x2A, 0x9D, 0xE1, 0xAD, 0xF8 }, 3);
                // The restart command before this line is sent whether or not save is set, and its
                // reply is not checked. The 6000 ms sleep blocks the calling thread; on the UI
                // thread the window stops responding for six seconds.
                System.Threading.Thread.Sleep(6000);
                // True means every requested write, and the save if asked for, reported no 0xFF
                // status.
                return true;
            }
            catch (Exception)
            {
                // Exceptions from parsing, length overflow, short replies or the callback all end
                // here.
                return false;
            }
        }
        /// <summary>
        /// Leaves every field null, so ReadConfig() on this instance queries nothing and returns
        /// true. Passed to WriteConfig as NewPC, it writes nothing but still sends the restart and
        /// waits.
        /// </summary>
        public PrintConfig()
        {
        }

        /// <summary>
        /// Sets only the two fields that ReadConfig(projectType) also reads. The rest stay null and
        /// are skipped by both ReadConfig() and WriteConfig.
        /// </summary>
        public PrintConfig(string serialNum, string pd)
        {
            SerialNum = serialNum;
            PD = pd;
        }

        /// <summary>
        /// Passing null for any parameter leaves that field out of both reads and writes.
        /// </summary>
        public PrintConfig(string serialNum, string pd, string website, string brand, string model, string bluetoothName, string password, string passwordEnable, string bluetoothEnable, string multiple, string weChat, string blackness, string quality)
        {
            SerialNum = serialNum;
            PD = pd;
            Website = website;
            Brand = brand;
            Model = model;
            BluetoothName = bluetoothName;
            Password = password;
            PasswordEnable = passwordEnable;
            BluetoothEnable = bluetoothEnable;
            Multiple = multiple;
            WeChat = weChat;
            Blackness = blackness;
            Quality = quality;
        }
    }
}
