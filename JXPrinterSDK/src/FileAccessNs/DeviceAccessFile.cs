/*
 * Lets the printer commands write into a file instead of a device. SetDevice takes the path from a
 * FileSetting, OpenDevice creates the file and keeps its stream in _fileStream, and WriteData and
 * ReadData use that stream. _fileStream being null is what marks the device as closed, so
 * SetDevice must come before OpenDevice.
 */
using System;
using System.IO;

namespace JXPrinterSDK.FileAccessNs
{
  public class DeviceAccessFile : IDeviceAccess
  {
    private FileStream _fileStream = null;
    private string _filePath;

    public bool CloseDevice()
    {
      if (_fileStream == null) return true;
      _fileStream.Close();
      _fileStream = null;
      return true;
    }

    public void DiscardBufferedData()
    {
      if (_fileStream == null) return;
      // Reads and drops at most 128 bytes from the stream's current position; nothing else is
      // cleared.
      byte[] buffer = new byte[128];
      _fileStream.Read(buffer, 0, 128);
    }

    public bool IsDeviceOpened()
    {
      return _fileStream != null;
    }

    public bool OpenDevice()
    {
      try
      {
        // Closes any file already open so repeated opens do not leave the old one held.
        CloseDevice();
        // Create empties an existing file, so each capture holds only what this open writes.
        _fileStream = new FileStream(_filePath, FileMode.Create);
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    public int ReadData(out byte[] data, int countExp, int timeOut)
    {
      // data is allocated before the check, so the caller gets a zeroed array of countExp bytes
      // even when -1 is returned.
      data = new byte[countExp];
      if (_fileStream == null) return -1;
      if (_fileStream.CanTimeout)
      {
        _fileStream.ReadTimeout = timeOut;
      }
      return _fileStream.Read(data, 0, countExp);
    }

    public void SetDevice(IDeviceAccessSetting setting)
    {
      FileSetting fileSetting = setting as FileSetting;
      if (fileSetting == null)
      {
        throw new Exception("Argument is not correct. Type of settting should be FileSetting instance");
      }
      _filePath = fileSetting.FilePath;
    }

    public bool WriteData(byte[] data, int count, int timeOut)
    {
      try
      {
        // Any exception here, including the one raised when no file is open, makes the method
        // return false.
        if (_fileStream.CanTimeout)
        {
          _fileStream.WriteTimeout = timeOut;
        }
        _fileStream.Write(data, 0, count);
        return true;
      }
      catch
      {
        return false;
      }
    }
  }
}
