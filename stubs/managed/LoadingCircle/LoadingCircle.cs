// Stand-in for the outside spinner control CNPOPSOFT.Controls.LoadingCircle (not served by any
// registry here): a small working spinner with the members the designers and code use.
// While Active it turns NumberSpoke spokes (from InnerCircleRadius to OuterCircleRadius,
// SpokeThickness wide, in Color fading out) around the control's centre, one step per
// RotationSpeed ms. SetLocation/SetLocationOffSet place it in content coordinates plus a scroll offset.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CNPOPSOFT.Controls
{
    public class LoadingCircle : Control
    {
        public enum StylePresets { MacOSX, Firefox, IE7, Custom }

        private Timer m_timer;
        private bool m_bActive = false;
        private Color m_color = Color.DarkGray;
        private int m_nInnerCircleRadius = 8;
        private int m_nOuterCircleRadius = 10;
        private int m_nNumberSpoke = 10;
        private int m_nSpokeThickness = 4;
        private int m_nProgress = 0;
        private StylePresets m_stylePreset = StylePresets.Custom;
        private Point m_ptLocation = new Point(0, 0);

        public LoadingCircle()
        {
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.SupportsTransparentBackColor, true);
            m_timer = new Timer();
            m_timer.Interval = 100;
            m_timer.Tick += OnTimerTick;
        }

        public bool Active
        {
            get { return m_bActive; }
            set { m_bActive = value; m_timer.Enabled = value; Invalidate(); }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; Invalidate(); }
        }

        public int InnerCircleRadius
        {
            get { return m_nInnerCircleRadius; }
            set { m_nInnerCircleRadius = value; Invalidate(); }
        }

        public int OuterCircleRadius
        {
            get { return m_nOuterCircleRadius; }
            set { m_nOuterCircleRadius = value; Invalidate(); }
        }

        public int NumberSpoke
        {
            get { return m_nNumberSpoke; }
            set { m_nNumberSpoke = Math.Max(1, value); Invalidate(); }
        }

        /// <summary>每转一格的间隔(毫秒)</summary>
        public int RotationSpeed
        {
            get { return m_timer.Interval; }
            set { m_timer.Interval = Math.Max(1, value); }
        }

        public int SpokeThickness
        {
            get { return m_nSpokeThickness; }
            set { m_nSpokeThickness = value; Invalidate(); }
        }

        /// <summary>预设外观; Custom 不改变当前外观</summary>
        public StylePresets StylePreset
        {
            get { return m_stylePreset; }
            set
            {
                m_stylePreset = value;
                switch (value)
                {
                    case StylePresets.MacOSX: SetCircleAppearance(12, 2, 5, 11); break;
                    case StylePresets.Firefox: SetCircleAppearance(9, 4, 6, 7); break;
                    case StylePresets.IE7: SetCircleAppearance(24, 4, 7, 9); break;
                }
            }
        }

        public void SetCircleAppearance(int numberSpoke, int spokeThickness, int innerCircleRadius, int outerCircleRadius)
        {
            NumberSpoke = numberSpoke;
            SpokeThickness = spokeThickness;
            InnerCircleRadius = innerCircleRadius;
            OuterCircleRadius = outerCircleRadius;
        }

        /// <summary>位置(内容坐标), 滚动偏移由 SetLocationOffSet 加上</summary>
        public void SetLocation(Point pt)
        {
            m_ptLocation = pt;
            Location = pt;
        }

        public void SetLocationOffSet(int hOffset, int vOffset)
        {
            Location = new Point(m_ptLocation.X + hOffset, m_ptLocation.Y + vOffset);
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            m_nProgress = (m_nProgress + 1) % m_nNumberSpoke;
            if (Visible)
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            PointF center = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < m_nNumberSpoke; i++)
            {
                // 当前格最亮, 往后逐渐变淡; 不转时全部同色
                int nAge = m_bActive ? (m_nProgress - i + m_nNumberSpoke) % m_nNumberSpoke : 0;
                int nAlpha = 255 - nAge * 200 / m_nNumberSpoke;
                double angle = 2 * Math.PI * i / m_nNumberSpoke - Math.PI / 2;
                PointF from = new PointF(center.X + (float)(m_nInnerCircleRadius * Math.Cos(angle)), center.Y + (float)(m_nInnerCircleRadius * Math.Sin(angle)));
                PointF to = new PointF(center.X + (float)(m_nOuterCircleRadius * Math.Cos(angle)), center.Y + (float)(m_nOuterCircleRadius * Math.Sin(angle)));
                using (Pen pen = new Pen(Color.FromArgb(nAlpha, m_color), m_nSpokeThickness))
                {
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    e.Graphics.DrawLine(pen, from, to);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
