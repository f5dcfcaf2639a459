using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using JXPrinterSDK.UsbAccessNs;
using JXPrinterSDK;

namespace TestUSBConnnect
{
    class USBMonitor
    {
        /// <summary>
        /// 监视Windows消息
        /// </summary>
        public const int WM_DEVICECHANGE = 537;
        /// <summary>
        /// 更改配置对话框已取消的消息
        /// </summary>
        public const int DBT_CONFIGCHANGECANCELED = 25;
        /// <summary>
        /// 设备已连接
        /// </summary>
        public const int DBT_DEVICEARRIVAL = 32768;
        /// <summary>
        /// 请示删除一个设备或驱动器
        /// </summary>
        public const int DBT_DEVICEQUERYREMOVE = 32769;
        /// <summary>
        /// 删除的请求被拒绝
        /// </summary>
        public const int DBT_DEVICEQUERYREMOVEFAILED = 32770;
        /// <summary>
        /// 设备或媒体即将被删除。不能被否决
        /// </summary>
        public const int DBT_DEVICEREMOVEPENDING = 32771;
        /// <summary>
        ///／设备或媒体已经被删除
        /// </summary>
        public const int DBT_DEVICEREMOVECOMPLETE = 32772;
        /// <summary>
        ///　指定了设备的请示更改指定的设备或驱动器的物理格式
        /// </summary>
        public const int DBT_DEVICETYPESPECIFIC = 32773;
        /// <summary>
        /// //　自定义事件发生
        /// </summary>
        public const int DBT_CUSTOMEVENT = 32774;
        /// <summary>
        /// //　设备类型改变
        /// </summary>
        public const int DBT_DEVNODES_CHANGED = 7;
        /// <summary>
        /// //　设备树情况下，检查关注
        /// </summary>
        public const int DBT_QUERYCHANGECONFIG = 23;
        /// <summary>
        /// //　配置发生改变
        /// </summary>
        public const int DBT_CONFIGCHANGED = 24;
        /// <summary>
        /// //　用户自定义消息
        /// </summary>
        public const int DBT_USERDEFINED = 65535;
        
        //USB设备s
        public static IDeviceAccess MyUsbDevice;
        public static IDeviceAccessSetting MyUsbDeviceFinder;

        /// <summary>
        /// 扫描U盘设备。
        /// </summary>
        /// <param name="m">接收到的消息</param>
        /// <returns>，TRUE表示有U盘设备。否则应返回FALSE。</returns>
        public static bool ScanUDisk(ref Message m)
        {
            Console.WriteLine(
                string.Format("Windows Message:HWnd = {0} \u00A0LParam = {1} \u00A0Msg = {2} \u00A0Result = {3} \u00A0WParam = {4}",
                m.HWnd, 
                m.LParam, 
                m.Msg, 
                m.Result, 
                m.WParam));
            // Messages other than WM_DEVICECHANGE (537) are only logged and yield false, so the
            // caller can still pass them on to its normal handling.
            if (m.Msg == WM_DEVICECHANGE)
            {
                int WParam = m.WParam.ToInt32();
                // Only a wParam equal to DBT_DEVNODES_CHANGED (7) triggers a reconnect; every
                // other device-change code falls through and the method returns false.
                switch (WParam)
                {
                    case DBT_DEVNODES_CHANGED:
                        // The device is reopened from scratch on each such message; CheckDevice
                        // closes a handle that was already open first.
                        CheckDevice();
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="writebuffer">需要写入的数据</param>
        /// <returns>成功时：1表示写入。</returns>
        public static int WriteData(byte[] writebuffer)
        {
            // A null device counts as a failed write. The whole buffer is sent with a 300 ms
            // timeout, and the result is 1 or 0 rather than a byte count.
            if ((null != MyUsbDevice) && (MyUsbDevice.WriteData(writebuffer, writebuffer.Length, 300)))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="length">读取长度</param>
        /// <param name="readlength">实际读到长度数</param>
        /// <returns>读到的数据</returns>
        public static byte[] ReadData(int length, out int readlength)
        {
            byte[] readbuffer = new byte[length];
            readlength = 0;
            if (null != MyUsbDevice)
            {
                // The out parameter replaces the preallocated array, so the returned buffer is
                // whatever the SDK hands back, trimmed below when data arrived.
                readlength = MyUsbDevice.ReadData(out readbuffer, readbuffer.Length, 300);
                if (readlength > 0)
                {
                    // Trimming to readlength means that if 5 bytes arrive for length 64, the
                    // caller gets a 5-byte array, not 64 with trailing zeros.
                    readbuffer = readbuffer.Take(readlength).ToArray();
                }
            }
            return readbuffer;
        }

        /// <summary>
        /// 写读数据
        /// </summary>
        /// <param name="writebuffer">写入的数据</param>
        /// <param name="length">读取数据长度</param>
        /// <returns>读到的数据</returns>
        public static byte[] WriteRead(byte[] writebuffer, int length)
        {
            // Every failure path (no device, failed write, or zero bytes read) returns null, so
            // callers must null-check rather than test the length.
            if (null != MyUsbDevice)
            {
                if (WriteData(writebuffer) > 0)
                {
                    int readlength = 0;
                    byte[] readbuffer = ReadData(length, out readlength);
                    if (readlength > 0)
                    {
                        return readbuffer;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// 把读出来的字符串转化成自己
        /// </summary>
        /// <param name="readbuffer">读取的字符串</param>
        /// <param name="start">开始</param>
        /// <returns>转化后的数据</returns>
        public static string OperationByte(byte[] readbuffer, int start)
        {
            // Skipping the first start bytes drops any leading reply header before decoding; a
            // start past the end yields an empty string.
            readbuffer = readbuffer.Skip(start).ToArray();
            return System.Text.Encoding.GetEncoding("GB2312").GetString(readbuffer);
        }

        /// <summary>
        /// 检查设备
        /// 用设备的两个属性来过滤。
        /// </summary>
        public static void CheckDevice()
        {
            // Both static fields are reassigned before opening, so a failed open or an exception
            // leaves MyUsbDevice null, and later reads and writes become no-ops. An open device is
            // closed first so that it is not left held.
            if (null != MyUsbDevice)
            {
                MyUsbDevice.CloseDevice();
            }
            MyUsbDevice = new DeviceAccessUsb();
            // The device is matched only by the vendor and product IDs held in UpdataBatDevice.
            MyUsbDeviceFinder = new UsbSetting(UpdataBatDevice.Vid, UpdataBatDevice.Pid);
            try
            {
                MyUsbDevice.SetDevice(MyUsbDeviceFinder);
                if (!MyUsbDevice.OpenDevice())
                {
                    MyUsbDevice = null;
                }
            }
            catch (Exception)
            {
                MyUsbDevice = null;
            }
        }
    }
}
