/*
 * Checks the exact bytes Syvora_esc writes by capturing them into a temporary file. It also checks
 * serial reads and writes over a socat pseudo-terminal pair shared by the whole class. Test
 * parallelization is off so two tests never use the pair at once. Refusal tests check both the
 * false returns and that nothing reached the file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using JXPrinterSDK;
using JXPrinterSDK.FileAccessNs;
using JXPrinterSDK.SerialPortAccessNs;
using JXPrinterSDK.UsbAccessNs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  /// <summary>
  /// The bytes that Syvora_esc's commands put on a file or a serial line.
  /// </summary>
  public class LibraryTests : IClassFixture<LibraryTests.PtyPair>
  {
    /// <summary>
    /// socat's pseudo-terminal pair: what is written to A is read at B, the printer's side.
    /// </summary>
    public class PtyPair : IDisposable
    {
      readonly Process _socat;
      public readonly string A, B;

      public PtyPair()
      {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        A = Path.Combine(dir, "A");
        B = Path.Combine(dir, "B");
        _socat = Process.Start("socat", "pty,raw,echo=0,link=" + A + " pty,raw,echo=0,link=" + B);
        // Waits up to 50 × 100 ms = 5 s for both links to appear; if they never do, the assertion
        // in OpenSerial fails instead.
        for (int i = 0; i < 50 && !(File.Exists(A) && File.Exists(B)); ++i) Thread.Sleep(100);
      }

      public void Dispose()
      {
        _socat.Kill();
      }
    }

    class BlackOnly : IColorChecker
    {
      public bool ColorAsBlack(Color color)
      {
        // Only an exact ARGB match with Color.Black counts, so pixels that were never set do not
        // print.
        return color.ToArgb() == Color.Black.ToArgb();
      }
    }

    readonly PtyPair _pty;

    public LibraryTests(PtyPair pty)
    {
      _pty = pty;
    }

    static byte[] Bytes(params int[] values)
    {
      // Each int is cast to byte, keeping only its low 8 bits.
      return values.Select(v => (byte)v).ToArray();
    }

    /// <summary>
    /// Runs the commands on a Syvora_esc that writes into a new file, and returns the file.
    /// </summary>
    static byte[] Printed(Action<Syvora_esc> commands)
    {
      // GetTempFileName creates an empty file, so each capture starts from nothing.
      string path = Path.GetTempFileName();
      DeviceAccessFile file = new DeviceAccessFile();
      file.SetDevice(new FileSetting(path));
      Assert.True(file.OpenDevice());
      Syvora_esc esc = new Syvora_esc();
      esc.SetDeviceAccess(file);
      commands(esc);
      file.CloseDevice();
      return File.ReadAllBytes(path);
    }

    DeviceAccessSP OpenSerial(string port)
    {
      DeviceAccessSP serial = new DeviceAccessSP();
      serial.SetDevice(new SerialPortSetting(port));
      Assert.True(serial.OpenDevice());
      return serial;
    }

    [Fact]
    public void FormattedTextCommands()
    {
      byte[] printed = Printed(esc =>
      {
        esc.esc_reset(); esc.esc_bold(true); esc.esc_underline(50); esc.esc_align(49); esc.esc_font(2);
        esc.esc_character_size(22); esc.esc_print_mode(8); esc.esc_rotate(51); esc.esc_black_white_reverse(true);
        esc.esc_right_space(4); esc.esc_character_code_page(30); esc.esc_national_character_set(3);
        esc.esc_print_text("Hi"); esc.esc_print_formfeed(); esc.esc_print_formfeed(24);
        esc.esc_print_formfeed_row(2); esc.esc_print_enter();
      });
      // Traced mappings: underline 50 goes out as 2, align 49 as 1, rotate 51 as 3 and character
      // size 22 as 0x11. Text goes out raw with no terminator. The plain formfeed adds 0x0A, and
      // the one with an amount adds 0x1B 0x4A and then the amount.
      Assert.Equal(Bytes(0x1B, 0x40, 0x1B, 0x45, 1, 0x1B, 0x2D, 2, 0x1B, 0x61, 1, 0x1B, 0x4D, 2,
        0x1D, 0x21, 0x11, 0x1B, 0x21, 8, 0x1B, 0x56, 3, 0x1D, 0x42, 1,
        0x1B, 0x20, 4, 0x1B, 0x74, 30, 0x1B, 0x52, 3,
        0x48, 0x69, 0x0A, 0x1B, 0x4A, 24,
        0x1B, 0x64, 2, 0x0D), printed);
    }

    [Fact]
    public void PageLayoutCommands()
    {
      byte[] printed = Printed(esc =>
      {
        esc.esc_horizontal_tab_position(new[] { 8, 16 }); esc.esc_next_horizontal_tab();
        esc.esc_absolute_print_position(10, 1); esc.esc_relative_print_position(5, 0);
        esc.esc_left_margin(20, 0); esc.esc_print_area_width(0, 2); esc.esc_move_unit(180, 180);
        esc.esc_default_line_height(); esc.esc_line_height(30);
        esc.esc_left_black_label(); esc.esc_print_to_right_black_label(); esc.esc_print_to_label();
      });
      // The tab list ends with a 0 byte; the two-argument position, margin, width and unit
      // commands send both arguments as given, in order.
      Assert.Equal(Bytes(0x1B, 0x44, 8, 16, 0, 0x09,
        0x1B, 0x24, 10, 1, 0x1B, 0x5C, 5, 0,
        0x1D, 0x4C, 20, 0, 0x1D, 0x57, 0, 2, 0x1D, 0x50, 180, 180,
        0x1B, 0x32, 0x1B, 0x33, 30,
        0x0C, 0x0E, 0x1D, 0x0C), printed);
    }

    [Fact]
    public void ImageCommands()
    {
      byte[] printed = Printed(esc =>
      {
        using (Bitmap bitmap = new Bitmap(2, 9))
        {
          bitmap.SetPixel(0, 0, Color.Black);
          bitmap.SetPixel(1, 8, Color.Black);
          // Two columns by nine rows fit in one 24-dot band. Pixel (0,0) sets bit 7 of column 0's
          // first byte. Pixel (1,8) falls in row 8, the second byte of column 1, giving 0x80,0,0
          // and then 0,0x80,0.
          esc.esc_bitmap_mode(33, bitmap, new BlackOnly());
        }
        // A 2-by-1 grating image takes exactly 2 data bytes; the refusal test shows that 3 are
        // rejected.
        esc.esc_print_grating_bitmap(0, 2, 0, 1, 0, new[] { 0xF0, 0x0F });
        // The download data must be x × y × 8 = 8 bytes here, and the print mode 49 goes out as 1.
        esc.esc_define_print_download_bitmap(1, 1, new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 49);
      });
      // Line spacing 0, then one command per 24-dot band, each column three bytes, top pixel in bit 7.
      Assert.Equal(Bytes(0x1B, 0x33, 0,
        0x1B, 0x2A, 33, 2, 0, 0x80, 0x00, 0x00, 0x00, 0x80, 0x00, 0x0D, 0x0A,
        0x1D, 0x76, 0x30, 0, 2, 0, 1, 0, 0xF0, 0x0F,
        0x1D, 0x2A, 1, 1, 1, 2, 3, 4, 5, 6, 7, 8, 0x1D, 0x2F, 1), printed);
    }

    [Fact]
    public void BarcodeCommands()
    {
      byte[] printed = Printed(esc =>
      {
        esc.esc_barcode_1d(2, 1, 3, 80, 73, "123");
        esc.esc_print_barcode_2d(2, "AB");
      });
      // The 1D type 73 is sent as 8 and the data is followed by a 0 byte; the 2D type 2 becomes
      // 0x0C.
      Assert.Equal(Bytes(0x1D, 0x48, 2, 0x1D, 0x66, 1, 0x1D, 0x77, 3, 0x1D, 0x68, 80,
        0x1D, 0x6B, 8, 0x31, 0x32, 0x33, 0, 0x1D, 0x6B, 0x0C, 0x41, 0x42, 0), printed);
    }

    [Fact]
    public void ChineseCommands()
    {
      byte[] printed = Printed(esc =>
      {
        esc.esc_chinese_mode(true); esc.esc_chinese_character_mode(136);
        esc.esc_chinese_character_underline_mode(1); esc.esc_chinese_twice_height_width(true);
        esc.esc_define_chinese_character(0xA1, new int[72]); esc.esc_chinese_mode(false);
      });
      // A user character is written as 0x1C 0x32 0xFE, the code, and then exactly 72 data bytes;
      // the refusal test rejects code 0xA0, 71 bytes and values of 256.
      Assert.Equal(Bytes(0x1C, 0x26, 0x1C, 0x21, 0x88, 0x1C, 0x2D, 1, 0x1C, 0x57, 1)
        .Concat(Bytes(0x1C, 0x32, 0xFE, 0xA1)).Concat(new byte[72]).Concat(Bytes(0x1C, 0x2E)), printed);
    }

    [Fact]
    public void ReadsThePrintersReplyAndDiscardsWhatIsBuffered()
    {
      DeviceAccessSP host = OpenSerial(_pty.A), printer = OpenSerial(_pty.B);
      Syvora_esc esc = new Syvora_esc();
      esc.SetDeviceAccess(host);
      Assert.True(printer.WriteData(Bytes(0x12, 0x34), 2, 1000));
      byte[] reply = new byte[4];
      Assert.True(esc.esc_read(reply));
      // The reply had two bytes, so the rest of the four-byte buffer reads 0.
      Assert.Equal(Bytes(0x12, 0x34, 0, 0), reply);

      printer.WriteData(Bytes(0x56), 1, 1000);
      // The sleep lets the byte reach the host before the discard, so the next read times out and
      // returns -1.
      Thread.Sleep(200);
      host.DiscardBufferedData();
      byte[] data;
      Assert.Equal(-1, host.ReadData(out data, 4, 200));
      host.CloseDevice();
      printer.CloseDevice();
    }

    [Fact]
    public void FileAccessStartsEachCaptureAnew()
    {
      string path = Path.GetTempFileName();
      File.WriteAllBytes(path, Bytes(0x58, 0x59, 0x5A, 0x57));
      DeviceAccessFile file = new DeviceAccessFile();
      file.SetDevice(new FileSetting(path));
      Assert.True(file.OpenDevice());
      // Count 2 limits the write to the first two of the three bytes, and the file's old four
      // bytes are replaced, not appended to.
      Assert.True(file.WriteData(Bytes(0x1B, 0x40, 0x0A), 2, 100));
      Assert.True(file.CloseDevice());
      Assert.False(file.IsDeviceOpened());
      Assert.Equal(Bytes(0x1B, 0x40), File.ReadAllBytes(path));

      file.SetDevice(new FileSetting(Path.Combine(path, "missing", "file")));
      // A path beneath an ordinary file cannot be opened; OpenDevice returns false rather than
      // throwing.
      Assert.False(file.OpenDevice());
    }

    [Fact]
    public void SerialAccessSendsCommandsOverTheLine()
    {
      DeviceAccessSP host = OpenSerial(_pty.A), printer = OpenSerial(_pty.B);
      Syvora_esc esc = new Syvora_esc();
      esc.SetDeviceAccess(host);
      Assert.True(esc.esc_reset());
      Assert.True(esc.esc_print_text("OK"));
      // The two commands can reach the far end apart, and one read takes only what is there.
      Thread.Sleep(200);
      byte[] data;
      Assert.Equal(4, printer.ReadData(out data, 4, 1000));
      Assert.Equal(Bytes(0x1B, 0x40, 0x4F, 0x4B), data);
      host.CloseDevice();
      Assert.False(host.IsDeviceOpened());
      // After CloseDevice, commands return false.
      Assert.False(esc.esc_reset());
      printer.CloseDevice();

      host.SetDevice(new SerialPortSetting(_pty.A + ".missing"));
      Assert.False(host.OpenDevice());
    }

    [Fact]
    public void OutOfRangeValuesAreClampedOrFallBack()
    {
      byte[] printed = Printed(esc =>
      {
        esc.esc_right_space(-5); esc.esc_line_height(300); esc.esc_print_mode(300); esc.esc_print_mode(77);
        esc.esc_absolute_print_position(300, -1); esc.esc_relative_print_position(300, -1);
        esc.esc_left_margin(256, 3); esc.esc_underline(7); esc.esc_character_size(5);
        esc.esc_character_code_page(25); esc.esc_national_character_set(14); esc.esc_bitmap_mode(5, new Bitmap(1, 1), new BlackOnly());
        esc.esc_barcode_1d(9, 9, 9, 0, 99, ""); esc.esc_print_barcode_2d(7, "");
      });
      // Traced fallbacks: right space -5 goes to 0, line height 300 to 255, and print mode 300 to
      // 255 while 77 stays. Absolute position (300,-1) gives 0,0 but relative gives 255,0, and
      // margin (256,3) gives 0,3. Underline 7, size 5, code page 25 and character set 14 give 0.
      // Bitmap mode 5 gives mode 0, with one byte per column. The barcode 9s give 0,0,1, height 0
      // gives 162, type 99 gives 8, and 2D type 7 gives 0x0B.
      Assert.Equal(Bytes(0x1B, 0x20, 0, 0x1B, 0x33, 255, 0x1B, 0x21, 255, 0x1B, 0x21, 77,
        0x1B, 0x24, 0, 0, 0x1B, 0x5C, 255, 0,
        0x1D, 0x4C, 0, 3, 0x1B, 0x2D, 0, 0x1D, 0x21, 0,
        0x1B, 0x74, 0, 0x1B, 0x52, 0, 0x1B, 0x33, 0, 0x1B, 0x2A, 0, 1, 0, 0, 0x0D, 0x0A,
        0x1D, 0x48, 0, 0x1D, 0x66, 0, 0x1D, 0x77, 1, 0x1D, 0x68, 162, 0x1D, 0x6B, 8, 0,
        0x1D, 0x6B, 0x0B, 0), printed);
    }

    [Fact]
    public void RefusedInputsWriteNothing()
    {
      bool[] results = null;
      // Refused here: repeated tabs, a drop back to 1 at the 20th tab, 7 or 0 download bytes, 71
      // character bytes, code 0xA0, values of 256, and grating data that does not match width ×
      // height.
      byte[] printed = Printed(esc => results = new[]
      {
        esc.esc_horizontal_tab_position(new[] { 8, 8 }),
        esc.esc_horizontal_tab_position(Enumerable.Range(1, 40).Select(i => i == 20 ? 1 : i).ToArray()),
        esc.esc_define_print_download_bitmap(1, 1, new int[7], 0),
        esc.esc_define_print_download_bitmap(0, 1, new int[0], 0),
        esc.esc_define_chinese_character(0xA1, new int[71]),
        esc.esc_define_chinese_character(0xA0, new int[72]),
        esc.esc_define_chinese_character(0xA1, Enumerable.Repeat(256, 72).ToArray()),
        esc.esc_print_grating_bitmap(0, 2, 0, 1, 0, new int[3]),
        esc.esc_print_grating_bitmap(0, 0, 0, 1, 0, new int[0]),
      });
      Assert.All(results, Assert.False);
      Assert.Empty(printed);
    }

    [Fact]
    public void MoreThan32TabPositionsAreCutTo32()
    {
      byte[] printed = Printed(esc => Assert.True(esc.esc_horizontal_tab_position(Enumerable.Range(1, 40).ToArray())));
      // Forty rising positions are not refused: the first 32 go out, then the 0 terminator.
      Assert.Equal(Bytes(0x1B, 0x44).Concat(Enumerable.Range(1, 32).Select(i => (byte)i)).Concat(Bytes(0)), printed);
    }

    [Fact]
    public void NothingIsWrittenOrReadWithoutAnOpenDevice()
    {
      Syvora_esc esc = new Syvora_esc();
      // Without SetDeviceAccess, both commands and reads return false.
      Assert.False(esc.esc_reset());
      Assert.False(esc.esc_read(new byte[4]));
      DeviceAccessFile file = new DeviceAccessFile();
      file.SetDevice(new FileSetting(Path.GetTempFileName()));
      esc.SetDeviceAccess(file);
      // A file access that is set but not opened also refuses, and its ReadData still hands back a
      // buffer of the requested length.
      Assert.False(esc.esc_reset());
      byte[] data;
      Assert.Equal(-1, file.ReadData(out data, 4, 100));
      Assert.Equal(4, data.Length);
      DeviceAccessSP serial = new DeviceAccessSP();
      // OpenDevice without SetDevice returns false rather than throwing.
      Assert.False(serial.OpenDevice());
      Assert.False(serial.WriteData(new byte[1], 1, 100));
      Assert.Equal(-1, serial.ReadData(out data, 4, 100));
    }

    [Fact]
    public void SetDeviceRefusesAnotherSettingType()
    {
      // Assert.Throws matches the exact type, so each SetDevice throws plain Exception for the
      // wrong setting type.
      Assert.Throws<Exception>(() => new DeviceAccessFile().SetDevice(new SerialPortSetting("x")));
      Assert.Throws<Exception>(() => new DeviceAccessSP().SetDevice(new FileSetting("x")));
      Assert.Throws<Exception>(() => new DeviceAccessUsb().SetDevice(new FileSetting("x")));
    }
  }
}
