// Stand-in for the maker's library Jalvavik.Graphic: QR codes drawn by QRCoder.
using QRCoder;

namespace Jalvavik.Graphic.QrCode;

/// <summary>Draws QR codes.</summary>
public static class QrCodeTool
{
  /// <summary>Draws the text as a QR code in PNG format.</summary>
  public static byte[] GenerateQRCodeAsPng(string text) => PngByteQRCodeHelper.GetQRCode(text, QRCodeGenerator.ECCLevel.Q, 10);
}
