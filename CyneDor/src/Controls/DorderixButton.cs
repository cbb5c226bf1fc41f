using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyneDor.Controls
{
    /// <summary>
    /// 自绘按钮: 常态/悬停/按下/禁用(Enable*)四种状态各有背景色、边框色、文字色和图片。
    /// IsChangingColor 时背景和边框画成从 *Left 到右侧颜色的水平渐变, 否则只用右侧颜色。
    /// 文字 ForText 画在 ForTextPosition, 图片画在 ButtonImagePosition / ButtonImageSize。
    /// </summary>
    public class DorderixButton : Control
    {
        private bool m_bMouseOver = false;
        private bool m_bMouseDown = false;
        private string m_strForText = "";
        private Color m_borderBackColor = Color.FromArgb(101, 146, 255);
        private Color m_borderBackColorLeft = Color.FromArgb(101, 146, 255);
        private Color m_borderMouseDownBackColor = Color.FromArgb(85, 126, 226);
        private Color m_borderMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
        private Color m_borderMouseOverBackColor = Color.FromArgb(126, 162, 252);
        private Color m_borderMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
        private Color m_buttonBackColor = Color.FromArgb(101, 146, 255);
        private Color m_buttonBackColorLeft = Color.FromArgb(101, 146, 255);
        private Color m_buttonMouseDownBackColor = Color.FromArgb(85, 126, 226);
        private Color m_buttonMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
        private Color m_buttonMouseOverBackColor = Color.FromArgb(126, 162, 252);
        private Color m_buttonMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
        private Color m_enableBackColor = Color.FromArgb(193, 211, 255);
        private Color m_enableBackColorLeft = Color.FromArgb(193, 211, 255);
        private Color m_enableBorderColor = Color.FromArgb(193, 211, 255);
        private Color m_enableBorderColorLeft = Color.FromArgb(193, 211, 255);
        private Color m_enableForColor = Color.White;
        private Color m_forBackColor = Color.White;
        private Color m_forMouseDownBackColor = Color.White;
        private Color m_forMouseOverBackColor = Color.White;
        private Image m_buttonbackImage = null;
        private Image m_buttonMouseDownImage = null;
        private Image m_buttonMouseOverImage = null;
        private Image m_enableImage = null;
        private Point m_buttonImagePosition = new Point(0, 0);
        private Point m_forTextPosition = new Point(0, 0);
        private Size m_buttonImageSize = new Size(25, 25);
        private bool m_bHasBorder = false;
        private bool m_bHighlight = false;
        private bool m_bIsChangingColor = false;
        private bool m_bIsRoundRect = false;
        private int m_nRadius = 3;

        public DorderixButton()
        {
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region 属性
        [System.ComponentModel.Category("边框背景颜色")]
        public Color BorderBackColor { get { return m_borderBackColor; } set { m_borderBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("边框背景颜色")]
        public Color BorderBackColorLeft { get { return m_borderBackColorLeft; } set { m_borderBackColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("边框背景颜色")]
        public Color BorderMouseDownBackColor { get { return m_borderMouseDownBackColor; } set { m_borderMouseDownBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("边框背景颜色")]
        public Color BorderMouseDownBackColorLeft { get { return m_borderMouseDownBackColorLeft; } set { m_borderMouseDownBackColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("边框背景颜色")]
        public Color BorderMouseOverBackColor { get { return m_borderMouseOverBackColor; } set { m_borderMouseOverBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("边框背景颜色")]
        public Color BorderMouseOverBackColorLeft { get { return m_borderMouseOverBackColorLeft; } set { m_borderMouseOverBackColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("按钮背景颜色")]
        public Color ButtonBackColor { get { return m_buttonBackColor; } set { m_buttonBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("按钮背景颜色")]
        public Color ButtonBackColorLeft { get { return m_buttonBackColorLeft; } set { m_buttonBackColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("按钮背景颜色")]
        public Color ButtonMouseDownBackColor { get { return m_buttonMouseDownBackColor; } set { m_buttonMouseDownBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("按钮背景颜色")]
        public Color ButtonMouseDownBackColorLeft { get { return m_buttonMouseDownBackColorLeft; } set { m_buttonMouseDownBackColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("按钮背景颜色")]
        public Color ButtonMouseOverBackColor { get { return m_buttonMouseOverBackColor; } set { m_buttonMouseOverBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("按钮背景颜色")]
        public Color ButtonMouseOverBackColorLeft { get { return m_buttonMouseOverBackColorLeft; } set { m_buttonMouseOverBackColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("禁用时颜色")]
        public Color EnableBackColor { get { return m_enableBackColor; } set { m_enableBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("禁用时颜色")]
        public Color EnableBackColorLeft { get { return m_enableBackColorLeft; } set { m_enableBackColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("禁用时颜色")]
        public Color EnableBorderColor { get { return m_enableBorderColor; } set { m_enableBorderColor = value; Invalidate(); } }
        [System.ComponentModel.Category("禁用时颜色")]
        public Color EnableBorderColorLeft { get { return m_enableBorderColorLeft; } set { m_enableBorderColorLeft = value; Invalidate(); } }
        [System.ComponentModel.Category("禁用时颜色")]
        public Color EnableForColor { get { return m_enableForColor; } set { m_enableForColor = value; Invalidate(); } }
        [System.ComponentModel.Category("文字颜色")]
        public Color ForBackColor { get { return m_forBackColor; } set { m_forBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("文字颜色")]
        public Color ForMouseDownBackColor { get { return m_forMouseDownBackColor; } set { m_forMouseDownBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("文字颜色")]
        public Color ForMouseOverBackColor { get { return m_forMouseOverBackColor; } set { m_forMouseOverBackColor = value; Invalidate(); } }
        [System.ComponentModel.Category("图片")]
        public Image ButtonbackImage { get { return m_buttonbackImage; } set { m_buttonbackImage = value; Invalidate(); } }
        [System.ComponentModel.Category("图片")]
        public Image ButtonMouseDownImage { get { return m_buttonMouseDownImage; } set { m_buttonMouseDownImage = value; Invalidate(); } }
        [System.ComponentModel.Category("图片")]
        public Image ButtonMouseOverImage { get { return m_buttonMouseOverImage; } set { m_buttonMouseOverImage = value; Invalidate(); } }
        [System.ComponentModel.Category("图片")]
        public Image EnableImage { get { return m_enableImage; } set { m_enableImage = value; Invalidate(); } }
        [System.ComponentModel.Category("图片")]
        public Point ButtonImagePosition { get { return m_buttonImagePosition; } set { m_buttonImagePosition = value; Invalidate(); } }
        [System.ComponentModel.Category("图片")]
        public Size ButtonImageSize { get { return m_buttonImageSize; } set { m_buttonImageSize = value; Invalidate(); } }
        [System.ComponentModel.Category("文字")]
        public Point ForTextPosition { get { return m_forTextPosition; } set { m_forTextPosition = value; Invalidate(); } }
        [System.ComponentModel.Category("文字")]
        public string ForText { get { return m_strForText; } set { m_strForText = value ?? ""; Invalidate(); } }
        /// <summary>是否画边框</summary>
        public bool HasBorder { get { return m_bHasBorder; } set { m_bHasBorder = value; Invalidate(); } }
        /// <summary>常亮: 未悬停时也用悬停的颜色和图片</summary>
        public bool Highlight { get { return m_bHighlight; } set { m_bHighlight = value; Invalidate(); } }
        /// <summary>背景和边框是否画成从左色到右色的渐变</summary>
        public bool IsChangingColor { get { return m_bIsChangingColor; } set { m_bIsChangingColor = value; Invalidate(); } }
        /// <summary>是否圆角, 圆角半径为 Radius</summary>
        public bool IsRoundRect { get { return m_bIsRoundRect; } set { m_bIsRoundRect = value; Invalidate(); } }
        public int Radius { get { return m_nRadius; } set { m_nRadius = value; Invalidate(); } }
        #endregion

        #region 鼠标状态
        protected override void OnMouseEnter(EventArgs e)
        {
            m_bMouseOver = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_bMouseOver = false;
            m_bMouseDown = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_bMouseDown = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_bMouseDown = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (!Enabled)
            {
                m_bMouseDown = false;
                m_bMouseOver = false;
            }
            Invalidate();
            base.OnEnabledChanged(e);
        }
        #endregion

        #region 绘制
        protected override void OnPaint(PaintEventArgs e)
        {
            Color backLeft, back, borderLeft, border, fore;
            Image image;
            if (!Enabled)
            {
                backLeft = EnableBackColorLeft; back = EnableBackColor;
                borderLeft = EnableBorderColorLeft; border = EnableBorderColor;
                fore = EnableForColor; image = EnableImage ?? ButtonbackImage;
            }
            else if (m_bMouseDown)
            {
                backLeft = ButtonMouseDownBackColorLeft; back = ButtonMouseDownBackColor;
                borderLeft = BorderMouseDownBackColorLeft; border = BorderMouseDownBackColor;
                fore = ForMouseDownBackColor; image = ButtonMouseDownImage ?? ButtonbackImage;
            }
            else if (m_bMouseOver || Highlight)
            {
                backLeft = ButtonMouseOverBackColorLeft; back = ButtonMouseOverBackColor;
                borderLeft = BorderMouseOverBackColorLeft; border = BorderMouseOverBackColor;
                fore = ForMouseOverBackColor; image = ButtonMouseOverImage ?? ButtonbackImage;
            }
            else
            {
                backLeft = ButtonBackColorLeft; back = ButtonBackColor;
                borderLeft = BorderBackColorLeft; border = BorderBackColor;
                fore = ForBackColor; image = ButtonbackImage;
            }
            if (!IsChangingColor)
            {
                backLeft = back;
                borderLeft = border;
            }

            Graphics g = e.Graphics;
            // 圆角外的部分用控件背景色
            g.Clear(BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            if (rect.Width > 0 && rect.Height > 0)
            {
                using (GraphicsPath path = MakePath(rect))
                {
                    using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), backLeft, back, LinearGradientMode.Horizontal))
                    {
                        g.FillPath(brush, path);
                    }
                    if (HasBorder)
                    {
                        using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), borderLeft, border, LinearGradientMode.Horizontal))
                        using (Pen pen = new Pen(brush, 1f))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
            }

            if (image != null && ButtonImageSize.Width > 0 && ButtonImageSize.Height > 0)
            {
                g.DrawImage(image, new Rectangle(ButtonImagePosition, ButtonImageSize));
            }
            if (!string.IsNullOrEmpty(ForText))
            {
                TextRenderer.DrawText(g, ForText, Font, ForTextPosition, fore, TextFormatFlags.NoPadding);
            }
        }

        private GraphicsPath MakePath(Rectangle rect)
        {
            GraphicsPath path = new GraphicsPath();
            int d = Math.Min(Radius * 2, Math.Min(rect.Width, rect.Height));
            if (!IsRoundRect || d <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }
            path.AddArc(rect.X, rect.Y, d, d, 180, 90);
            path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90);
            path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
            path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
        #endregion
    }
}
