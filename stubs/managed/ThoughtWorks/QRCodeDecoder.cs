using System.Drawing;

// SKELETON (owner: QR work)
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
    static class QRCodeUtility { }
}
