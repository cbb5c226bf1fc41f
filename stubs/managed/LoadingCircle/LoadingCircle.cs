using System.Drawing;
using System.Windows.Forms;

namespace CNPOPSOFT.Controls
{
    // SKELETON (owner: LAN scan work)
    public class LoadingCircle : Control
    {
        public enum StylePresets { MacOSX, Firefox, IE7, Custom }
        public LoadingCircle() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); }
        public bool Active { get; set; }
        public Color Color { get; set; }
        public int InnerCircleRadius { get; set; }
        public int OuterCircleRadius { get; set; }
        public int NumberSpoke { get; set; }
        public int RotationSpeed { get; set; }
        public int SpokeThickness { get; set; }
        public StylePresets StylePreset { get; set; }
        public void SetCircleAppearance(int numberSpoke, int spokeThickness, int innerCircleRadius, int outerCircleRadius) { }
        public void SetLocation(Point pt) { }
        public void SetLocationOffSet(int hOffset, int vOffset) { }
    }
}
