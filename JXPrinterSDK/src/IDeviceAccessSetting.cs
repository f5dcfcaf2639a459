namespace JXPrinterSDK
{
  /// <summary>
  /// The parameters of one kind of device access, such as a port name or a file path.
  /// </summary>
  public interface IDeviceAccessSetting
  {
  }
}
