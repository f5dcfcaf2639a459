/*
 * Fixes the USB vendor and product ids the tests attach a printer under.
 */
namespace TestUSBConnnect
{
    /// <summary>
    /// 打印机的USB厂商ID和产品ID
    /// </summary>
    static class UpdataBatDevice
    {
        public const int Vid = 0x0483;
        public const int Pid = 0x5720;
    }
}
