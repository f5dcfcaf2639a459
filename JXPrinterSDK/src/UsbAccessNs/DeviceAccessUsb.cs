using System;
using System.Runtime.InteropServices;

namespace JXPrinterSDK.UsbAccessNs
{
  /// <summary>
  /// Device access over USB through libusb-1.0: interface 0, bulk OUT endpoint 0x01 and bulk IN
  /// endpoint 0x81. SetDevice must be called before OpenDevice.
  /// </summary>
  public class DeviceAccessUsb : IDeviceAccess
  {
    const string LibUsb = "libusb-1.0";
    const byte EndpointOut = 0x01;
    const byte EndpointIn = 0x81;

    [DllImport(LibUsb)]
    static extern int libusb_init(out IntPtr context);
    [DllImport(LibUsb)]
    static extern void libusb_exit(IntPtr context);
    [DllImport(LibUsb)]
    static extern IntPtr libusb_open_device_with_vid_pid(IntPtr context, ushort vendorId, ushort productId);
    [DllImport(LibUsb)]
    static extern int libusb_claim_interface(IntPtr handle, int interfaceNumber);
    [DllImport(LibUsb)]
    static extern int libusb_release_interface(IntPtr handle, int interfaceNumber);
    [DllImport(LibUsb)]
    static extern void libusb_close(IntPtr handle);
    [DllImport(LibUsb)]
    static extern int libusb_bulk_transfer(IntPtr handle, byte endpoint, byte[] data, int length, out int transferred, uint timeout);

    IntPtr _context = IntPtr.Zero;
    IntPtr _handle = IntPtr.Zero;
    UsbSetting _usbSetting;

    public bool CloseDevice()
    {
      if (_handle != IntPtr.Zero)
      {
        libusb_release_interface(_handle, 0);
        libusb_close(_handle);
        _handle = IntPtr.Zero;
      }
      if (_context != IntPtr.Zero)
      {
        libusb_exit(_context);
        _context = IntPtr.Zero;
      }
      return true;
    }

    public void DiscardBufferedData()
    {
      byte[] data;
      // Reads with a short timeout until the IN endpoint has nothing left.
      while (ReadData(out data, 64, 1) > 0)
      {
      }
    }

    public bool IsDeviceOpened()
    {
      return _handle != IntPtr.Zero;
    }

    public bool OpenDevice()
    {
      try
      {
        if (_usbSetting == null) throw new Exception("USB Setting is not set!");
        // Closes any device already open so repeated opens do not leave the old one held.
        CloseDevice();
        if (libusb_init(out _context) != 0) throw new Exception("libusb could not start!");
        _handle = libusb_open_device_with_vid_pid(_context, (ushort)_usbSetting.Vid, (ushort)_usbSetting.Pid);
        if (_handle == IntPtr.Zero || libusb_claim_interface(_handle, 0) != 0)
          throw new Exception("USB printer is not found!");
      }
      catch (Exception)
      {
        CloseDevice();
        return false;
      }
      return true;
    }

    public int ReadData(out byte[] data, int countExp, int timeOut)
    {
      // -1 is returned when the device is closed or the transfer fails, including on timeout.
      data = new byte[countExp];
      int count;
      if (_handle == IntPtr.Zero || libusb_bulk_transfer(_handle, EndpointIn, data, countExp, out count, (uint)timeOut) != 0)
        return -1;
      return count;
    }

    public void SetDevice(IDeviceAccessSetting setting)
    {
      _usbSetting = setting as UsbSetting;
      if (_usbSetting == null)
      {
        throw new Exception("Argument is not correct. Type of settting should be UsbSetting");
      }
    }

    public bool WriteData(byte[] data, int count, int timeOut)
    {
      int sent;
      if (_handle == IntPtr.Zero)
        return false;
      return libusb_bulk_transfer(_handle, EndpointOut, data, count, out sent, (uint)timeOut) == 0 && sent == count;
    }
  }
}
