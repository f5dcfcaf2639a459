/*
 * Picks a file, serial port or USB channel from the command line and opens it. It then sends a
 * fixed receipt of text, a small image, barcodes and Chinese text through Syvora_esc, and reads up
 * to 32 bytes of reply. Exit code 2 means the arguments did not match, 1 means the channel did not
 * open, and 0 means the run went through, whether or not the printer answered.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using JXPrinterSDK;
using JXPrinterSDK.FileAccessNs;
using JXPrinterSDK.SerialPortAccessNs;
using JXPrinterSDK.UsbAccessNs;

namespace Example
{
  /// <summary>
  /// Sends a short receipt through Syvora_esc to a file, a serial port or a USB printer, then
  /// prints what the printer answered.
  /// </summary>
  class Program
  {
    class DarkAsBlack : IColorChecker
    {
      public bool ColorAsBlack(Color color)
      {
        // GetBrightness is the HSL lightness from 0 to 1, so pure red (255,0,0) gives (1+0)/2 =
        // 0.5 and prints as white, while black gives 0 and prints as a dot.
        return color.GetBrightness() < 0.5f;
      }
    }

    static int Main(string[] args)
    {
      IDeviceAccess device;
      if (args.Length == 2 && args[0] == "file")
      {
        device = new DeviceAccessFile();
        device.SetDevice(new FileSetting(args[1]));
      }
      else if (args.Length == 2 && args[0] == "serial")
      {
        device = new DeviceAccessSP();
        device.SetDevice(new SerialPortSetting(args[1]));
      }
      else if (args.Length == 3 && args[0] == "usb")
      {
        device = new DeviceAccessUsb();
        // Both ids are parsed as bare hex without a 0x prefix, so "1a2b" gives 6699; int.Parse
        // throws on text that is not hex.
        device.SetDevice(new UsbSetting(int.Parse(args[1], NumberStyles.HexNumber), int.Parse(args[2], NumberStyles.HexNumber)));
      }
      else
      {
        Console.WriteLine("usage: Example.exe file PATH | serial PORT | usb VID PID (hex)");
        return 2;
      }
      if (!device.OpenDevice())
      {
        Console.WriteLine("The printer did not open.");
        return 1;
      }

      Syvora_esc esc = new Syvora_esc();
      esc.SetDeviceAccess(device);
      esc.esc_reset();
      esc.esc_align(1);
      esc.esc_bold(true);
      esc.esc_character_size(22);
      esc.esc_print_text("RECEIPT");
      esc.esc_print_formfeed();
      esc.esc_character_size(0);
      esc.esc_bold(false);
      esc.esc_align(0);
      // Positions must rise strictly; a repeat or a drop makes the call return false and send
      // nothing, so the tabs in the next line would then not move.
      esc.esc_horizontal_tab_position(new int[] { 8, 20 });
      esc.esc_print_text("Tea\t1\t3.50");
      esc.esc_print_formfeed();
      esc.esc_underline(1);
      esc.esc_print_text("Total 3.50");
      esc.esc_underline(0);
      esc.esc_print_formfeed_row(1);
      using (Bitmap bitmap = new Bitmap(16, 16))
      {
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          graphics.Clear(Color.White);
          graphics.DrawRectangle(Pens.Black, 2, 2, 11, 11);
        }
        esc.esc_bitmap_mode(0, bitmap, new DarkAsBlack());
      }
      // The bitmap command first sets line spacing to 0, so the default line height is restored
      // here before more text.
      esc.esc_default_line_height();
      esc.esc_barcode_1d(2, 0, 2, 60, 73, "12345678");
      esc.esc_print_barcode_2d(0, "https://example.com");
      esc.esc_chinese_mode(true);
      esc.esc_chinese_character_mode(8);
      // The printer takes Chinese text in GB2312, whatever the machine's own code page.
      esc.esc_write_bytes(Encoding.GetEncoding("GB2312").GetBytes("谢谢惠顾"));
      esc.esc_chinese_mode(false);
      esc.esc_print_formfeed(48);

      byte[] reply = new byte[32];
      if (esc.esc_read(reply))
        Console.WriteLine("The printer answered: " + BitConverter.ToString(reply));
      else
        Console.WriteLine("The printer answered nothing.");
      device.CloseDevice();
      return 0;
    }
  }
}
