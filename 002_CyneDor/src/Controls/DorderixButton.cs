using System.Drawing;
using System.Windows.Forms;

namespace CyneDor.Controls
{
    // SKELETON (owner: LAN scan work)
    public class DorderixButton : Control
    {
        public Color BorderBackColor { get; set; }
        public Color BorderBackColorLeft { get; set; }
        public Color BorderMouseDownBackColor { get; set; }
        public Color BorderMouseDownBackColorLeft { get; set; }
        public Color BorderMouseOverBackColor { get; set; }
        public Color BorderMouseOverBackColorLeft { get; set; }
        public Color ButtonBackColor { get; set; }
        public Color ButtonBackColorLeft { get; set; }
        public Color ButtonMouseDownBackColor { get; set; }
        public Color ButtonMouseDownBackColorLeft { get; set; }
        public Color ButtonMouseOverBackColor { get; set; }
        public Color ButtonMouseOverBackColorLeft { get; set; }
        public Color EnableBackColor { get; set; }
        public Color EnableBackColorLeft { get; set; }
        public Color EnableBorderColor { get; set; }
        public Color EnableBorderColorLeft { get; set; }
        public Color EnableForColor { get; set; }
        public Color ForBackColor { get; set; }
        public Color ForMouseDownBackColor { get; set; }
        public Color ForMouseOverBackColor { get; set; }
        public Image ButtonbackImage { get; set; }
        public Image ButtonMouseDownImage { get; set; }
        public Image ButtonMouseOverImage { get; set; }
        public Image EnableImage { get; set; }
        public Point ButtonImagePosition { get; set; }
        public Point ForTextPosition { get; set; }
        public Size ButtonImageSize { get; set; }
        public string ForText { get; set; }
        public bool HasBorder { get; set; }
        public bool Highlight { get; set; }
        public bool IsChangingColor { get; set; }
        public bool IsRoundRect { get; set; }
        public int Radius { get; set; }
    }
}
