/*
 * Sends and receives printer data over a serial port built from the SerialPortSetting that
 * SetDevice stored. OpenDevice closes any earlier port and opens a new one with those settings.
 * Reads and writes check that the port is open and set its timeout on each call. Failures come
 * back as false or -1 instead of exceptions, except in SetDevice.
 */
using System;
using System.IO.Ports;

namespace JXPrinterSDK.SerialPortAccessNs
{
  public class DeviceAccessSP : IDeviceAccess
  {
    SerialPort _serialPort;
    SerialPortSetting _serialPortSetting;

    public bool CloseDevice()
    {
      try
      {
        // The closed port object stays in _serialPort, so IsDeviceOpened relies on IsOpen rather
        // than on null.
        if (_serialPort != null)
        {
          _serialPort.Close();
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    public void DiscardBufferedData()
    {
      if (_serialPort == null) return;
      _serialPort.DiscardInBuffer();
    }

    public bool IsDeviceOpened()
    {
      return _serialPort != null && _serialPort.IsOpen;
    }

    public bool OpenDevice()
    {
      try
      {
        // This is thrown inside the try, so a missing setting makes OpenDevice return false.
        if (_serialPortSetting == null) throw new Exception("Serial Port Setting is not set!");
        CloseDevice();
        _serialPort = new SerialPort(_serialPortSetting.PortName, _serialPortSetting.BaudRate, _serialPortSetting.Parity, _serialPortSetting.DataBits, _serialPortSetting.StopBits);
        _serialPort.Open();
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    public int ReadData(out byte[] data, int countExp, int timeOut)
    {
      int count = -1;
      data = new byte[countExp];
      try
      {
        if (_serialPort == null || !_serialPort.IsOpen)
          return count;
        _serialPort.ReadTimeout = timeOut;
        // Returns the bytes read so far, which may be fewer than countExp; a timeout or other
        // exception leaves count at -1.
        count = _serialPort.Read(data, 0, countExp);
      }
      catch (Exception)
      {
      }
      return count;
    }

    public void SetDevice(IDeviceAccessSetting setting)
    {
      _serialPortSetting = setting as SerialPortSetting;
      if (_serialPortSetting == null)
      {
        throw new Exception("Argument is not correct. Type of settting should be SerialPortSetting");
      }
    }

    public bool WriteData(byte[] data, int count, int timeOut)
    {
      try
      {
        if (_serialPort == null || !_serialPort.IsOpen)
          return false;
        _serialPort.WriteTimeout = timeOut;
        _serialPort.Write(data, 0, count);
      }
      catch (Exception)
      {
        // Drops whatever part of the write is still queued, so it is not sent later.
        _serialPort.DiscardOutBuffer();
        return false;
      }

      return true;
    }
  }
}
