/*
 * Sends text as Encoding.Default bytes, adding no line feed or terminator.
 */
using System.Text;

namespace JXPrinterSDK
{
  public partial class Syvora_esc
  {
    public bool esc_print_text(string text)
    {
      byte[] bytes = Encoding.Default.GetBytes(text);
      return esc_write_bytes(bytes);
    }
  }
}
