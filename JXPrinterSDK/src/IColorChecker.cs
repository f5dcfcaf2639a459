using System.Drawing;

namespace JXPrinterSDK
{
  /// <summary>
  /// Decides which pixels of a bitmap print as black dots; the caller hands it in.
  /// </summary>
  public interface IColorChecker
  {
    bool ColorAsBlack(Color color);
  }
}
