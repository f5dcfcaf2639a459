namespace JXPrinterSDK.FileAccessNs
{
  /// <summary>
  /// Holds the path of the file that commands are written into; it is fixed once constructed.
  /// </summary>
  public class FileSetting : IDeviceAccessSetting
  {
    public string FilePath { get; private set; }

    public FileSetting(string filePath)
    {
      FilePath = filePath;
    }
  }
}
