/*
 * A WinForms TextBox subclass that paints its own one-pixel rounded border and an optional
 * placeholder text, and can restrict typing to digits. The appearance setters and the mouse and
 * focus handlers only change state and call Invalidate. The resulting WM_PAINT reaches WndProc,
 * which lets the native control paint first and then draws the border and placeholder through the
 * window DC. The border color depends on HotTrack, focus and a mouse-over flag that the mouse and
 * Enter/Leave handlers keep up to date. OnKeyPress applies the digit filter and shows its tooltip
 * hint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CyneDor
{
    public class DorderixTextBox : TextBox
    {
        #region 声明变量

        /// <summary>
        /// Placeholder that WndProc draws only while Text is empty and the box is unfocused; when
        /// null or empty, nothing is drawn.
        /// </summary>
        private string _emptyTextTip;
        private bool _HotTrack = true;
        private Color _BorderColor = Color.FromArgb(167, 166, 170);
        private Color _HotColor = Color.Black;
        /// <summary>
        /// Set by OnMouseMove and OnEnter, and cleared by OnMouseLeave and OnLeave. With HotTrack
        /// on, it makes WndProc use HotColor even when the box is unfocused.
        /// </summary>
        private bool _IsMouseOver = false;
        private bool _EnableKeyboard = false;
        private Point _KeyboardLocation = new Point(0, 0);
        /// <summary>
        /// When true, OnKeyPress accepts only digits and backspace, and blocks further typing once
        /// the text has two characters and nothing is selected.
        /// </summary>
        private bool _IsOnlyNumber = false;
        #endregion

        #region windows message
        /// <summary>
        /// WndProc redraws the border only after these two messages; for every other message it
        /// just releases the window DC.
        /// </summary>
        private const int WM_CTLCOLOREDIT = 0x0133;
        private const int WM_PAINT = 0xf;

        /// <summary>
        /// Hint for rejected keys. OnKeyPress replaces it on each rejection and disposes it on an
        /// accepted key, and Dispose releases the last one.
        /// </summary>
        private ToolTip m_ToolTip;

        /// <summary>
        /// GetWindowDC returns a DC for the whole window, including the non-client border area.
        /// Every DC it returns must be handed back with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        #endregion

        [Category("外观"), Description("当Text属性为空时编辑框内出现的提示文本")]
        public string EmptyTextTip
        {
            get => _emptyTextTip;
            set
            {
                // Comparing first avoids a repaint when the same tip is assigned again.
                if (_emptyTextTip != value)
                {
                    _emptyTextTip = value;
                    Invalidate();
                }
            }
        }

        [Description("获取或设置EmptyTextTip的颜色")]
        public Color EmptyTextTipColor
        {
            get => _emptyTextTipColor;
            set
            {
                if (_emptyTextTipColor != value)
                {
                    _emptyTextTipColor = value;
                    Invalidate();
                }
            }
        }

        [Category("行为"),
        Description("获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化。只在控件的BorderStyle为FixedSingle时有效"),
        DefaultValue(true)]
        public bool HotTrack
        {
            get
            {
                return this._HotTrack;
            }
            set
            {
                // Invalidate makes WndProc run again, so the border color is chosen anew right
                // away.
                this._HotTrack = value;
                this.Invalidate();
            }
        }
        [Category("外观"),
        Description("获得或设置控件的边框颜色"),
        DefaultValue(typeof(Color), "#A7A6AA")]
        public Color BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                this._BorderColor = value;
                this.Invalidate();
            }
        }
        [Category("外观"),
        Description("获得或设置当鼠标经过控件时控件的边框颜色。只在控件的BorderStyle为FixedSingle时有效"),
        DefaultValue(typeof(Color), "#335EA8")]
        public Color HotColor
        {
            get
            {
                return this._HotColor;
            }
            set
            {
                this._HotColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Only stored and returned; the setter does not invalidate, because the painting code
        /// never reads this value.
        /// </summary>
        public bool EnableKeyboard
        {
            get
            {
                return this._EnableKeyboard;
            }
            set
            {
                this._EnableKeyboard = value;
            }
        }
        public Point KeyboardLocation
        {
            get
            {
                return this._KeyboardLocation;
            }
            set
            {
                this._KeyboardLocation = value;
            }
        }
        public bool IsOnlyNumber
        {
            get { return _IsOnlyNumber; }
            set { _IsOnlyNumber = value; }
        }

        private Color _emptyTextTipColor = Color.DarkGray;

        /// <summary>
        /// Every move sets the hover flag and, with HotTrack on, queues a repaint, so the border
        /// turns HotColor on the first move inside the control.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this._IsMouseOver = true;
            if (_HotTrack)
            {
                this.Invalidate();
            }
        }
        /// <summary>
        /// The flag is cleared before the repaint is queued, so that repaint draws BorderColor
        /// unless the box has focus.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this._IsMouseOver = false;
            if (_HotTrack)
            {
                this.Invalidate();
            }
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// With HotTrack on, focus changes the border color, so both focus handlers queue a
        /// repaint.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (_HotTrack)
            {
                this.Invalidate();
            }
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            if (this._HotTrack)
            {
                this.Invalidate();
            }
            base.OnLostFocus(e);
        }
        /// <summary>
        /// base.WndProc runs first, so the native edit control finishes its own painting before the
        /// border is drawn over it. A window DC is fetched for every message; if none is available,
        /// nothing is drawn. In both branches the Graphics is disposed before ReleaseDC hands the
        /// DC back.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            IntPtr hdc = GetWindowDC(m.HWnd);
            if (IntPtr.Zero == hdc)
                return;

            Graphics g = Graphics.FromHdc(hdc);
            if (m.Msg == WM_PAINT || m.Msg == WM_CTLCOLOREDIT)
            {
                if (hdc.ToInt32() == 0)
                {
                    return;
                }
                // Other border styles get no custom frame and no placeholder; only the cleanup
                // below runs.
                if (BorderStyle == BorderStyle.FixedSingle)
                {
                    Pen borderPen = new Pen(_BorderColor, 1);
                    // With HotTrack off the pen keeps BorderColor. With HotTrack on, it uses
                    // HotColor when the box is focused or hovered, and BorderColor otherwise.
                    if (_HotTrack)
                    {
                        if (this.Focused)
                            borderPen.Color = _HotColor;
                        else
                        {
                            if (this._IsMouseOver)
                                borderPen.Color = _HotColor;
                            else
                                borderPen.Color = _BorderColor;
                        }
                    }
                    // Subtracting one keeps the one-pixel pen inside the window; for a 100x30 box
                    // the frame is (0,0,99,29).
                    Rectangle ContentRect = new Rectangle(0, 0, Width - 1, Height - 1);
                    // The square white outline is painted first, so the corners outside the
                    // radius-2 rounded border show white rather than what was there before.
                    using (Pen whitePen = new Pen(Color.White))
                        g.DrawRectangle(whitePen, ContentRect);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    DrawRoundRectangle(g, borderPen, ContentRect, 2);
                    // The placeholder is drawn in the client rectangle with flags derived from
                    // TextAlign and RightToLeft, so it follows the box's alignment.
                    if (Text.Length == 0 && !string.IsNullOrEmpty(EmptyTextTip) && !Focused)
                        TextRenderer.DrawText(g, EmptyTextTip, Font, ClientRectangle, EmptyTextTipColor, GetTextFormatFlags(this.TextAlign, RightToLeft == RightToLeft.Yes));
                    borderPen.Dispose();
                }
                m.Result = IntPtr.Zero;
                g.Dispose();
                ReleaseDC(m.HWnd, hdc);
            }
            else
            {
                g.Dispose();
                ReleaseDC(m.HWnd, hdc);
            }
        }


        /// <summary>
        /// 绘制圆角矩形（空心的）
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pen"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius">圆角的大小</param>
        public static void DrawRoundRectangle(Graphics g, Pen pen, Rectangle rect, int cornerRadius)
        {
            // The path is disposed as soon as it has been drawn.
            using (GraphicsPath RectPath = CreateRoundedRectanglePath(rect, cornerRadius))
                g.DrawPath(pen, RectPath);
        }
        /// <summary>
        /// 绘制圆角矩形（实心的）
        /// </summary>
        /// <param name="g"></param>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius">圆角的大小</param>
        public static void FillRoundRectangle(Graphics g, Brush brush, Rectangle rect, int cornerRadius)
        {
            using (GraphicsPath RectPath = CreateRoundedRectanglePath(rect, cornerRadius))
                g.FillPath(brush, RectPath);
        }
        /// <summary>
        /// 创建圆角矩形路径
        /// </summary>
        /// <param name="rect">矩形范围</param>
        /// <param name="cornerRadius">圆角半径</param>
        /// <returns>圆角矩形路径</returns>
        internal static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
        {
            // Each corner is a quarter arc inside a square of side 2*cornerRadius, and lines join
            // the corners clockwise from the top-left. With rect (0,0,99,29) and radius 2, the 4x4
            // arc boxes sit at (0,0), (95,0), (95,25) and (0,25). GraphicsPath joins consecutive
            // segments of one figure, and CloseFigure links the last line back to the first arc.
            // The caller owns the returned path and must dispose it.
            GraphicsPath RoundedRect = new GraphicsPath();
            RoundedRect.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
            RoundedRect.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - cornerRadius * 2, rect.Y);
            RoundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
            RoundedRect.AddLine(rect.Right, rect.Y + cornerRadius * 2, rect.Right, rect.Y + rect.Height - cornerRadius * 2);
            RoundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y + rect.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            RoundedRect.AddLine(rect.Right - cornerRadius * 2, rect.Bottom, rect.X + cornerRadius * 2, rect.Bottom);
            RoundedRect.AddArc(rect.X, rect.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            RoundedRect.AddLine(rect.X, rect.Bottom - cornerRadius * 2, rect.X, rect.Y + cornerRadius * 2);
            RoundedRect.CloseFigure();
            return RoundedRect;
        }
        /// <summary>
        /// 根据TextBox的对齐方式返回值
        /// </summary>
        /// <param name="alignment"></param>
        /// <param name="rightToleft"></param>
        /// <returns></returns>
        private static TextFormatFlags GetTextFormatFlags(HorizontalAlignment alignment, bool rightToleft)
        {
            // SingleLine|WordBreak is the base, and right-to-left adds Right and RightToLeft. For
            // example, Center with left-to-right gives
            // SingleLine|WordBreak|HorizontalCenter|VerticalCenter, while Left adds only
            // VerticalCenter and keeps the default left alignment.
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.WordBreak;
            if (rightToleft)
                flags = flags | TextFormatFlags.Right | TextFormatFlags.RightToLeft;
            switch (alignment)
            {
                case HorizontalAlignment.Center:
                    flags = flags | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case HorizontalAlignment.Left:
                    flags = flags | TextFormatFlags.VerticalCenter;
                    break;
                case HorizontalAlignment.Right:
                    flags = flags | TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
            }
            return flags;
        }

        #region Override Method

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// Entering the box by keyboard also sets the hover flag, so a box reached with Tab is
        /// highlighted like a hovered one.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            this._IsMouseOver = true;
            if (_HotTrack)
            {
                this.Invalidate();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // 离开时清除进入时设置的悬停标志, 边框恢复
            this._IsMouseOver = false;
        }

        /// <summary>
        /// The base handler runs first, and the filter may then set Handled to drop the key.
        /// Backspace (char 8) always passes. A character that char.IsNumber refuses is dropped with
        /// a hint. A digit is dropped when the text already has two or more characters and nothing
        /// is selected: typing '3' into "12" is dropped, but replacing a selection is allowed. Any
        /// accepted key disposes the current hint.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (IsOnlyNumber)
            {
                if (!char.IsNumber(e.KeyChar) && e.KeyChar != (char)8)
                {
                    e.Handled = true;
                    // The old tooltip is disposed before a new one is made, so only one hint stays
                    // attached to the control.
                    if (m_ToolTip == null)
                    {
                        m_ToolTip = new ToolTip();
                    }
                    else
                    {
                        m_ToolTip.Dispose();
                        m_ToolTip = new ToolTip();
                    }
                    // The hint appears after a short delay and stays for 2.5 seconds.
                    m_ToolTip.AutomaticDelay = 50;
                    m_ToolTip.AutoPopDelay = 2500;
                    m_ToolTip.SetToolTip(this, "不可接受的字符!");
                }
                else if (this.Text.Length > 1 && e.KeyChar != (char)8 && this.SelectionLength == 0)
                {
                    e.Handled = true;
                    if (m_ToolTip == null)
                    {
                        m_ToolTip = new ToolTip();
                    }
                    else
                    {
                        m_ToolTip.Dispose();
                        m_ToolTip = new ToolTip();
                    }
                    m_ToolTip.AutomaticDelay = 50;
                    m_ToolTip.AutoPopDelay = 2500;
                    m_ToolTip.SetToolTip(this, "不能超过两位!");
                }
                else
                {
                    if (m_ToolTip != null)
                        m_ToolTip.Dispose();
                }
            }
        }
        #endregion
        #region 重写资源释放函数
        /// <summary>
        /// The designer container and the hint tooltip are released only when disposing from
        /// managed code; after that the base TextBox cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (m_ToolTip != null))
            {
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
