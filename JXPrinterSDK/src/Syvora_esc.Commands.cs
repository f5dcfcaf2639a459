/*
 * Turns printer settings and content into command byte sequences and sends them through the
 * IDeviceAccess given to SetDeviceAccess. Each command joins a fixed header field with argument
 * bytes through BytesAppender and passes the result to esc_write_bytes. That method returns false
 * when no device is set or it is not opened; this class never opens the device itself. Arguments
 * outside a command's accepted set are clamped, replaced by 0 or a default, or make the method
 * return false before anything is sent. Commands needing several writes stop at the first failed
 * one, and the earlier writes stay sent.
 */
using System;
using System.Drawing;
using System.Text;

namespace JXPrinterSDK
{
  public partial class Syvora_esc
  {
    /// <summary>
    /// Timeout passed to every device read and write; both shown device classes apply it as a
    /// stream timeout in milliseconds.
    /// </summary>
    const int TimeOut = 3000;
    /// <summary>
    /// Null until SetDeviceAccess is called; every command uses whichever instance is set at the
    /// time of the call.
    /// </summary>
    IDeviceAccess _deviceAccess = null;

    public void SetDeviceAccess(IDeviceAccess deviceAccess)
    {
      _deviceAccess = deviceAccess;
    }

    /// <summary>
    /// Writes the whole array in one WriteData call and returns that call's result; every command
    /// method ends here, so this result is what each command returns.
    /// </summary>
    public bool esc_write_bytes(byte[] bytes)
    {
      if (_deviceAccess == null || !_deviceAccess.IsDeviceOpened())
        return false;
      return _deviceAccess.WriteData(bytes, bytes.Length, TimeOut);
    }

    /// <summary>
    /// Fills the caller's buffer with up to bytes.Length bytes read within the timeout. A count of
    /// 0, or the -1 the device classes return on failure, gives false. Otherwise only the first
    /// count entries are overwritten and the rest keep their old contents, so the result does not
    /// tell the caller how many bytes arrived.
    /// </summary>
    public bool esc_read(byte[] bytes)
    {
      if (_deviceAccess == null || !_deviceAccess.IsDeviceOpened())
        return false;
      byte[] bytesRead;
      int count = _deviceAccess.ReadData(out bytesRead, bytes.Length, TimeOut);
      if (count <= 0) return false;
      Array.Copy(bytesRead, bytes, count);
      return true;
    }

    /// <summary>
    /// Each command keeps its fixed bytes in an instance field; complete commands are sent as they
    /// are, and headers get argument bytes appended.
    /// </summary>
    byte[] reset = new byte[] { 0x1B, 0x40 };
    public bool esc_reset()
    {
      return esc_write_bytes(reset);
    }

    byte[] bold_header = new byte[] { 0x1B, 0x45 };
    public bool esc_bold(bool b)
    {
      // The bool becomes 0 or 1; esc_black_white_reverse and esc_chinese_twice_height_width build
      // their commands the same way.
      byte[] bytes = BytesAppender.AppendBytes(bold_header, b);
      return esc_write_bytes(bytes);
    }

    byte[] underline_header = new byte[] { 0x1B, 0x2D };
    /// <summary>
    /// n = 0, 1, 2, 48, 49, 50
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public bool esc_underline(int n)
    {
      // Only 1 or 49 select 1 and only 2 or 50 select 2; every other n, including negatives, sends
      // 0.
      byte value = 0;
      if (n == 1 || n == 49)
        value = 1;
      if (n == 2 || n == 50)
        value = 2;
      byte[] bytes = BytesAppender.AppendBytes(underline_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] print_formfeed = new byte[] { 0x0A };
    public bool esc_print_formfeed()
    {
      return esc_write_bytes(print_formfeed);
    }

    byte[] next_horizontal_tab = new byte[] { 0x09 };
    public bool esc_next_horizontal_tab()
    {
      return esc_write_bytes(next_horizontal_tab);
    }

    byte[] left_black_label = new byte[] { 0x0C };
    public bool esc_left_black_label()
    {
      return esc_write_bytes(left_black_label);
    }

    byte[] print_enter = new byte[] { 0x0D };
    public bool esc_print_enter()
    {
      return esc_write_bytes(print_enter);
    }

    byte[] right_space_header = new byte[] { 0x1B, 0x20 };
    public bool esc_right_space(int n)
    {
      // Clamped to 0..255, so -5 sends 0 and 300 sends 255; esc_line_height,
      // esc_print_formfeed(int) and esc_print_formfeed_row clamp the same way.
      byte value = (byte)n;
      if (n < 0) value = 0;
      else if (n > 255) value = 255;

      byte[] bytes = BytesAppender.AppendBytes(right_space_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] print_mode_header = new byte[] { 0x1B, 0x21 };
    public bool esc_print_mode(int n)
    {
      // value starts as the cast of n, so values between the listed ones pass through unchanged: 5
      // sends 5 and 200 sends 200. The chain only changes n <= 0 to 0 and n >= 255 to 255; for
      // example, 300 sends 255.
      byte value = (byte)n;
      if (n <= 0) value = 0;
      else if (n == 1) value = 1;
      else if (n == 2) value = 2;
      else if (n == 3) value = 3;
      else if (n == 8) value = 8;
      else if (n == 16) value = 16;
      else if (n == 32) value = 32;
      else if (n == 128) value = 128;
      else if (n >= 255) value = 255;
      byte[] bytes = BytesAppender.AppendBytes(print_mode_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] absolute_print_position_header = new byte[] { 0x1B, 0x24 };
    public bool esc_absolute_print_position(int nL, int nH)
    {
      // Each byte is checked on its own, and an out-of-range value becomes 0 instead of being
      // clamped, so (300, 1) sends 0 and 1.
      byte valueL = (byte)nL;
      byte valueH = (byte)nH;
      if (nL < 0 || nL > 255)
        valueL = 0;
      if (nH < 0 || nH > 255)
        valueH = 0;

      byte[] bytes = BytesAppender.AppendBytes(absolute_print_position_header, valueL, valueH);
      return esc_write_bytes(bytes);
    }

    byte[] pictureTop = new byte[] { 0x1B, 0x33, 0 };
    byte[] bitmap_header = new byte[] { 0x1B, 0x2A };
    public bool esc_bitmap_mode(int m, Bitmap bitmap, IColorChecker colorChecker)
    {
      // Any m other than 1, 32 or 33 falls back to 0, an 8-dot mode.
      if (!(m == 1 || m == 32 || m == 33))
        m = 0;
      int width = bitmap.Width;
      int height = bitmap.Height;
      // Modes 32 and 33 print 24-dot bands, three bytes a column; modes 0 and 1 print 8-dot bands.
      int dots = m >= 32 ? 24 : 8;
      // Number of bands, rounding up; for example a height of 20 gives 3 bands of 8 dots.
      int bands = (height - 1) / dots + 1;
      // Bytes per band are the width for 8-dot modes and three times the width for 24-dot modes; a
      // width of 100 in mode 33 gives 300.
      int bandLen = width * dots / 8;
      // Sized for whole bands, so rows below the bitmap in the last band stay 0 with no dot set.
      byte[] picArray = new byte[bandLen * bands];

      for (int y = 0; y < height; ++y)
      {
        for (int x = 0; x < width; ++x)
        {
          var pixel = bitmap.GetPixel(x, y);
          if (colorChecker.ColorAsBlack(pixel))
          {
            // Each byte holds 8 dots of a column of a band, top pixel in bit 7; for example in an
            // 8-dot mode pixel row 10 sets bit 0x20 of band 1.
            picArray[y / dots * bandLen + x * dots / 8 + y % dots / 8] |= (byte)(128 >> y % 8);
          }
        }
      }
      // pictureTop is line_height_header with a 0 argument, sent once before the bands; if it
      // fails, no band is sent.
      if (!esc_write_bytes(pictureTop))
        return false;
      for (int band = 0; band < bands; ++band)
      {
        // The width goes as low and high bytes; for example, 300 becomes 44 and 1.
        byte[] bytes = BytesAppender.AppendBytes(bitmap_header, (byte)m, (byte)(width % 256), (byte)(width / 256));
        byte[] bandBytes = new byte[bandLen];
        Array.Copy(picArray, band * bandLen, bandBytes, 0, bandLen);
        bandBytes = BytesAppender.AppendBytes(bytes, bandBytes);
        // Each band is followed by 13 and 10, the same single bytes that print_enter and
        // print_formfeed send.
        bandBytes = BytesAppender.AppendBytes(bandBytes, 13, 10);
        if (!esc_write_bytes(bandBytes))
          return false;
      }
      return true;
    }

    byte[] default_line_height = new byte[] { 0x1B, 0x32 };
    public bool esc_default_line_height()
    {
      return esc_write_bytes(default_line_height);
    }

    byte[] line_height_header = new byte[] { 0x1B, 0x33 };
    public bool esc_line_height(int n)
    {
      byte value = (byte)n;
      if (n < 0) value = 0;
      else if (n > 255) value = 255;
      byte[] bytes = BytesAppender.AppendBytes(line_height_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] horizontal_tab_header = new byte[] { 0x1B, 0x44 };
    public bool esc_horizontal_tab_position(int[] n)
    {
      // At most 32 tab positions are sent; longer arrays are cut to their first 32. The list ends
      // with a 0 byte, the last of data and array_data, which an empty array sends alone.
      byte[] data = new byte[33];
      if (n.Length > 32)
      {
        int[] array = new int[32];
        Array.Copy(n, array, array.Length);
        data[0] = (byte)array[0];

        for (int i = 1; i < array.Length; ++i)
        {
          // Positions must strictly increase; the first entry that does not returns false before
          // anything is sent, so {8, 16, 16} fails.
          if (array[i] <= array[i - 1])
            return false;
          data[i] = (byte)array[i];
        }
        byte[] bytes = BytesAppender.AppendBytes(horizontal_tab_header, data);
        return esc_write_bytes(bytes);
      }
      // The extra entry stays 0 as the terminator, so {8, 16, 24} sends the header and then 8, 16,
      // 24, 0.
      byte[] array_data = new byte[n.Length + 1];
      if (n.Length > 0)
        array_data[0] = (byte)n[0];

      for (int i = 1; i < n.Length; ++i)
      {
        if (n[i] <= n[i - 1])
          return false;
        array_data[i] = (byte)n[i];
      }
      byte[] bytes2 = BytesAppender.AppendBytes(horizontal_tab_header, array_data);
      return esc_write_bytes(bytes2);
    }

    byte[] print_formfeed_header = new byte[] { 0x1B, 0x4A };
    public bool esc_print_formfeed(int n)
    {
      byte value = (byte)n;
      if (n < 0) value = 0;
      else if (n > 255) value = 255;

      byte[] bytes = BytesAppender.AppendBytes(print_formfeed_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] font_header = new byte[] { 0x1B, 0x4D };
    /// <summary>
    /// 1/49, 2/50 and 3/51 map to 1, 2 and 3 and anything else to 0; esc_rotate uses the same
    /// mapping.
    /// </summary>
    public bool esc_font(int n)
    {
      byte value = 0;
      if (n == 1 || n == 49)
        value = 1;
      else if (n == 2 || n == 50)
        value = 2;
      else if (n == 3 || n == 51)
        value = 3;
      byte[] bytes = BytesAppender.AppendBytes(font_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] national_character_set_header = new byte[] { 0x1B, 0x52 };
    public bool esc_national_character_set(int n)
    {
      // Only 1 through 13 pass; 0, negatives and anything above 13 send 0.
      byte value = (byte)n;
      if (n <= 0 || n > 13)
        value = 0;
      byte[] bytes = BytesAppender.AppendBytes(national_character_set_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] rotate_header = new byte[] { 0x1B, 0x56 };
    public bool esc_rotate(int n)
    {
      byte value = 0;
      if (n == 1 || n == 49) value = 1;
      else if (n == 2 || n == 50) value = 2;
      else if (n == 3 || n == 51) value = 3;
      byte[] bytes = BytesAppender.AppendBytes(rotate_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] relative_print_position = new byte[] { 0x1B, 0x5C };
    public bool esc_relative_print_position(int nL, int nH)
    {
      // Each byte is clamped on its own to 0..255, unlike esc_absolute_print_position, which
      // zeroes out-of-range values.
      byte valueL = (byte)nL;
      if (nL < 0) valueL = 0;
      else if (nL > 255) valueL = 255;
      byte valueH = (byte)nH;
      if (nH < 0) valueH = 0;
      else if (nH > 255) valueH = 255;

      byte[] bytes = BytesAppender.AppendBytes(relative_print_position, valueL, valueH);
      return esc_write_bytes(bytes);
    }

    byte[] align_header = new byte[] { 0x1B, 0x61 };
    public bool esc_align(int n)
    {
      // Same mapping as esc_underline: 1 or 49 gives 1, 2 or 50 gives 2, anything else gives 0.
      byte value = 0;
      if (n == 1 || n == 49)
        value = 1;
      if (n == 2 || n == 50)
        value = 2;
      byte[] bytes = BytesAppender.AppendBytes(align_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] print_formfeed_row_header = new byte[] { 0x1B, 0x64 };
    public bool esc_print_formfeed_row(int n)
    {
      byte value = (byte)n;
      if (n < 0)
        value = 0;
      if (n > 255)
        value = 255;
      byte[] bytes = BytesAppender.AppendBytes(print_formfeed_row_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] character_code_page_header = new byte[] { 0x1B, 0x74 };
    //最后一组：n = 0-24, 30, 40-43, 50, 252-255
    public bool esc_character_code_page(int n)
    {
      // Values outside the listed ranges send 0, as 0 itself does; for example, 25 sends 0 and 253
      // sends 253.
      byte value = 0;
      if (1 <= n && n <= 24)
        value = (byte)n;
      else if (n == 30)
        value = (byte)n;
      else if (40 <= n && n <= 43)
        value = (byte)n;
      else if (n == 50)
        value = 50;
      else if (252 <= n && n <= 255)
        value = (byte)n;
      byte[] bytes = BytesAppender.AppendBytes(character_code_page_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] character_size_header = new byte[] { 0x1D, 0x21 };
    public bool esc_character_size(int n)
    {
      // The ones digit 2 to 4 becomes the low nibble minus one, and the tens digit 2 to 4 becomes
      // the high nibble minus one, so 3 sends 0x02, 30 sends 0x20 and 33 sends 0x22. Only 2, 3, 4,
      // 20, 30, 40, 22, 33 and 44 are accepted; any other n, such as 23, sends 0.
      byte value = 0;
      if (n == 2)
        value = 0x01;
      else if (n == 3)
        value = 0x02;
      else if (n == 4)
        value = 0x03;
      else if (n == 20)
        value = 0x10;
      else if (n == 30)
        value = 0x20;
      else if (n == 40)
        value = 0x30;
      else if (n == 22)
        value = 0x11;
      else if (n == 33)
        value = 0x22;
      else if (n == 44)
        value = 0x33;
      else
        value = 0;
      byte[] bytes = BytesAppender.AppendBytes(character_size_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] print_download_bitmap_header = new byte[] { 0x1D, 0x2F };
    byte[] define_download_bitmap_header = new byte[] { 0x1D, 0x2A };
    public bool esc_define_print_download_bitmap(int x, int y, int[] data, int m)
    {
      // Returns false before sending anything unless x is 1..255, y is 1..48, x * y is at most
      // 1536, and data has exactly x * y * 8 entries; for example, x = 2 and y = 3 need 48 values.
      if (x < 1 || x > 255 || y < 1 || y > 48 || x * y > 1536 || data.Length != x * y * 8)
        return false;
      byte[] bytes = BytesAppender.AppendBytes(define_download_bitmap_header, (byte)x, (byte)y);
      byte[] _data = new byte[data.Length];
      for (int i = 0; i < data.Length; ++i)
      {
        // Entries are cast without a range check, so only the low 8 bits of each int are sent.
        _data[i] = (byte)data[i];
      }
      bytes = BytesAppender.AppendBytes(bytes, _data);
      // The definition is written first, and the print command follows only if that write
      // succeeds.
      if (!esc_write_bytes(bytes))
        return false;

      // m maps 1/49, 2/50 and 3/51 to 1, 2 and 3, and anything else to 0.
      byte value = 0;
      if (m == 1 || m == 49)
        value = 1;
      else if (m == 2 || m == 50)
        value = 2;
      else if (m == 3 || m == 51)
        value = 3;
      bytes = BytesAppender.AppendBytes(print_download_bitmap_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] black_white_reverse_header = new byte[] { 0x1D, 0x42 };
    public bool esc_black_white_reverse(bool b)
    {
      byte[] bytes = BytesAppender.AppendBytes(black_white_reverse_header, b);
      return esc_write_bytes(bytes);
    }

    byte[] left_margin_header = new byte[] { 0x1D, 0x4C };
    public bool esc_left_margin(int nL, int nH)
    {
      // An out-of-range nL or nH becomes 0 on its own; esc_move_unit and esc_print_area_width
      // follow the same rule.
      byte valueL = 0;
      byte valueH = 0;
      if (0 <= nL && nL <= 255)
        valueL = (byte)nL;
      if (0 <= nH && nH <= 255)
        valueH = (byte)nH;

      byte[] bytes = BytesAppender.AppendBytes(left_margin_header, valueL, valueH);
      return esc_write_bytes(bytes);
    }

    byte[] move_unit_header = new byte[] { 0x1D, 0x50 };
    public bool esc_move_unit(int x, int y)
    {
      byte valueX = 0;
      byte valueY = 0;
      if (0 <= x && x <= 255)
        valueX = (byte)x;
      if (0 <= y && y <= 255)
        valueY = (byte)y;

      byte[] bytes = BytesAppender.AppendBytes(move_unit_header, valueX, valueY);
      return esc_write_bytes(bytes);
    }

    byte[] print_area_width_header = new byte[] { 0x1D, 0x57 };
    public bool esc_print_area_width(int nL, int nH)
    {
      byte valueL = 0;
      byte valueH = 0;
      if (0 <= nL && nL <= 255)
        valueL = (byte)nL;
      if (0 <= nH && nH <= 255)
        valueH = (byte)nH;

      byte[] bytes = BytesAppender.AppendBytes(print_area_width_header, valueL, valueH);
      return esc_write_bytes(bytes);
    }

    public bool esc_chinese_mode(bool b)
    {
      // A two-byte command whose second byte is chosen by b; no argument byte follows.
      byte value = (byte)(b ? 0x26 : 0x2E);
      byte[] bytes = new byte[] { 0x1C, value };
      return esc_write_bytes(bytes);
    }

    byte[] chinese_character_mode_header = new byte[] { 0x1C, 0x21 };
    public bool esc_chinese_character_mode(int n)
    {
      // Only the listed values are sent. 12, 132, 136 and 140 are sums of 4, 8 and 128 (140 = 128
      // + 8 + 4), and any other n, such as 5, sends 0.
      byte value = 0;
      if (n == 4)
        value = 0x04;
      else if (n == 8)
        value = 0x08;
      else if (n == 128)
        value = 0x80;
      else if (n == 12)
        value = 0x0C;
      else if (n == 132)
        value = 0x84;
      else if (n == 136)
        value = 0x88;
      else if (n == 140)
        value = 0x8C;
      byte[] bytes = BytesAppender.AppendBytes(chinese_character_mode_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] chinese_underline_mode_header = new byte[] { 0x1C, 0x2D };
    public bool esc_chinese_character_underline_mode(int n)
    {
      // 1 or 49 gives 1 and 2 or 50 gives 2; unlike esc_font, 3 and 51 send 0.
      byte value = 0;
      if (n == 1 || n == 49)
        value = 1;
      else if (n == 2 || n == 50)
        value = 2;
      byte[] bytes = BytesAppender.AppendBytes(chinese_underline_mode_header, value);
      return esc_write_bytes(bytes);
    }

    byte[] define_chinese_character_header = new byte[] { 0x1C, 0x32, 0xFE };
    public bool esc_define_chinese_character(int c2, int[] data)
    {
      // Requires c2 in 161..254 and exactly 72 data values, each within 0..255; any violation
      // returns false before anything is written.
      if (c2 < 161 || c2 > 254 || data.Length != 72)
        return false;
      byte[] _data = new byte[data.Length];
      for (int i = 0; i < data.Length; ++i)
      {
        if (data[i] < 0 || data[i] > 255)
          return false;
        _data[i] = (byte)data[i];
      }
      byte[] bytes = BytesAppender.AppendBytes(define_chinese_character_header, (byte)c2);
      // The command is the three header bytes, c2 and the 72 values, 76 bytes in all.
      bytes = BytesAppender.AppendBytes(bytes, _data);
      return esc_write_bytes(bytes);
    }

    byte[] chinese_twice_height_width_header = new byte[] { 0x1C, 0x57 };
    public bool esc_chinese_twice_height_width(bool b)
    {
      byte[] bytes = BytesAppender.AppendBytes(chinese_twice_height_width_header, b);
      return esc_write_bytes(bytes);
    }

    byte[] right_black_label = new byte[] { 0x0E };
    public bool esc_print_to_right_black_label()
    {
      return esc_write_bytes(right_black_label);
    }

    byte[] print_to_label = new byte[] { 0x1D, 0x0C };
    public bool esc_print_to_label()
    {
      return esc_write_bytes(print_to_label);
    }

    byte[] print_grating_bitmap_header = new byte[] { 0x1D, 0x76, 0x30 };
    public bool esc_print_grating_bitmap(int m, int xL, int xH, int yL, int yH, int[] data)
    {
      // The two sizes are xL + xH * 256 and yL + yH * 256, with each part in 0..255. data must
      // hold exactly their product, and the product must be nonzero; for example, xL = 2 and yL =
      // 10 with both high bytes 0 need 20 values.
      if (xL < 0 || xL > 255 || xH < 0 || xH > 255 || yL < 0 || yL > 255 || yH < 0 || yH > 255 || data.Length != (xL + xH * 256) * (yL + yH * 256) || (xL + xH * 256) * (yL + yH * 256) == 0)
        return false;
      // m, xL, xH, yL and yH follow the three header bytes in that order; an m outside 1/49, 2/50
      // and 3/51 becomes 0.
      byte[] mxylh = new byte[5];
      if (m == 1 || m == 49)
        mxylh[0] = 1;
      else if (m == 2 || m == 50)
        mxylh[0] = 2;
      else if (m == 3 || m == 51)
        mxylh[0] = 3;
      else
        mxylh[0] = 0;

      mxylh[1] = (byte)xL;
      mxylh[2] = (byte)xH;
      mxylh[3] = (byte)yL;
      mxylh[4] = (byte)yH;

      byte[] bytes = BytesAppender.AppendBytes(print_grating_bitmap_header, mxylh);

      byte[] _data = new byte[data.Length];
      for (int i = 0; i < data.Length; ++i)
      {
        _data[i] = (byte)data[i];
      }
      bytes = BytesAppender.AppendBytes(bytes, _data);
      return esc_write_bytes(bytes);
    }

    byte[] barcode_HRI_Position_header = new byte[] { 0x1D, 0x48 };
    byte[] barcode_HRI_Font_header = new byte[] { 0x1D, 0x66 };
    byte[] barcode_width_header = new byte[] { 0x1D, 0x77 };
    byte[] barcode_height_header = new byte[] { 0x1D, 0x68 };
    byte[] barcode_header = new byte[] { 0x1D, 0x6B };
    /// <summary>
    /// Sends five commands in order: HRI position, HRI font, width, height and then the barcode
    /// itself. A failed write stops the sequence, and the commands already written stay sent.
    /// </summary>
    public bool esc_barcode_1d(int HRI_position, int HRI_font, int width, int height, int type, string content)
    {
      // value is reused for every step; the position follows the same 1/49 and 2/50 mapping as
      // esc_underline.
      byte value = 0;
      if (HRI_position == 1 || HRI_position == 49)
        value = 1;
      if (HRI_position == 2 || HRI_position == 50)
        value = 2;
      byte[] bytes = BytesAppender.AppendBytes(barcode_HRI_Position_header, value);
      if (!esc_write_bytes(bytes))
        return false;

      if (HRI_font == 1 || HRI_font == 49)
        value = 1;
      else
        value = 0;
      bytes = BytesAppender.AppendBytes(barcode_HRI_Font_header, value);
      if (!esc_write_bytes(bytes))
        return false;

      // The width is 2 or 3 when asked for; any other value, including 0 and negatives, sends 1.
      if (width == 2)
        value = 2;
      else if (width == 3)
        value = 3;
      else
        value = 1;

      bytes = BytesAppender.AppendBytes(barcode_width_header, value);
      if (!esc_write_bytes(bytes))
        return false;

      // Heights outside 1..255 fall back to 162.
      if (height <= 0 || height > 255)
        value = 162;
      else
        value = (byte)height;

      bytes = BytesAppender.AppendBytes(barcode_height_header, value);
      if (!esc_write_bytes(bytes))
        return false;

      // Types 0..8 and 65..73 map to 0..8; any other type, such as 9, also sends 8.
      if (type == 0 || type == 65)
        value = 0;
      else if (type == 1 || type == 66)
        value = 1;
      else if (type == 2 || type == 67)
        value = 2;
      else if (type == 3 || type == 68)
        value = 3;
      else if (type == 4 || type == 69)
        value = 4;
      else if (type == 5 || type == 70)
        value = 5;
      else if (type == 6 || type == 71)
        value = 6;
      else if (type == 7 || type == 72)
        value = 7;
      else if (type == 8 || type == 73)
        value = 8;
      else
        value = 8;

      bytes = BytesAppender.AppendBytes(barcode_header, value);
      // The content goes as Encoding.Default bytes, ended by a single 0 byte.
      byte[] contentBytes = Encoding.Default.GetBytes(content);
      bytes = BytesAppender.AppendBytes(bytes, contentBytes);
      bytes = BytesAppender.AppendBytes(bytes, 0x00);
      return esc_write_bytes(bytes);
    }

    public bool esc_print_barcode_2d(int type, string content)
    {
      // Type 0 sends 0x0A, type 2 sends 0x0C, and every other type sends 0x0B, after the same
      // barcode_header that esc_barcode_1d uses. No HRI, width or height commands are sent first,
      // so any earlier settings stay as they were.
      byte value = 0x0B;
      if (type == 0)
        value = 0x0A;
      else if (type == 2)
        value = 0x0C;
      byte[] bytes = BytesAppender.AppendBytes(barcode_header, value);
      byte[] contentBytes = Encoding.Default.GetBytes(content);
      bytes = BytesAppender.AppendBytes(bytes, contentBytes);
      bytes = BytesAppender.AppendBytes(bytes, 0x00);
      return esc_write_bytes(bytes);
    }
  }
}
