/*
 * Provides a borderless base window that paints its own white header, title text, icon and
 * optional stepped-corner outline, and adds its own window buttons, dragging and corner resizing.
 * OnPaint does all the drawing. The first OnActivated creates the close button, and the minimize
 * button when both MaximizeBox and MinimizeBox are set, stores them in windowButtonList and lays
 * them out right to left from the top-right corner; OnResizeEnd lays them out again. WndProc
 * answers hit tests so only the bottom-right square resizes and the rest counts as client area,
 * and OnMouseDown hands a left press to the system's caption drag. OnLoad removes the last two
 * system-menu items before the base load runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyneDor.BaseForms;

public class BaseLoginForm : Form
{
    #region Fields

    /// <summary>
    /// Created on first use by AddWindowButton and keyed by button kind, so each kind is added at
    /// most once.
    /// </summary>
    private Dictionary<WindowButtons, FormButton> windowButtonList;
    /// <summary>
    /// Set after the first OnActivated builds the buttons; OnDeactivate only refreshes once this is
    /// true.
    /// </summary>
    private bool isInitialized = false;
    private bool isMovable = true;
    private bool isResizable = true;
    private bool isRound = false;
    private bool radio = false;
    private bool displayHeader = true;
    /// <summary>
    /// Height in pixels of the painted header band; OnPaint draws the 1-pixel separator line at
    /// this y.
    /// </summary>
    private int headerHeight = 45;

    #endregion

    #region Properties

    [DefaultValue(FormBorderStyle.None), Browsable(false)]
    public new FormBorderStyle FormBorderStyle
    {
        // Always reports None and the setter ignores its value, so the form cannot be given a
        // system border through this property.
        get { return FormBorderStyle.None; }
        set
        {
            base.FormBorderStyle = FormBorderStyle.None;
        }
    }

    public new Padding Padding
    {
        get
        {
            return base.Padding;
        }

        set
        {
            // Top padding is clamped so docked content stays below the painted header: at least 30
            // without a header, at least 60 with one. The constructor's Padding(20, 60, 20, 20)
            // passes unchanged, while a Top of 10 becomes 60 while displayHeader is true.
            if (displayHeader == false)
            {
                if (value.Top < 30)
                {
                    value.Top = 30;
                }
            }
            else
            {
                if (value.Top < 60)
                {
                    value.Top = 60;
                }
            }

            base.Padding = value;
        }
    }

    [System.ComponentModel.Category("窗口Size是否可调")]
    public bool ReSizable 
    {
        get { return this.isResizable; }
        set
        {
            if (this.isResizable != value)
            {
                this.isResizable = value;
                // Changing the flag repaints; HitTestNCA reads it on the next hit test.
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// 窗口是否启用圆角设置
    /// </summary>
    [System.ComponentModel.Category("窗口是否有圆角")]
    public bool IsRound 
    {
        get { return this.isRound; }
        set
        {
            if (this.isRound != value)
            {
                this.isRound = value;
                // OnPaint reads the flag and, when true, replaces the window Region with the
                // stepped outline.
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// 窗口圆角大小
    /// </summary>
    [System.ComponentModel.Category("窗口圆角大小")]
    public bool Radio 
    {
        get { return this.radio; }
        set
        {
            if (this.radio != value)
            {
                this.radio = value;
                this.Invalidate();
            }
        }
    }
    #endregion

    #region Constructors

    public BaseLoginForm()
    {
        SetStyle(ControlStyles.UserPaint | // 禁止重画标题栏
                 ControlStyles.ResizeRedraw | // 调整大小时需要重画
                 ControlStyles.AllPaintingInWmPaint | // WM_PAINT消息中重画
                 ControlStyles.OptimizedDoubleBuffer, true); // 双缓冲

        // Limits a maximized borderless window to the primary screen's working area, so it does
        // not cover the taskbar.
        this.MaximizedBounds = Screen.PrimaryScreen.WorkingArea;
        this.DoubleBuffered = true;
        // Goes through the hiding property, which forces None.
        FormBorderStyle = FormBorderStyle.None;
        // Assigned through the clamping Padding setter, so the header-space rule applies from
        // construction.
        Padding = new Padding(20, 60, 20, 20);
        Size = new Size(360, 405);
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Both gradient stops are white, so the header band paints as plain white.
        e.Graphics.Clear(Color.White);
        Color fontColor = Color.FromArgb(051, 051, 051);

        Color titleBackColor = Color.FromArgb(255, 255, 255);
        Color titleColor = Color.FromArgb(255, 255, 255);
        Rectangle headerRectangle = new Rectangle(0, 0, this.Width, headerHeight);
        using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(headerRectangle, titleBackColor, titleColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
        {
            e.Graphics.FillRectangle(b, headerRectangle);
        }

        using (var sb = new SolidBrush(Color.FromArgb(235, 235, 235)))
        {
            // A 1-pixel light grey line at y = headerHeight (45) separates the header from the
            // body.
            headerRectangle = new Rectangle(0, headerHeight, this.Width, 1);
            e.Graphics.FillRectangle(sb, headerRectangle);
        }

        if (displayHeader == true)
        {
            Font titleFont = new Font("微软雅黑", 11, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            // Mono raises FontChanged (and so another paint) even for an equal font.
            if (!titleFont.Equals(Font)) Font = titleFont;
            else titleFont.Dispose();
            // The title is drawn with the form's Font, which was just set to the title font, so
            // child controls that inherit Font get it too.
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(40, 11), fontColor);
        }

        if (isRound)
        {//绘制带圆角边框的矩形
            // The polygon steps inward over the first 5 pixels of each corner (0,5 → 1,5 → 1,3 →
            // 2,3 → 2,2 → 3,2 → 3,1 → 5,1 → 5,0 at top-left) and mirrors this at the other three
            // corners. x and y are the full form size, since the form has no border.
            List<Point> pList = new List<Point>();
            int x = Width;
            int y = Height;
            pList.Add(new Point(0, 5));
            pList.Add(new Point(1, 5));
            pList.Add(new Point(1, 3));
            pList.Add(new Point(2, 3));
            pList.Add(new Point(2, 2));
            pList.Add(new Point(3, 2));
            pList.Add(new Point(3, 1));
            pList.Add(new Point(5, 1));
            pList.Add(new Point(5, 0));

            pList.Add(new Point(x - 5, 0));
            pList.Add(new Point(x - 5, 1));
            pList.Add(new Point(x - 3, 1));
            pList.Add(new Point(x - 3, 2));
            pList.Add(new Point(x - 2, 2));
            pList.Add(new Point(x - 2, 3));
            pList.Add(new Point(x - 1, 3));
            pList.Add(new Point(x - 1, 5));
            pList.Add(new Point(x, 5));

            pList.Add(new Point(x, y - 5));
            pList.Add(new Point(x - 1, y - 5));
            pList.Add(new Point(x - 1, y - 3));
            pList.Add(new Point(x - 2, y - 3));
            pList.Add(new Point(x - 2, y - 2));
            pList.Add(new Point(x - 3, y - 2));
            pList.Add(new Point(x - 3, y - 1));
            pList.Add(new Point(x - 5, y - 1));
            pList.Add(new Point(x - 5, y));

            pList.Add(new Point(5, y));
            pList.Add(new Point(5, y - 1));
            pList.Add(new Point(3, y - 1));
            pList.Add(new Point(3, y - 2));
            pList.Add(new Point(2, y - 2));
            pList.Add(new Point(2, y - 3));
            pList.Add(new Point(1, y - 3));
            pList.Add(new Point(1, y - 5));
            pList.Add(new Point(0, y - 5));
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddPolygon(pList.ToArray());
            Pen pen = new Pen(Color.FromArgb(153, 153, 153), 2f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            e.Graphics.DrawPath(pen, path);
            pen.Dispose();
            // The Region clips the window to the polygon, so corner pixels outside it are neither
            // shown nor hit by the mouse. It is rebuilt on every paint, and ResizeRedraw triggers
            // a paint on resize, so the outline follows the form's size.
            this.Region = new Region(path);
        }
        if (ShowIcon)
        {
            // The icon sits left of the title text, which starts at x 40.
            Rectangle iconRectangle = new Rectangle(10, 8, 28, 28);
            using (Bitmap bmpIcon = this.Icon.ToBitmap())
                e.Graphics.DrawImage(bmpIcon, iconRectangle);
        }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
    }

    protected override void OnDeactivate(EventArgs e)
    {
        base.OnDeactivate(e);
        // Before the first activation builds the buttons, nothing is refreshed here.
        if (isInitialized)
        {
            Refresh();
        }
    }
    public bool FocusMe()
    {
        // Returns the result of SetForegroundWindow, which is false when Windows does not bring
        // the window forward.
        return WinApi.SetForegroundWindow(Handle);
    }

    protected override void OnLoad(EventArgs e)
    {
        // Runs before base.OnLoad, so the system menu is already trimmed when Load handlers run.
        RemoveCloseButton();
        base.OnLoad(e);
    }

    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);
        if (!isInitialized)
        {
            if (ControlBox)
            {
                // Close is added whenever ControlBox is set; Minimize only when MaximizeBox and
                // MinimizeBox are both true. No Maximize button is created.
                AddWindowButton(WindowButtons.Close);
                if (MaximizeBox)
                {
                    if (MinimizeBox)
                    {
                        AddWindowButton(WindowButtons.Minimize);
                    }
                }
                // Positions come from the client width at this moment; OnResizeEnd recomputes them
                // after a user resize.
                UpdateWindowButtonPosition();
            }
            isInitialized = true;
        }

        if (DesignMode)
        {
            return;
        }
        Refresh();
    }

    protected override void OnResizeEnd(EventArgs e)
    {
        base.OnResizeEnd(e);
        UpdateWindowButtonPosition();
    }

    protected override void WndProc(ref Message m)
    {
        base.WndProc(ref m);

        if (!DesignMode)
        {
            // 0x84 is WM_NCHITTEST. The base result is overwritten, so this answer decides how the
            // mouse acts on the borderless window.
            if (m.Msg == 0x84)
            {
                m.Result = HitTestNCA(m.HWnd, m.WParam, m.LParam);
            }
        }
    }

    private IntPtr HitTestNCA(IntPtr hwnd, IntPtr wparam, IntPtr lparam)
    {
        // The screen point is packed as low and high signed 16 bits of lparam. For example,
        // 0x00C80064 gives x 100 and y 200, and 0x00C8FF9C x -100 on a monitor left of the primary one.
        Point vPoint = new Point((short)((long)lparam & 0xFFFF), (short)((long)lparam >> 16 & 0xFFFF));
        vPoint = PointToClient(vPoint);
        // The resize grip is a square whose side is the larger of the right and bottom padding;
        // with Padding(20, 60, 20, 20) it is a 20×20 square in the bottom-right corner.
        int len = Math.Max(Padding.Right, Padding.Bottom);
        if (isResizable == true)
        {
            //右下角区域用于调整窗口大小
            Rectangle rect = new Rectangle(this.ClientRectangle.Width - len, this.ClientRectangle.Height - len, len, len);

            if (rect.Contains(vPoint))
            {
                // HTBOTTOMRIGHT makes Windows show the diagonal cursor and run its own resize when
                // this square is dragged.
                return new IntPtr(0x11);
            }
        }
        // HTCLIENT everywhere else, so mouse presses reach OnMouseDown, which starts the move.
        return new IntPtr(0x1);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button == MouseButtons.Left && isMovable)
        {
            // A maximized window is not dragged.
            if (WindowState == FormWindowState.Maximized)
            {
                return;
            }
            MoveControl();
        }
    }
    private void MoveControl()
    {
        // Capture is released first so that the system move loop, not this form, receives the
        // following mouse input.
        WinApi.ReleaseCapture();
        this.MaximizedBounds = Screen.PrimaryScreen.WorkingArea;
        // Sends WM_NCLBUTTONDOWN with HTCAPTION (2), so Windows moves the window as if its title
        // bar were being dragged.
        WinApi.SendMessage(this.Handle, 0xA1, 2, 0);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        // Repaints so the new enabled state shows.
        Invalidate();
    }

    private void AddWindowButton(WindowButtons button)
    {
        if (windowButtonList == null)
            windowButtonList = new Dictionary<WindowButtons, FormButton>();
        // A repeated request for the same kind is ignored, so a later activation cannot add a
        // second button.
        if (windowButtonList.ContainsKey(button))
            return;

        FormButton btn = new FormButton();
        if (button == WindowButtons.Close)
        {
            btn.Text = "×";
        }
        else if (button == WindowButtons.Minimize)
        {
            btn.Text = "-";
        }
        // Tag carries the kind back to WindowButton_Click.
        btn.Tag = button;
        btn.Size = new Size(25, 20);
        // Top and Right anchoring keeps each button the same distance from the right edge while
        // the form resizes.
        btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btn.Click += new EventHandler(WindowButton_Click);
        Controls.Add(btn);
        windowButtonList.Add(button, btn);
    }

    private void WindowButton_Click(object sender, EventArgs e)
    {
        FormButton btn = sender as FormButton;
        if (btn != null)
        {
            WindowButtons wb = (WindowButtons)btn.Tag;
            if (wb == WindowButtons.Close)
            {
                Close();
            }
            else if (wb == WindowButtons.Minimize)
            {
                WindowState = FormWindowState.Minimized;
            }
        }
    }

    private void UpdateWindowButtonPosition()
    {
        if (!ControlBox)
        {
            return;
        }

        // Order in which slots are filled from the right: Close first, then Minimize.
        Dictionary<int, WindowButtons> btnLocation = new Dictionary<int, WindowButtons> { { 0, WindowButtons.Close }, { 1, WindowButtons.Minimize } };
        // The right-most slot is 30 pixels from the right edge, and each further slot is 25 pixels
        // to its left. With a client width of 360, Close goes to (330, 5) and Minimize to (305,
        // 5).
        Point startPoint = new Point(ClientRectangle.Width - 30, 5);
        int RightPos = startPoint.X - 25;

        FormButton last = null;

        // A lone button takes the right-most slot, whatever its kind.
        if (windowButtonList.Count == 1)
        {
            foreach (var i in windowButtonList)
            {
                i.Value.Location = startPoint;
            }
            Refresh();
            return;
        }

        foreach (var i in btnLocation)
        {
            bool hasButton = windowButtonList.ContainsKey(i.Value);
            // The first present button in btnLocation order takes startPoint. Each later present
            // button takes RightPos, which then moves 25 pixels left, and absent kinds are
            // skipped.
            if ((last == null) & (hasButton))
            {   //first Button
                last = windowButtonList[i.Value];
                last.Location = startPoint;
            }
            else
            {
                if ((last == null) || (!hasButton))
                    continue;

                windowButtonList[i.Value].Location = new Point(RightPos, 5);
                RightPos -= 25;
            }
        }
        Refresh();
    }

    public void RemoveCloseButton()
    {
        // Passing false returns the window's own system menu; a zero handle means there is no menu
        // to change.
        IntPtr hMenu = WinApi.GetSystemMenu(Handle, false);
        if (hMenu == IntPtr.Zero)
        {
            return;
        }
        int menuItemCount = WinApi.GetMenuItemCount(hMenu);
        if (!(menuItemCount > 0))
        {
            return;
        }
        // Items are removed by index, the last one first. Removing the last item first keeps
        // menuItemCount - 2 pointing at the same item, so with 7 items, index 6 goes and then index 5.
        WinApi.RemoveMenu(hMenu, (uint)(menuItemCount - 1), 0x1400u);
        // 0x1400 is MF_BYPOSITION | MF_REMOVE, so the second argument is read as an index and the
        // item is detached without destroying any submenu.
        WinApi.RemoveMenu(hMenu, (uint)(menuItemCount - 2), 0x1400u);
        // Redraws the menu bar so the removal takes effect.
        WinApi.DrawMenuBar(Handle);
    }

    private Rectangle MeasureText(Graphics g, Rectangle clientRectangle, Font font, string text, TextFormatFlags flags)
    {
        // A width of int.MaxValue keeps the text on one line; the result keeps the client
        // rectangle's origin and takes the measured size.
        Size proposedSize = new Size(int.MaxValue, int.MinValue);
        Size s = TextRenderer.MeasureText(g, text, font, proposedSize, flags);
        return new Rectangle(clientRectangle.X, clientRectangle.Y, s.Width, s.Height);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseLoginForm));
        this.SuspendLayout();
        this.ClientSize = new Size(284, 262);
        this.FormBorderStyle = FormBorderStyle.None;
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.Name = "BaseLoginForm";
        this.ResumeLayout(false);
    }
    #endregion

    #region Others

    enum WindowButtons { Minimize, Maximize, Close }

    class FormButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// isHovered and isPressed choose the glyph colour in OnPaint; each mouse handler updates
        /// one of them and invalidates.
        /// </summary>
        bool isHovered = false;
        bool isPressed = false;

        public FormButton()
        {
            SetStyle(ControlStyles.UserPaint | // 禁止重画标题栏
                    ControlStyles.ResizeRedraw | // 调整大小时需要重画
                    ControlStyles.AllPaintingInWmPaint | // WM_PAINT消息中重画
                    ControlStyles.OptimizedDoubleBuffer, true); // 双缓冲
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color backColor = Color.FromArgb(255, 255, 255);
            Color foreColor;
            // Colour priority: hovered and not pressed is mid grey, hovered and pressed is black,
            // disabled is light blue, and otherwise light grey; the first two cases also require
            // Enabled.
            if (isHovered && !isPressed && Enabled)
            {
                foreColor = Color.FromArgb(102, 102, 102);
            }
            else if (isHovered && isPressed && Enabled)
            {
                foreColor = Color.FromArgb(0, 0, 0);
            }
            else if (!Enabled)
            {
                foreColor = Color.FromArgb(194, 245, 255);
            }
            else
            {
                foreColor = Color.FromArgb(153, 153, 153);
            }

            e.Graphics.Clear(backColor);
            using Font f = new Font("微软雅黑", 18f);
            using SolidBrush brush = new SolidBrush(foreColor);
            Size s = TextRenderer.MeasureText(Text, f);
            // Centres the measured glyph box in the button; for the 25×20 size the text is drawn
            // at (12 - w/2, 10 - h/2), using integer division.
            e.Graphics.DrawString(Text, f, brush, new Point(Width / 2 - s.Width / 2, Height / 2 - s.Height / 2));
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            isHovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isPressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Cleared on a release of any mouse button, not only the left one.
            isPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving clears hover but not isPressed, so OnPaint falls back to the default grey
            // until the button is released.
            isHovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }
    }
    #endregion
}
