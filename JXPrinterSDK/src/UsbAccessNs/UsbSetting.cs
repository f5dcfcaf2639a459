namespace JXPrinterSDK.UsbAccessNs
{
  /// <summary>
  /// Holds the printer's USB vendor and product id; they are fixed once constructed.
  /// </summary>
  public class UsbSetting : IDeviceAccessSetting
  {
    public int Vid { get; private set; }

    public int Pid { get; private set; }

    public UsbSetting(int vid, int pid)
    {
      Vid = vid;
      Pid = pid;
    }
  }
}
