/*
 * Tests for USB printer access. Each test sets two environment variables to attach a printer with
 * given vendor:product ids and an output folder, then builds a DeviceAccessUsb for those ids. One
 * test prints through Syvora_esc and checks both the reply and the written file. The other checks
 * that unmatched or missing ids fail to open, and that reads and writes then fail.
 */
using System;
using System.IO;
using JXPrinterSDK;
using JXPrinterSDK.UsbAccessNs;
using Xunit;

namespace Tests
{
  /// <summary>
  /// USB access on the libusb stand-in in stubs/, attached as STUB_USB_ID says.
  /// </summary>
  public class UsbTests
  {
    /// <summary>
    /// Attaches a printer with the given ids whose files go to a new folder, and returns it.
    /// </summary>
    public static string AttachPrinter(string ids)
    {
      // A random folder name keeps each call's output apart from earlier calls.
      string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(dir);
      Environment.SetEnvironmentVariable("STUB_PRINTER_DIR", dir);
      // The tests pair "0483:5720" with 0x0483 and 0x5720, so the ids are hex vendor and product
      // joined by a colon.
      Environment.SetEnvironmentVariable("STUB_USB_ID", ids);
      return dir;
    }

    static DeviceAccessUsb Usb(int vid, int pid)
    {
      DeviceAccessUsb usb = new DeviceAccessUsb();
      usb.SetDevice(new UsbSetting(vid, pid));
      return usb;
    }

    [Fact]
    public void UsbAccessPrintsAndReadsTheAnswer()
    {
      string dir = AttachPrinter("0483:5720");
      DeviceAccessUsb usb = Usb(0x0483, 0x5720);
      Assert.True(usb.OpenDevice());
      Syvora_esc esc = new Syvora_esc();
      esc.SetDeviceAccess(usb);
      Assert.True(esc.esc_reset());
      Assert.True(esc.esc_write_bytes(new byte[] { 0x10, 0x02, 0x0D, 0x52 }));
      byte[] reply = new byte[8];
      Assert.True(esc.esc_read(reply));
      Assert.Equal(new byte[] { 0x10, 0x02, 0x0D, 0x52, 1, 0, 0, 0 }, reply);

      // This second query's answer is dropped by the discard, so the read after it gets nothing
      // and returns -1.
      esc.esc_write_bytes(new byte[] { 0x10, 0x02, 0x0D, 0x52 });
      usb.DiscardBufferedData();
      byte[] data;
      Assert.Equal(-1, usb.ReadData(out data, 8, 10));
      Assert.True(usb.CloseDevice());
      // The test expects the file to hold only the reset bytes 1B 40.
      Assert.Equal(new byte[] { 0x1B, 0x40 }, File.ReadAllBytes(Path.Combine(dir, "printed.bin")));
    }

    [Fact]
    public void UsbAccessOpensOnlyTheAttachedPrinter()
    {
      AttachPrinter("0483:5720");
      Assert.False(Usb(0x0483, 0x5721).OpenDevice());
      Assert.False(new DeviceAccessUsb().OpenDevice());
      AttachPrinter("");
      DeviceAccessUsb usb = Usb(0x0483, 0x5720);
      Assert.False(usb.OpenDevice());
      Assert.False(usb.IsDeviceOpened());
      byte[] data;
      Assert.Equal(-1, usb.ReadData(out data, 8, 10));
      // Even a failed read returns a buffer of the requested length, and the write then reuses it.
      Assert.Equal(8, data.Length);
      Assert.False(usb.WriteData(data, 8, 10));
    }
  }
}
