/*
 * Builds command byte arrays by copying a header into a new array one to three bytes longer, or by
 * joining two arrays, and then writing the extra bytes after it; the input arrays are never
 * changed.
 */
using System;

namespace JXPrinterSDK
{
  public static class BytesAppender
  {
    public static byte BoolToByte(bool flag)
    {
      // true gives 1 and false gives 0, the byte sent for on/off command arguments.
      return (byte)(flag ? 1 : 0);
    }

    public static byte[] AppendBytes(byte[] header, byte value)
    {
      byte[] bytes = new byte[header.Length + 1];
      Array.Copy(header, bytes, header.Length);
      bytes[header.Length] = value;
      return bytes;
    }

    public static byte[] AppendBytes(byte[] header, bool flag)
    {
      return AppendBytes(header, BoolToByte(flag));
    }

    public static byte[] AppendBytes(byte[] header, byte value1, byte value2)
    {
      byte[] bytes = new byte[header.Length + 2];
      Array.Copy(header, bytes, header.Length);
      bytes[header.Length] = value1;
      bytes[header.Length + 1] = value2;
      return bytes;
    }

    public static byte[] AppendBytes(byte[] header, byte value1, byte value2, byte value3)
    {
      byte[] bytes = new byte[header.Length + 3];
      Array.Copy(header, bytes, header.Length);
      bytes[header.Length] = value1;
      bytes[header.Length + 1] = value2;
      bytes[header.Length + 2] = value3;
      return bytes;
    }

    public static byte[] AppendBytes(byte[] array1, byte[] array2)
    {
      // The result length is the sum of both lengths; for example, a two-byte header joined with
      // three bytes gives five.
      byte[] bytes = new byte[array1.Length + array2.Length];
      Array.Copy(array1, bytes, array1.Length);
      Array.Copy(array2, 0, bytes, array1.Length, array2.Length);
      return bytes;
    }
  }
}
