using System.Drawing;

// Stand-in for the ThoughtWorks.QRCode library (ThoughtWorks.QRCode.dll, not served by NuGet here):
// only the types QRCodeScanForm.QRCodeDecode names. That code builds a decoder and an image but never
// calls decode, so nothing more is needed; ZXing.Net does the decoding.
namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeDecoder { }
}
namespace ThoughtWorks.QRCode.Codec.Data
{
    public interface QRCodeImage { }
    public class QRCodeBitmapImage : QRCodeImage { public QRCodeBitmapImage(Bitmap image) { } }
}
namespace ThoughtWorks.QRCode.Codec.Util
{
    // QRCodeScanForm has "using ThoughtWorks.QRCode.Codec.Util;": the namespace must exist.
    static class QRCodeUtility { }
}
