namespace JXPrinterSDK
{
  /// <summary>
  /// The channel that printer commands go through: a file, a serial port or USB. SetDevice comes
  /// before OpenDevice.
  /// </summary>
  public interface IDeviceAccess
  {
    bool OpenDevice();

    bool CloseDevice();

    bool IsDeviceOpened();

    /// <summary>
    /// Throws when the setting is not the type that this device access takes.
    /// </summary>
    void SetDevice(IDeviceAccessSetting setting);

    bool WriteData(byte[] data, int count, int timeOut);

    /// <summary>
    /// Returns the count of bytes read into data, or -1 when nothing could be read.
    /// </summary>
    int ReadData(out byte[] data, int countExp, int timeOut);

    void DiscardBufferedData();
  }
}
