/*
 * Draws a file list control entirely by hand: LIST_ITEM entries appear as a centred icon grid, a
 * detail list with a title bar and draggable column dividers, or transfer rows with progress bars,
 * along with the control's own two scroll bars. Public calls such as AddFile, SortTable and
 * SetDisplayMode change m_listItems and then recompute the layout in order. CalcViewParam sets
 * counts and content size, UpdateItemRect sets item rectangles, and UpdateScroll and
 * CorrelateViewScroll set up the bars. Item rectangles stay in unscrolled content coordinates, and
 * painting and hit tests add both view offsets. Mouse handlers update selection, renaming,
 * rubber-band and scroll state, and a timer repaints whenever m_bNeedRefresh is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace CyneDor
{
    public partial class DorderixFileList : UserControl
    {
        /// <summary>
        /// Static, so every instance shares one image list. It holds two images per icon key: pair
        /// k sits at index 2k, which is drawn in the list, and at 2k+1, which is used for menu
        /// entries.
        /// </summary>
        protected static ImageList m_imgList = new ImageList();
        protected FileIconUtil _iconUtil = new FileIconUtil();
        /// <summary>
        /// Maps an icon key to its pair index in m_imgList. Each instance has its own table, while
        /// the image list itself is shared.
        /// </summary>
        protected Hashtable m_icoHash = new Hashtable();

        private bool m_bMouseMove = false;
        /// <summary>
        /// True from mouse down to mouse up. Paint code reads it to choose the pressed highlight
        /// colours.
        /// </summary>
        protected bool m_bMouseDown = false;
        /// <summary>
        /// Set by OnMouseHover only in list mode and cleared on mouse leave. It gates the list-row
        /// and title-bar hover colours.
        /// </summary>
        protected bool m_bMouseHover = false;

        protected bool m_bIsDrawTitleBar = false;
        /// <summary>
        /// Set by CalcViewParam when the items need more space than the visible cells. It decides
        /// whether the vertical bar is drawn and used, and whether layout leaves room for it.
        /// </summary>
        protected bool m_bVScroll = false;
        /// <summary>
        /// True while a rubber-band selection is being dragged, from a press that starts a band
        /// until mouse up.
        /// </summary>
        protected bool m_bMutiSelect = false;
        /// <summary>
        /// Written only in list mode, by CalcViewParam, from the width the columns need.
        /// </summary>
        protected bool m_bHScroll = false;
        /// <summary>
        /// Rebuilt on each paint from the band anchor to the mouse. Its width and height are
        /// negative when the drag goes up or left.
        /// </summary>
        private Rectangle rectMutiSelect;

        /// <summary>
        /// Row height: 64 in icon and progress modes and 28 in list mode, set by SetDisplayMode. In
        /// icon mode it is also the cell width used to count columns.
        /// </summary>
        protected int m_nItemHeight = 64;
        /// <summary>
        /// Vertical scroll offset, zero or negative, added to every stored Y when drawing and hit
        /// testing.
        /// </summary>
        protected int m_nViewOfset = 0;
        /// <summary>
        /// Total content height. It equals the control height exactly when everything fits, which
        /// LimitViewOfst treats as nothing to scroll.
        /// </summary>
        protected int m_nViewHeight = 0;
        protected DorderixScrollBar m_DorderixVscroll;

        protected DorderixScrollBar m_DorderixHscroll;
        /// <summary>
        /// Horizontal scroll offset, zero or negative, added to every stored X.
        /// </summary>
        protected int m_nHViewOfset=0;
        /// <summary>
        /// Width the list-mode columns need. It equals the control width when they fit.
        /// </summary>
        protected int m_nListViewWidth = 0;

        protected int m_nColCount;
        protected int m_nRowCount;

        /// <summary>
        /// Stored by SetAutoSort.
        /// </summary>
        protected bool m_bAutoSort = false;
        /// <summary>
        /// True means ascending, with folders ahead of files. False means descending, with files
        /// ahead of folders.
        /// </summary>
        protected bool m_bOrderSeq = true;

        /// <summary>
        /// Display order is list order. The rectangles stored here are in content coordinates,
        /// without scroll offsets.
        /// </summary>
        protected List<LIST_ITEM> m_listItems = new List<LIST_ITEM>();
        protected string m_strCurrentPath;
        /// <summary>
        /// One tooltip shared by all items. OnMouseMove shows it with an item's modified date and
        /// size.
        /// </summary>
        protected ToolTip m_ToolTip = new ToolTip();
        protected SORT_TYPE m_sortType = SORT_TYPE.NAME_SORT;
        protected DISPLAY_MODE m_nDisplayMode = DISPLAY_MODE.MODE_ICON;

        /// <summary>
        /// The three layouts. Each has its own row height, item rectangles and drawing branch.
        /// </summary>
        public enum DISPLAY_MODE
        {
            /// <summary>
            /// One-column detail rows under a title bar, with date, type and size columns.
            /// </summary>
            MODE_LIST,
            /// <summary>
            /// A grid of 62-pixel cells, centred in the available width, with names wrapped or cut
            /// below the icon.
            /// </summary>
            MODE_ICON,
            /// <summary>
            /// Full-width rows showing the name, transferred and total size, speed and a progress
            /// bar.
            /// </summary>
            MODE_PROG,
        }
        /// <summary>
        /// Keys for SortTable. Folders and files are always grouped apart before the key is applied
        /// within each group.
        /// </summary>
        public enum SORT_TYPE
        {
            /// <summary>
            /// SortTable has no case for this value, so sorting with it only groups folders and
            /// files.
            /// </summary>
            DEFAULT_SORT,
            NAME_SORT,
            MODIFY_SORT,
            TYPE_SORT,
            SIZE_SORT
        }
        /// <summary>
        /// Header rectangle for list mode. OnPaint moves its X with the horizontal scroll, and all
        /// column offsets are measured from that X.
        /// </summary>
        protected Rectangle m_rectTitleBar;
        /// <summary>
        /// Index of the item whose tooltip was last shown, or -1 before any.
        /// </summary>
        protected int m_nMouseHover = -1;
        /// <summary>
        /// Millisecond stamp of the last tooltip. A new tooltip needs more than 3000 ms after it.
        /// </summary>
        protected long m_nHoverTime = 0;
        /// <summary>
        /// Rename box shown over an item's name. Drawtext adds it to Controls and shows it while
        /// the item's bEditName is set.
        /// </summary>
        private DorderixEditBox m_txtFileNameBox = new DorderixEditBox();

        /// <summary>
        /// Filled only while ItemNameChange is being raised. Handlers read both names through
        /// GetItemRename.
        /// </summary>
        protected string m_strOldItemName;
        protected string m_strNewItemName;
        public delegate void ItemNameChangeHandle(object sender, EventArgs e);
        /// <summary>
        /// Raised by ReNameFile when a rename is committed, by a press elsewhere or by Enter in the
        /// rename box.
        /// </summary>
        public event ItemNameChangeHandle ItemNameChange;
        /// <summary>
        /// Bound to each menu entry that LoadMenuStripCreateFile adds. The clicked ToolStripItem
        /// arrives as sender.
        /// </summary>
        public event ItemNameChangeHandle ItemMenuClick;

        //菜单栏
        protected ContextMenuStrip m_MenuPoup = new ContextMenuStrip();

        /// <summary>
        /// Dirty flag. Input handlers set it and OnTimerRefresh turns it into one repaint.
        /// </summary>
        protected bool m_bNeedRefresh = false;
        /// <summary>
        /// Anchor of the rubber band, in client coordinates, set by the press that starts it.
        /// </summary>
        private Point mutiSelectPoint;
        /// <summary>
        /// Time of the press that last selected an item in list mode. It is used for the 0.5 s edit
        /// check.
        /// </summary>
        private DateTime mouseDownTime = DateTime.Now;

        // 自绘滚动条，记录滚动条的边界，大小，各个按钮状态
        public struct DorderixScrollBar
        {
            /// <summary>
            /// A mutable struct held in the fields m_DorderixVscroll and m_DorderixHscroll. Methods
            /// called on those fields change them in place; called on a copy, such as a local
            /// variable, the change is lost. nCurPos is the slider's distance in pixels from the
            /// start of rectSliderArea.
            /// </summary>
            public Point pointPos;
            /// <summary>
            /// Thickness of the vertical bar, 18 pixels. For the horizontal bar, UpdateBtn
            /// overwrites it with the window width.
            /// </summary>
            public int nWidth;
            /// <summary>
            /// Thickness of the horizontal bar, 18 pixels. For the vertical bar, UpdateBtn sets it
            /// to the window height.
            /// </summary>
            public int nHeight;
            /// <summary>
            /// For the vertical bar this is the arrow and button width. For the horizontal bar it
            /// is the thumb length, set by SetSliderWidth.
            /// </summary>
            public int nSliderWidth;
            /// <summary>
            /// For the vertical bar this is the thumb length, set by SetSliderHeight. For the
            /// horizontal bar it is the arrow and button height.
            /// </summary>
            public int nSliderHeight;
            public int nCurPos;
            /// <summary>
            /// On the horizontal bar the up button is the left arrow and the down button is the
            /// right arrow.
            /// </summary>
            public Rectangle rectUpBtn;
            public Rectangle rectDownBtn;
            public Rectangle rectSlider;
            /// <summary>
            /// The track the thumb moves in, between the two arrow buttons. CheckPos keeps the
            /// thumb inside it.
            /// </summary>
            public Rectangle rectSliderArea;
            public bool bMouseHover;
            /// <summary>
            /// Stays true from a press on the thumb until mouse up, so a drag continues even after
            /// the pointer leaves the thumb.
            /// </summary>
            public bool bMouseDown;
            public bool bUpBtnHover;
            public bool bUpBtnDown;
            public bool bDownBtnHover;
            public bool bDownBtnDown;
            /// <summary>
            /// Every method branches on this flag. It has to be set before the first UpdateBtn
            /// call.
            /// </summary>
            public bool bHScrollBar;
            /// <summary>
            /// Client point of the previous drag step. UpdateSliderPos measures the next step from
            /// it.
            /// </summary>
            public Point pointDown;

            /// <summary>
            /// Recomputes the buttons and track from the window size. Example, vertical bar in a
            /// 300 by 200 window with nWidth 18 and nSliderWidth 10: pointPos is (282,1), the up
            /// button is 10 by 16 at (285,1), the down button is at y 182, and the track is 9 wide
            /// and 164 tall at (286,17). This leaves both 16-pixel buttons outside the track.
            /// </summary>
            public void UpdateBtn(int nWinWidth, int nWinHeight)
            {
                if (!bHScrollBar)
                {
                    // 垂直滚动条贴着右边
                    nHeight = nWinHeight;
                    pointPos = new Point(nWinWidth - nWidth, 1);
                    rectUpBtn = new Rectangle(nWinWidth - (nWidth + nSliderWidth) / 2 - 1, 1, nSliderWidth, 16);
                    rectDownBtn = new Rectangle(nWinWidth - (nWidth + nSliderWidth) / 2 - 1, nHeight - 16 - 2, nSliderWidth, 16);
                    rectSliderArea = new Rectangle(nWinWidth - nWidth + 4, 17, nWidth - 9, nHeight - 34 - 2);
                    // The thumb keeps its current length and offset. CorrelateViewScroll sets a
                    // new length afterwards when the content size has changed.
                    rectSlider = new Rectangle(rectSliderArea.X, rectSliderArea.Y + nCurPos, rectSliderArea.Width, nSliderHeight);
                }
                else
                {
                    // 水平滚动条贴着底边
                    nWidth = nWinWidth;
                    // Horizontal example with a 500 by 300 window, nHeight 18 and nSliderHeight
                    // 10: pointPos is (1,282), the left button is 16 by 10 at (1,285), the right
                    // button is at x 482, and the track is 464 by 9 at (17,286).
                    pointPos = new Point(1, nWinHeight - nHeight);
                    rectUpBtn = new Rectangle(1, nWinHeight - (nHeight + nSliderHeight) / 2 - 1, 16, nSliderHeight);
                    rectDownBtn = new Rectangle(nWidth - 16 - 2, nWinHeight - (nHeight + nSliderHeight) / 2 - 1, 16, nSliderHeight);
                    rectSliderArea = new Rectangle(17, nWinHeight - nHeight + 4, nWidth - 34 - 2, nHeight - 9);
                    rectSlider = new Rectangle(rectSliderArea.X + nCurPos, rectSliderArea.Y, nSliderWidth, rectSliderArea.Height);
                }
            }

            /// <summary>
            /// Records where a thumb drag starts. OnMouseDown calls it when the press lands on the
            /// thumb.
            /// </summary>
            public void SetPointDown(Point pDown)
            {
                pointDown = pDown;
            }

            /// <summary>
            /// Sets the thumb length to a fraction of the track. CorrelateViewScroll passes control
            /// height over content height. Example: a 164-pixel track and a ratio of 200 / 400 =
            /// 0.5 give an 82-pixel thumb. A ratio of 1 fills the track. rectSliderArea must
            /// already be laid out by UpdateBtn.
            /// </summary>
            public void SetSliderHeight(float fRatio)
            {
                nSliderHeight = (int)(fRatio * rectSliderArea.Height);
                rectSlider = new Rectangle(rectSliderArea.X, rectSliderArea.Y + nCurPos, rectSliderArea.Width, nSliderHeight);
            }

            /// <summary>
            /// Horizontal counterpart of SetSliderHeight. The fraction comes from control width
            /// over the width the columns need.
            /// </summary>
            public void SetSliderWidth(float fRatio)
            {
                nSliderWidth = (int)(fRatio * rectSliderArea.Width);
                rectSlider = new Rectangle(rectSliderArea.X + nCurPos, rectSliderArea.Y, nSliderWidth, rectSliderArea.Height);
            }

            /// <summary>
            /// Moves the thumb by the mouse movement since the previous call, then stores the new
            /// point, so each MouseMove adds only its own step. Example: pointDown.Y 100 and a move
            /// to 110 add 10 to nCurPos, clamped by CheckPos; a following move to 115 adds 5. The
            /// argument is an absolute client point.
            /// </summary>
            public void UpdateSliderPos(Point pointDetla)
            {
                if (!bHScrollBar)
                {
                    nCurPos = CheckPos(nCurPos + (pointDetla.Y - pointDown.Y));
                    SetPointDown(pointDetla);
                    rectSlider.Y = rectSliderArea.Y + nCurPos;
                }
                else
                {
                    nCurPos = CheckPos(nCurPos + (pointDetla.X - pointDown.X));
                    SetPointDown(pointDetla);
                    rectSlider.X = rectSliderArea.X + nCurPos;
                }
            }

            // 当前位置占可滚动范围的比例
            public float GetCurrentPos()
            {
                // Returns the thumb's place within its travel as 0 to 1, read from rectSlider.
                // Example: a 164-pixel track and an 82-pixel thumb leave 82 pixels of travel, so a
                // thumb 41 pixels down returns 0.5. The zero check covers a thumb exactly as long
                // as the track.
                if (!bHScrollBar)
                {
                    int nRange = rectSliderArea.Height - nSliderHeight;
                    if (nRange == 0)
                        return 0f;
                    return (float)(rectSlider.Y - rectSliderArea.Y) / (float)nRange;
                }
                else
                {
                    int nRange = rectSliderArea.Width - nSliderWidth;
                    if (nRange == 0)
                        return 0f;
                    return (float)(rectSlider.X - rectSliderArea.X) / (float)nRange;
                }
            }

            /// <summary>
            /// Places the thumb from a ratio, scaled by the whole track length rather than the
            /// travel, then clamped. Example: OnMouseWheel at offset -100 with 400 pixels of
            /// content passes 0.25, so a 164-pixel track puts the thumb 41 pixels down.
            /// </summary>
            public void SetCurPos(float fRatio)
            {
                if (!bHScrollBar)
                {
                    nCurPos = CheckPos((int)(rectSliderArea.Height * fRatio));
                    rectSlider.Y = rectSliderArea.Y + nCurPos;
                }
                else
                {
                    nCurPos = CheckPos((int)(rectSliderArea.Width * fRatio));
                    rectSlider.X = rectSliderArea.X + nCurPos;
                }
            }

            // 限制滑块不超出滑动区域
            public int CheckPos(int nPos)
            {
                // Clamps an offset to the range 0 through track length minus thumb length, since
                // Top equals Y and Left equals X. Example: with a 164 track and an 82 thumb, 100
                // becomes 82 and -5 becomes 0. The lower bound is tested only when the upper one
                // holds, so a thumb longer than the track gets a negative offset.
                if (!bHScrollBar)
                {
                    if (rectSliderArea.Y + nPos + nSliderHeight > rectSliderArea.Bottom)
                        nPos = rectSliderArea.Bottom - rectSliderArea.Y - nSliderHeight;
                    else if (rectSliderArea.Y + nPos < rectSliderArea.Top)
                        nPos = rectSliderArea.Top - rectSliderArea.Y;
                }
                else
                {
                    if (rectSliderArea.X + nPos + nSliderWidth > rectSliderArea.Right)
                        nPos = rectSliderArea.Right - rectSliderArea.X - nSliderWidth;
                    else if (rectSliderArea.X + nPos < rectSliderArea.Left)
                        nPos = rectSliderArea.Left - rectSliderArea.X;
                }
                return nPos;
            }

            /// <summary>
            /// Updates the arrow hover flags that the two draw methods read. Each mouse move calls
            /// it while the bar is shown.
            /// </summary>
            public void BtnHovCheck(Point hovPoint)
            {
                bUpBtnHover = rectUpBtn.Contains(hovPoint);
                bDownBtnHover = rectDownBtn.Contains(hovPoint);
            }

            /// <summary>
            /// Handles a press on an arrow. The thumb moves 2 pixels back or forward, clamped, and
            /// the matching pressed flag is set, while an arrow not under the point has its flag
            /// cleared. OnMouseUp passes (0,0), which no button contains because every button
            /// starts at x or y 1 or more, so both flags clear without moving the thumb.
            /// </summary>
            public void BtnClkCheck(Point clkPoint)
            {
                if (rectUpBtn.Contains(clkPoint))
                {
                    nCurPos = CheckPos(nCurPos - 2);
                    if (!bHScrollBar)
                        rectSlider.Y = rectSliderArea.Y + nCurPos;
                    else
                        rectSlider.X = rectSliderArea.X + nCurPos;
                    bUpBtnDown = true;
                }
                else
                {
                    bUpBtnDown = false;
                }

                if (rectDownBtn.Contains(clkPoint))
                {
                    nCurPos = CheckPos(nCurPos + 2);
                    if (!bHScrollBar)
                        rectSlider.Y = rectSliderArea.Y + nCurPos;
                    else
                        rectSlider.X = rectSliderArea.X + nCurPos;
                    bDownBtnDown = true;
                }
                else
                {
                    bDownBtnDown = false;
                }
            }

            /// <summary>
            /// Read-only accessors for the flags kept by BtnHovCheck and BtnClkCheck. The draw
            /// methods check pressed first, then hover, then fall back to the normal colour.
            /// </summary>
            public bool GetBtnUpHov()
            {
                return bUpBtnHover;
            }

            public bool GetBtnDownHov()
            {
                return bDownBtnHover;
            }

            public bool GetBtnUpClk()
            {
                return bUpBtnDown;
            }

            public bool GetBtnDownClk()
            {
                return bDownBtnDown;
            }
        }

        /// <summary>
        /// Builds only the designer components. Scroll bars, menu, edit box and defaults are all
        /// set up in the Load handler.
        /// </summary>
        public DorderixFileList()
        {
            InitializeComponent();
        }

        private void DorderixFileList_Load(object sender, EventArgs e)
        {
            // Full user painting with double buffering, so each repaint from the timer is composed
            // off-screen before it is shown.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            m_bMutiSelect = false;
            m_bMouseMove = false;
            m_bMouseDown = false;
            m_bMouseHover = false;

            m_bIsDrawTitleBar = false;
            m_bVScroll = false;
            // Defaults: sorting on, ascending, by name, and icon view.
            m_bAutoSort = true;
            m_bOrderSeq = true;
            m_nDisplayMode = DISPLAY_MODE.MODE_ICON;
            m_rectTitleBar.Location = new Point(2, 2); // 2 pixel空一些，不然太丑
            // This 25-pixel height is taken off the rows in list mode and shifts each list row
            // down by the same amount in UpdateItemRect.
            m_rectTitleBar.Height = 25;
            m_rectTitleBar.Width = this.Width;

            // Column starts measured from the title bar's X: date at 350, type at 500, size at
            // 600, with the right edge at 680. AdjustSpacing moves them when a divider is dragged,
            // and m_nLastOffset + 50 decides whether list mode needs a horizontal bar.
            m_nModifyDateOffset = 350;
            m_nFileTypeOffset = m_nModifyDateOffset + 150;
            m_nFileSizeOffset = m_nFileTypeOffset + 100;
            m_nLastOffset = m_nFileSizeOffset + 80;
            
            

            m_nViewOfset = 0;
            // Starting the content height at the control height is the "everything fits" marker
            // that LimitViewOfst checks.
            m_nViewHeight = this.Height;
            m_sortType = SORT_TYPE.NAME_SORT;

            m_bHScroll = false;

            // Sizes must be set before UpdateBtn because it places the buttons and track from
            // them. The 80-pixel thumb length lasts until CorrelateViewScroll sets a ratio-based
            // one.
            m_DorderixVscroll.nWidth = 18;
            m_DorderixVscroll.nSliderWidth = 10;
            m_DorderixVscroll.nSliderHeight = 80;
            m_DorderixVscroll.nCurPos = 0;
            m_DorderixVscroll.UpdateBtn(this.Width,this.Height);
            m_DorderixVscroll.bMouseHover = false;
            m_DorderixVscroll.bMouseDown = false;
            m_DorderixVscroll.bUpBtnHover = false;
            m_DorderixVscroll.bUpBtnDown = false;
            m_DorderixVscroll.bDownBtnHover = false;
            m_DorderixVscroll.bDownBtnDown = false;


            m_bNeedRefresh = false;
            //
            m_nHViewOfset = 0;
            m_nListViewWidth = this.Width;
            // Must be true before UpdateBtn runs, or this bar would be laid out as a second
            // vertical bar along the right edge.
            m_DorderixHscroll.bHScrollBar = true;
            m_DorderixHscroll.nHeight = 18;
            m_DorderixHscroll.nSliderWidth = 80;
            m_DorderixHscroll.nSliderHeight = 10;
            m_DorderixHscroll.nCurPos = 0;
            m_DorderixHscroll.UpdateBtn(this.Width, this.Height);
            m_DorderixHscroll.bMouseHover = false;
            m_DorderixHscroll.bMouseDown = false;
            m_DorderixHscroll.bUpBtnHover = false;
            m_DorderixHscroll.bUpBtnDown = false;
            m_DorderixHscroll.bDownBtnHover = false;
            m_DorderixHscroll.bDownBtnDown = false;

            // The rename box starts hidden and not yet added to Controls. Drawtext adds and places
            // it when an item is being renamed.
            m_txtFileNameBox.Multiline = true;
            m_txtFileNameBox.Visible = false;
            m_txtFileNameBox.BorderStyle = BorderStyle.FixedSingle;
            m_txtFileNameBox.TextAlign = HorizontalAlignment.Center;

            m_ToolTip.AutoPopDelay = 3000;
            m_ToolTip.InitialDelay = 3000;
            m_ToolTip.ReshowDelay = 5000;
            // ShowAlways lets the tooltip appear even while the form is not the active window.
            m_ToolTip.ShowAlways = true;

            // Replaces the designer's 50 ms. The timer now checks m_bNeedRefresh every 30 ms, so
            // the control repaints at most about 33 times a second (1000 / 30) however many mouse
            // events arrive.
            timerRefresh.Interval = 30;
            timerRefresh.Enabled = true;

            m_nColCount = 0;
            m_nRowCount = 0;
            // 禁用原生的滚动条
            this.AutoScroll = false;
            // Auto-scrolling stays off, and OnScroll reacts only to thumb-track events. The bars
            // the user sees are the ones painted by DrawVScrollBar and DrawHScrollBar.
            this.VScroll = true;
            //
            //拉伸选中
            mutiSelectPoint = new Point(0, 0);
            rectMutiSelect = new Rectangle();
            //
            CalcViewParam();
            // The shared list stores 32-bit colour images at 32 by 32 pixels. IcoIndex adds every
            // pair.
            m_imgList.ColorDepth = ColorDepth.Depth32Bit;
            m_imgList.ImageSize = new Size(32, 32);
            // The second call sees the m_bVScroll and m_bHScroll values from the first. List mode
            // subtracts the horizontal bar from its rows only when m_bHScroll is already true, so
            // the counts settle on this pass.
            CalcViewParam();
            InitMenuStrip();
            //
            m_txtFileNameBox.EnterPress += OnFileNameConfirm;
            // Enter in the rename box commits the rename through OnFileNameConfirm, and typing
            // resizes the box through OnTextChanged.
            m_txtFileNameBox.TextChanged += OnTextChanged;
        }
       
        /// <summary>
        /// Returns the pair index for a key, adding two images the first time the key is seen.
        /// AddFile passes the file name, so each distinct name gets its own pair. Example: on an
        /// empty list the first key adds images 0 and 1 and maps to (2 - 1) / 2 = 0, and the second
        /// maps to 1. The index is taken from the shared list's count after adding, so it stays
        /// right when other instances have added images.
        /// </summary>
        private int IcoIndex(string strKey, bool bDir)
        {
            if (m_icoHash.ContainsKey(strKey))
            {
                return (int)m_icoHash[strKey];
            }

            // Files take their pair from FileIconUtil.GetIcon, called with true and then false.
            // Folders take theirs from GetDirectoryIcon the same way. Paint uses the first image
            // of each pair and menu entries use the second.
            if (!bDir)
            {
                m_imgList.Images.Add(_iconUtil.GetIcon(strKey, true));
                m_imgList.Images.Add(_iconUtil.GetIcon(strKey, false));
                m_icoHash.Add(strKey, (m_imgList.Images.Count - 1) / 2);
                return (int)m_icoHash[strKey];
            }
            else
            {
                m_imgList.Images.Add(_iconUtil.GetDirectoryIcon(true));
                m_imgList.Images.Add(_iconUtil.GetDirectoryIcon(false));
                m_icoHash.Add(strKey, (m_imgList.Images.Count - 1) / 2);
                return (int)m_icoHash[strKey];
            }
        }
        
        /// <summary>
        /// Builds the fixed context menu: six top-level entries, the first with two sub-entries and
        /// the second with four. The positions matter, because LoadMenuStripCreateFile appends
        /// under index 4. No click handlers are attached here.
        /// </summary>
        private void InitMenuStrip()
        {

            m_MenuPoup.Items.Add(new ToolStripMenuItem("查看"));
            m_MenuPoup.Items.Add(new ToolStripMenuItem("排序方式"));
            m_MenuPoup.Items.Add(new ToolStripMenuItem("刷新"));
            m_MenuPoup.Items.Add(new ToolStripMenuItem("删除"));
            m_MenuPoup.Items.Add(new ToolStripMenuItem("新建"));
            m_MenuPoup.Items.Add(new ToolStripMenuItem("属性"));
            
            ((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems.Add(new ToolStripMenuItem("图标"));
            ((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems.Add(new ToolStripMenuItem("详细信息"));

            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(new ToolStripMenuItem("名称"));
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(new ToolStripMenuItem("大小"));
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(new ToolStripMenuItem("类型"));
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(new ToolStripMenuItem("修改日期"));
        }

        /// <summary>
        /// Adds one sub-entry per name under the fifth top-level entry, using the icon for the
        /// string at the same position in strListDropExt, so that array must be at least as long as
        /// strListDrop. Those strings share the icon table with file names. Calling it again
        /// appends the entries again.
        /// </summary>
        public void LoadMenuStripCreateFile(string[] strListDrop, string[] strListDropExt)
        {
            if (null != m_MenuPoup)
            {
                // Requires InitMenuStrip, run from the Load handler, to have filled the menu
                // first. Before that the method adds nothing.
                if (4 < m_MenuPoup.Items.Count)
                {
                    if (null != m_MenuPoup.Items[4])
                    {
                        int nTmp = 0;
                        foreach (string strList in strListDrop)
                        {
                            ToolStripItem toolStripItem = new ToolStripMenuItem(strList);
                            toolStripItem.Image = m_imgList.Images[IcoIndex(strListDropExt[nTmp],false) * 2 +1];
                            if (null != ItemMenuClick)
                            {
                                // new EventHandler(ItemMenuClick.Invoke) captures the invocation
                                // list as it is now. Handlers subscribed to ItemMenuClick later
                                // are not attached to entries already added.
                                toolStripItem.Click += new EventHandler(ItemMenuClick.Invoke);
                            }
                            ((ToolStripDropDownItem)m_MenuPoup.Items[4]).DropDownItems.Add(toolStripItem);
                            nTmp++;
                        }
                    }
                }
            }
        }

        //每列显示的数目
        private void CalcViewParam()
        {
            // Derives the column and row counts, whether the vertical bar is needed, and the
            // content height. In list mode it also decides the horizontal bar and the content
            // width. It only sets state: UpdateItemRect, UpdateScroll and CorrelateViewScroll must
            // run after it to move items and bars.
            if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
            {
                if (m_bVScroll)
                {
                    //// 显示滚动条则横向减去一个滚动条宽度
                    m_nColCount = (this.Width - m_DorderixVscroll.nWidth) / m_nItemHeight;
                }
                else
                {
                    // Example: a 300-pixel-wide control with 64-pixel cells fits 300 / 64 = 4
                    // columns, and with the 18-pixel bar 282 / 64 is still 4.
                    m_nColCount = (this.Width) / m_nItemHeight;
                }
                // A width below one cell still gets one column, since UpdateItemRect divides by
                // this count.
                if (m_nColCount < 1)
                {
                    m_nColCount = 1;
                }
            }
            else if (DISPLAY_MODE.MODE_PROG == m_nDisplayMode || m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                // Progress and list rows each span the width, one item per row.
                m_nColCount = 1;
            }
            //每行显示的数目
            if (DISPLAY_MODE.MODE_LIST != m_nDisplayMode)
            {
                // Example: a control 200 pixels high with 64-pixel rows has 3 rows. Four columns
                // then show 12 items, so a 13th item turns the vertical bar on.
                m_nRowCount = (this.Height) / m_nItemHeight;
                if (null != m_listItems)
                {
                    ////
                    if (m_listItems.Count > m_nRowCount * m_nColCount)
                    {
                        // Content height is items per column times the row height, not rounded up
                        // to whole rows: 13 items in 4 columns give 13 / 4 x 64 = 208 pixels.
                        m_bVScroll = true;
                        //// 设置view的高度，使得滚轮有效
                        m_nViewHeight = (int)(m_listItems.Count / (float)m_nColCount * m_nItemHeight);
                    }
                    else
                    {
                        m_bVScroll = false;
                        // Exactly the control height marks that everything fits, which
                        // LimitViewOfst tests to pin the offset at 0.
                        m_nViewHeight = this.Height;
                    }
                    ////
                }
            }
            else
            {
                if (m_bHScroll)
                {
                    // List rows start below the 25-pixel title bar, and the horizontal bar takes
                    // 18 more pixels when shown. Example: 300 pixels high gives (300 - 25 - 18) /
                    // 28 = 9 rows. m_bHScroll here still holds the previous call's decision, so a
                    // change made at the end of this method affects the rows only on the next
                    // call.
                    m_nRowCount = (this.Height  - m_rectTitleBar.Height -m_DorderixHscroll.nHeight) / m_nItemHeight;
                    if (null != m_listItems)
                    {
                        if (m_listItems.Count > m_nRowCount * m_nColCount)
                        {
                            m_bVScroll = true;
                            //// 设置view的高度，使得滚轮有效
                            m_nViewHeight = (int)(m_listItems.Count / (float)m_nColCount * m_nItemHeight);
                        }
                        else
                        {
                            m_bVScroll = false;
                            m_nViewHeight = this.Height;
                        }
                        ////
                    }
                }
                else
                {
                    // Without the horizontal bar: 400 pixels high gives (400 - 25) / 28 = 13 rows.
                    m_nRowCount = (this.Height - m_rectTitleBar.Height )/ m_nItemHeight;
                    if (null != m_listItems)
                    {
                        if (m_listItems.Count > m_nRowCount * m_nColCount)
                        {
                            m_bVScroll = true;
                            //// 设置view的高度，使得滚轮有效
                            m_nViewHeight = (int)(m_listItems.Count / (float)m_nColCount * m_nItemHeight);
                        }
                        else
                        {
                            m_bVScroll = false;
                            m_nViewHeight = this.Height;
                        }
                        ////
                    }
                }
                if (m_bVScroll)
                {
                    // The columns need m_nLastOffset + 50 pixels, which is 730 with the default
                    // offsets. The bar appears when 712 exceeds the width while the vertical bar
                    // is shown, or when 730 does otherwise. The content width then becomes 730,
                    // which CorrelateViewScroll and LimitViewOfst use.
                    if (m_nLastOffset + 50 - m_DorderixVscroll.nWidth > this.Width)
                    {
                        m_bHScroll = true;
                        m_nListViewWidth = m_nLastOffset + 50;
                    }
                    else
                    {
                        m_bHScroll = false;
                        // When the columns fit, content width equals control width, and
                        // LimitViewOfst takes that as no horizontal scrolling.
                        m_nListViewWidth = this.Width;
                    }
                }
                else
                {
                    if (m_nLastOffset + 50 > this.Width)
                    {
                        m_bHScroll = true;
                        m_nListViewWidth = m_nLastOffset + 50;
                    }
                    else
                    {
                        m_bHScroll = false;
                        m_nListViewWidth = this.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the flag and repaints at once. It does not sort.
        /// </summary>
        public void SetAutoSort(bool bAutoSort)
        {
            m_bAutoSort = bAutoSort;
            this.Refresh();
        }

        /// <summary>
        /// Exchanges two entries by writing clones back into the list. Equal indices do nothing,
        /// and an index outside the list throws from the List indexer.
        /// </summary>
        private void SwapListItem(int n1, int n2)
        {
            if (n1 != n2)
            {
                LIST_ITEM tmp = m_listItems[n1].Clone();
                m_listItems[n1] = m_listItems[n2].Clone();
                m_listItems[n2] = tmp.Clone();
            }
        }

        /// <summary>
        /// Picking the current sort type again flips the direction, while a new type starts
        /// ascending. Example: name ascending, then NAME_SORT again gives name descending, then
        /// SIZE_SORT gives size ascending. With bSort false only the state changes, and the next
        /// SortTable call applies it.
        /// </summary>
        public void SetSortType(SORT_TYPE sortType, bool bSort = true)
        {
            if (m_sortType == sortType)
                m_bOrderSeq = !m_bOrderSeq;
            else
            {
                m_bOrderSeq = true;
                m_sortType = sortType;
            }

            if (bSort)
                SortTable();

            this.Refresh();
        }

        /// <summary>
        /// Sorts in two stages. First it moves folders ahead of files, or files ahead of folders
        /// when descending. Then it selection-sorts each group separately by the key of m_sortType,
        /// smallest or largest first. Whole entries are swapped, so selection, edit and progress
        /// state travel with their items. It ends with UpdateItemRect but does not repaint.
        /// </summary>
        public void SortTable()
        {
            // Counting folders tells the second stage where the first group ends.
            int nDirFileNum = 0;
            // 先遍历文件夹
            for (int i = 0; i < m_listItems.Count; i++)
            {
                if (m_listItems[i].bIsDir)
                {
                    nDirFileNum++;
                }
            }

            // 冒泡算法先按目录排序
            for (int i = 0; i < m_listItems.Count; i++)
            {
                // Grouping step: y ends on the last folder after i (the last file when
                // descending), and i is swapped with it only when i holds the other kind. Example,
                // ascending: [F, D1, F, D2] becomes [D2, D1, F, F] at i = 0, and later positions
                // find no folder to pull forward. This stage orders only the groups.
                int y = i;
                LIST_ITEM tmp = m_listItems[i].Clone();
                for (int j = i + 1; j < m_listItems.Count; j++)
                {
                    if (m_bOrderSeq)
                    {
                        if (m_listItems[j].bIsDir)
                        {
                            y = j;
                            tmp = m_listItems[j].Clone();
                        }
                    }
                    else
                    {
                        if (!m_listItems[j].bIsDir)
                        {
                            y = j;
                            tmp = m_listItems[j].Clone();
                        }
                    }
                }

                if (y != i)
                {
                    if (m_bOrderSeq && !m_listItems[i].bIsDir)

                    {
                        SwapListItem(y, i);
                    }
                    else if (!m_bOrderSeq && m_listItems[i].bIsDir)
                    {
                        SwapListItem(y, i);
                    }
                }
            }

            // 将0-nDirFileNum修改为nDirFileNum-count
            if (!m_bOrderSeq)
                nDirFileNum = m_listItems.Count - nDirFileNum;

            // nDirFileNum is now the size of the leading group: folders when ascending, files when
            // descending. Each case sorts 0 to nDirFileNum - 1 and then nDirFileNum to the end
            // separately.
            switch (m_sortType)
            {
                case SORT_TYPE.NAME_SORT:
                    // Selection sort: tmp holds the best entry found so far and y its index, and
                    // the best is swapped into position i. string.Compare uses the current
                    // culture's ordering. The swaps can move entries with equal keys, so equal
                    // names keep no fixed order.
                    for (int i = 0; i < nDirFileNum - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < nDirFileNum; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (string.Compare(m_listItems[j].strFileName, tmp.strFileName) < 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (string.Compare(m_listItems[j].strFileName, tmp.strFileName) > 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    // Second group, from nDirFileNum to the end. The outer loop stops one short
                    // because the last entry has nothing left to compare.
                    for (int i = nDirFileNum; i < m_listItems.Count - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < m_listItems.Count; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (string.Compare(m_listItems[j].strFileName, tmp.strFileName) < 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (string.Compare(m_listItems[j].strFileName, tmp.strFileName) > 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    break;
                // Dates are compared as text, so the order is chronological only when the strings
                // share one layout and width. For example "9" sorts after "10" because '9' is
                // greater than '1'.
                case SORT_TYPE.MODIFY_SORT:
                    for (int i = 0; i < nDirFileNum - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < nDirFileNum; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (string.Compare(m_listItems[j].strModifyDate, tmp.strModifyDate) < 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (string.Compare(m_listItems[j].strModifyDate, tmp.strModifyDate) > 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    for (int i = nDirFileNum; i < m_listItems.Count - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < m_listItems.Count; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (string.Compare(m_listItems[j].strModifyDate, tmp.strModifyDate) < 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (string.Compare(m_listItems[j].strModifyDate, tmp.strModifyDate) > 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    break;
                // Type order is by the extension text from Path.GetExtension, dot included. Names
                // without an extension give an empty string, which comes first when ascending.
                case SORT_TYPE.TYPE_SORT:
                    for (int i = 0; i < nDirFileNum - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < nDirFileNum; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (string.Compare(Path.GetExtension(m_listItems[j].strFileName), Path.GetExtension(tmp.strFileName)) < 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (string.Compare(Path.GetExtension(m_listItems[j].strFileName), Path.GetExtension(tmp.strFileName)) > 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    for (int i = nDirFileNum; i < m_listItems.Count - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < m_listItems.Count; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (string.Compare(Path.GetExtension(m_listItems[j].strFileName), Path.GetExtension(tmp.strFileName)) < 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (string.Compare(Path.GetExtension(m_listItems[j].strFileName), Path.GetExtension(tmp.strFileName)) > 0)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    break;
                // Size compares the long nSize values numerically.
                case SORT_TYPE.SIZE_SORT:
                    for (int i = 0; i < nDirFileNum - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < nDirFileNum; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (m_listItems[j].nSize < tmp.nSize)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (m_listItems[j].nSize > tmp.nSize)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    for (int i = nDirFileNum; i < m_listItems.Count - 1; i++)
                    {
                        int y = i;
                        LIST_ITEM tmp = m_listItems[i].Clone();
                        for (int j = i + 1; j < m_listItems.Count; j++)
                        {
                            if (m_bOrderSeq)
                            {
                                if (m_listItems[j].nSize < tmp.nSize)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                            else
                            {
                                if (m_listItems[j].nSize > tmp.nSize)
                                {
                                    y = j;
                                    tmp = m_listItems[j].Clone();
                                }
                            }
                        }

                        this.SwapListItem(y, i);
                    }

                    break;
            }

            UpdateItemRect();
        }

        /// <summary>
        /// Only stores the path, which GetCurrentFielPath returns unchanged. Nothing in the control
        /// reads the file system with it.
        /// </summary>
        public void SetCurrentFilePath(string strPath)
        {
            m_strCurrentPath = strPath;
        }

        public string GetCurrentFielPath()
        {
            return m_strCurrentPath;
        }

        /// <summary>
        /// Returns the index of the last selected item, or 0 when nothing is selected, so 0 alone
        /// cannot tell the first item from no selection. GetSelectFileName, by contrast, reports
        /// the first selected item.
        /// </summary>
        public int GetSelectFileIndex()
        {
            int nIdx = 0;
            int nCount = 0;
            foreach (LIST_ITEM item in m_listItems)
            {
                if (item.bSelected)
                    nIdx = nCount;
                nCount++;
            }
            return nIdx;
        }

        /// <summary>
        /// Returns the first selected item's name, or an empty string when nothing is selected.
        /// </summary>
        public string GetSelectFileName()
        {
            string strName = "";
            foreach (LIST_ITEM item in m_listItems)
            {
                if (item.bSelected)
                {
                    strName = item.strFileName;
                    break;
                }
            }
            return strName;
        }

        /// <summary>
        /// Sets or clears one item's selection without repainting. OnMouseDown calls it for every
        /// index to clear the selection before selecting the item it hit. An index outside the list
        /// throws.
        /// </summary>
        public void SetSelectFile(int n, bool bSel = true)
        {
            LIST_ITEM item = m_listItems[n].Clone();
            item.bSelected = bSel;

            m_listItems[n] = item.Clone();
        }

        /// <summary>
        /// Finds the first item whose name matches exactly and case-sensitively, and turns its bar
        /// on or off. Unlike the step, length and speed setters, it does not repaint. Breaking
        /// right after the indexed write keeps the foreach from advancing, because List&lt;T&gt;
        /// rejects enumeration once it has been changed.
        /// </summary>
        public void SetItemProgress(string strFileName, bool bProg)
        {
            int n = 0;
            foreach (LIST_ITEM item in m_listItems)
            {
                if (strFileName == item.strFileName)
                {
                    LIST_ITEM item2 = item.Clone();
                    item2.bProgressBar = bProg;
                    m_listItems[n] = item2.Clone();
                    break;
                }
                n++;
            }
        }

        /// <summary>
        /// Stores a percentage for DrawProgressBar, which fills nStep / 100 of the bar. The
        /// remainder by 101 keeps non-negative values in 0 to 100: 100 stays 100, 101 becomes 0 and
        /// 150 becomes 49. A negative step keeps its sign. The method repaints even when no name
        /// matched.
        /// </summary>
        public void SetItemProgressStep(string strFileName, int nStep)
        {
            int n = 0;
            foreach (LIST_ITEM item in m_listItems)
            {
                if (strFileName == item.strFileName)
                {
                    LIST_ITEM item2 = item.Clone();
                    item2.nStep = nStep % 101;
                    m_listItems[n] = item2.Clone();
                    break;
                }
                n++;
            }
            this.Refresh();
        }

        /// <summary>
        /// Sets the row height, 28 for the list and 64 otherwise, then recomputes in dependency
        /// order: counts and content size, item rectangles from the new counts, bar geometry from
        /// the new flags, and thumb sizes from the new content size. The scroll offsets are neither
        /// reset nor clamped here.
        /// </summary>
        public void SetDisplayMode(DISPLAY_MODE mode)
        {
            m_nDisplayMode = mode;

            if (DISPLAY_MODE.MODE_LIST == m_nDisplayMode)
            {
                m_nItemHeight = 28;
            }
            else
            {
                m_nItemHeight = 64;
            }

            CalcViewParam();
            UpdateItemRect();
            UpdateScroll();
            CorrelateViewScroll();
            this.Refresh();
        }

        /// <summary>
        /// nTransmitLen is the byte count transferred so far. Drawtext shows it against nSize in
        /// progress mode.
        /// </summary>
        public void SetItemTransmitLen(string strFileName, long nTransmitLen)
        {
            // Matches by exact name like the other per-item setters. Refresh paints at once, so
            // each progress report causes a synchronous paint.
            int n = 0;
            foreach (LIST_ITEM item in m_listItems)
            {
                if (strFileName == item.strFileName)
                {
                    LIST_ITEM item2 = item.Clone();
                    item2.nTransmitLen = nTransmitLen;
                    m_listItems[n] = item2.Clone();
                    break;
                }
                n++;
            }
            this.Refresh();
        }

        /// <summary>
        /// Stores a speed that Drawtext shows in progress mode as SizeToString(nSpeed) + "/s"; for
        /// example, 2048 appears as 2KB/s.
        /// </summary>
        public void SetItemSpeed(string strFileName, int nSpeed)
        {
            int n = 0;
            foreach (LIST_ITEM item in m_listItems)
            {
                if (strFileName == item.strFileName)
                {
                    LIST_ITEM item2 = item.Clone();
                    item2.nSpeed= nSpeed;
                    m_listItems[n] = item2.Clone();
                    break;
                }
                n++;
            }
            this.Refresh();
        }

        /// <summary>
        /// Appends the item at the end without sorting, lays out the items, recomputes counts and
        /// thumb sizes, and does not repaint. Call SortTable afterwards to place new items in sort
        /// order.
        /// </summary>
        public void AddFile(string strName, string strCTime, string strMDate, bool bDir, long nSize)
        {
            LIST_ITEM item = new LIST_ITEM();
            item.strFileName = strName;
            item.strCreateDate = strCTime;
            item.strModifyDate = strMDate;
            item.nImgIdx = this.IcoIndex(strName,bDir);
            item.bIsDir = bDir;
            item.nSize = nSize;
            item.bSelected = false;
            if (null == m_listItems) return;
            
            // Items added in progress mode get a bar and items added in other modes do not.
            // Changing the mode later does not change this; SetItemProgress turns the bar on or
            // off.
            if (DISPLAY_MODE.MODE_PROG == m_nDisplayMode)
            {
                item.bProgressBar = true;
            }
            else
            {
                item.bProgressBar = false;
            }

            item.nStep = 0;
            item.nSpeed = 0;
            item.bEditName = false;
            item.rectText = new Rectangle();
            item.rectImage = new Rectangle();
            item.rectBtnPriority = new Rectangle();
            item.rectPause = new Rectangle();
            item.rectStop = new Rectangle();
            item.rectFile = new Rectangle();
            item.rectProgressBar = new Rectangle();
            // The new item's rect is filled by the UpdateItemRect call right after it is added.
            item.listRectColItem = new List<Rectangle>();
            item.nTransmitLen = 0;
            

            m_listItems.Add(item);

            UpdateItemRect();
            CalcViewParam();
            CorrelateViewScroll();
        }

        /// <summary>
        /// Removes the first item whose exact name matches and lays out the rest again, so later
        /// items move up into the freed place. Counts and bars are not recomputed here. An unknown
        /// name does nothing.
        /// </summary>
        public void DeleteFile(string strFileName)
        {
            int i = 0;
            if (m_listItems != null && (m_listItems.Count > 0))
            {
                i = 0;
                for (; i < m_listItems.Count; i++)
                {
                    LIST_ITEM item = m_listItems[i].Clone();
                    if (item.strFileName == strFileName)
                    {
                        m_listItems.RemoveAt(i);
                        UpdateItemRect();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the list and recomputes counts, which turns the vertical bar off and sets the
        /// content height back to the control height. Scroll offsets are left unchanged.
        /// </summary>
        public void ClearAllFile()
        {
            m_listItems.Clear();
            CalcViewParam();
        }

        /// <summary>
        /// Exact, case-sensitive name match. An empty list gives false.
        /// </summary>
        public bool Contains(string strFileName)
        {
            bool bRet = false;
            if (null == m_listItems)
                return bRet;
            foreach (LIST_ITEM item in m_listItems)
            {
                if (item.strFileName == strFileName)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }
        /// <summary>
        /// List-mode columns, all measured from the title bar's left edge, which follows the
        /// horizontal scroll. The first three are where the date, type and size columns start.
        /// m_nLastOffset is the right edge of the last column and also the width of every list row.
        /// </summary>
        private int m_nModifyDateOffset = 0;
        private int m_nFileTypeOffset   = 0;
        private int m_nFileSizeOffset   = 0;
        private int m_nLastOffset       = 0;
        /// <summary>
        /// Minimums for AdjustSpacing: the date column must start more than 100 pixels in, and each
        /// later divider must stay more than 120, 80 and 80 pixels past the one before it.
        /// </summary>
        private int m_nMinOffsetModifyDate = 100;
        private int m_nMinOffsetFileType = 120;
        private int m_nMinOffsetFileSize = 80;
        private int m_nMinOffsetLast = 80;

        /// <summary>
        /// The divider a press has grabbed, set by CheckListColoumLineSelect and cleared on mouse
        /// up. At most one is set, since each is set only while the other three are clear.
        /// </summary>
        private bool m_bModifyDateFlag = false;
        private bool m_bFileTypeFlag = false;
        private bool m_bFileSizeFlag = false;
        private bool m_bLastFlag = false;
        // 填充标题栏
        private void DorderixDrawTitleBar(PaintEventArgs e)
        {
            // Paints the list-mode header at m_rectTitleBar. It fills the bar, highlights the
            // header cell under the mouse, or, while a divider is dragged, the cell left of it,
            // and then draws the four captions and divider lines. Captions sit 4 pixels right of
            // their lines, and the last line at m_nLastOffset marks the right edge.
            Color opt_c = Color.FromArgb(255, 227, 232, 238);
            Brush opt_cb = new SolidBrush(opt_c);

            Brush titleText_b = new SolidBrush(Color.FromArgb(255, 76, 96, 122));
            Pen pen = new Pen(opt_cb, 1);

            // The mouse is read directly because painting is driven by the timer and has no mouse
            // event to take a position from.
            Point mouseLocation = PointToClient(MousePosition);

            Color opt_Color = Color.FromArgb(255, 255, 255, 255);
            Color opt_Color2 = Color.FromArgb(255, 255, 255, 255);
            Pen opt_Pen = new Pen(Color.FromArgb(255, 227, 232, 238));

            // 实际鼠标高亮区域
            Rectangle opt_Rect = new Rectangle(0, 0, 0, 0);
            // 绘制标题栏的背景
            e.Graphics.FillRectangle(new SolidBrush(opt_Color), m_rectTitleBar.Left, m_rectTitleBar.Top, m_rectTitleBar.Width, m_rectTitleBar.Height);

            // 判断在哪一个区域按下
            if (m_rectTitleBar.Contains(mouseLocation))
            {
                // The cell is chosen by the mouse X relative to the bar. The comparisons are
                // strict, so an X exactly on an offset matches no cell and a zero-sized rectangle
                // is drawn. Hover colours need m_bMouseHover; without it the cell is outlined and
                // filled in white.
                if(mouseLocation.X - m_rectTitleBar.X < m_nModifyDateOffset)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + 1, m_rectTitleBar.Y, m_nModifyDateOffset - 5, m_rectTitleBar.Height);
                    if (this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 246, 247, 248);
                        opt_Color2 = Color.FromArgb(255, 192, 203, 217);
                    }
                    else if (!this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 240, 245, 250);
                        opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                    }
                }
                else if(mouseLocation.X - m_rectTitleBar.X > m_nModifyDateOffset && mouseLocation.X - m_rectTitleBar.X < m_nFileTypeOffset)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + m_nModifyDateOffset - 5 + 1, m_rectTitleBar.Y, m_nFileTypeOffset - m_nModifyDateOffset, m_rectTitleBar.Height);
                    if (this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 246, 247, 248);
                        opt_Color2 = Color.FromArgb(255, 192, 203, 217);
                    }
                    else if (!this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 240, 245, 250);
                        opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                    }
                }
                else if(mouseLocation.X - m_rectTitleBar.X > m_nFileTypeOffset && mouseLocation.X - m_rectTitleBar.X < m_nFileSizeOffset)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + m_nFileTypeOffset - 5 + 1, m_rectTitleBar.Y, m_nFileSizeOffset - m_nFileTypeOffset, m_rectTitleBar.Height);
                    if (this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 246, 247, 248);
                        opt_Color2 = Color.FromArgb(255, 192, 203, 217);
                    }
                    else if (!this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 240, 245, 250);
                        opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                    }
                }
                else if (mouseLocation.X - m_rectTitleBar.X > m_nFileSizeOffset)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + m_nFileSizeOffset -5 + 1 , m_rectTitleBar.Y, m_nLastOffset - m_nFileSizeOffset + 4, m_rectTitleBar.Height);
                    if (this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 246, 247, 248);
                        opt_Color2 = Color.FromArgb(255, 192, 203, 217);
                    }
                    else if (!this.m_bMouseDown && this.m_bMouseHover)
                    {
                        opt_Color = Color.FromArgb(255, 240, 245, 250);
                        opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                    }
                }
                // 先绘制选中框
                e.Graphics.DrawRectangle(new Pen(opt_Color2), opt_Rect);
                e.Graphics.FillRectangle(new SolidBrush(opt_Color), opt_Rect.Left + 1, opt_Rect.Top + 1, opt_Rect.Width - 2, opt_Rect.Height - 1);
            }
            // Cursor.Current is VSplit while the divider tests found the mouse on a divider. The
            // highlight then marks the column left of the divider grabbed at the press.
            if (Cursor.Current == Cursors.VSplit)
            {
                if (m_bModifyDateFlag)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + 1, m_rectTitleBar.Y, m_nModifyDateOffset - 5, m_rectTitleBar.Height);
                    opt_Color = Color.FromArgb(255, 240, 245, 250);
                    opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                }
                else if (m_bFileTypeFlag)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + m_nModifyDateOffset - 5 + 1, m_rectTitleBar.Y, m_nFileTypeOffset - m_nModifyDateOffset, m_rectTitleBar.Height);
                    opt_Color = Color.FromArgb(255, 240, 245, 250);
                    opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                }
                else if(m_bFileSizeFlag)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + m_nFileTypeOffset - 5 + 1 , m_rectTitleBar.Y, m_nFileSizeOffset - m_nFileTypeOffset, m_rectTitleBar.Height);
                    opt_Color = Color.FromArgb(255, 240, 245, 250);
                    opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                }
                else if (m_bLastFlag)
                {
                    opt_Rect = new Rectangle(m_rectTitleBar.X + m_nFileSizeOffset - 5 + 1, m_rectTitleBar.Y, m_nLastOffset - m_nFileSizeOffset + 4, m_rectTitleBar.Height);
                    opt_Color = Color.FromArgb(255, 240, 245, 250);
                    opt_Color2 = Color.FromArgb(255, 227, 232, 238);
                }
                e.Graphics.DrawRectangle(new Pen(opt_Color2), opt_Rect);
                e.Graphics.FillRectangle(new SolidBrush(opt_Color), opt_Rect.Left + 1, opt_Rect.Top + 1, opt_Rect.Width - 2, opt_Rect.Height - 1);
            }
            // 绘制标题栏文本
            e.Graphics.DrawString("名称", new Font("宋体", 10.0f), titleText_b, new Point(m_rectTitleBar.X + 10, m_rectTitleBar.Height / 3));
            // Each divider line is 4 pixels left of its column's start and runs from y 2 down to
            // three quarters of the bar height.
            e.Graphics.DrawLine(opt_Pen, new Point(m_rectTitleBar.X + m_nModifyDateOffset - 4, 2), new Point(m_rectTitleBar.X + m_nModifyDateOffset - 4, m_rectTitleBar.Height * 3 / 4));
            e.Graphics.DrawString("修改日期", new Font("宋体", 10.0f), titleText_b, new Point(m_rectTitleBar.X + m_nModifyDateOffset, m_rectTitleBar.Height / 3));
            e.Graphics.DrawLine(opt_Pen, new Point(m_rectTitleBar.X + m_nFileTypeOffset - 4, 2), new Point(m_rectTitleBar.X + m_nFileTypeOffset - 4, m_rectTitleBar.Height * 3 / 4));
            e.Graphics.DrawString("类型", new Font("宋体", 10.0f), titleText_b, new Point(m_rectTitleBar.X + m_nFileTypeOffset, m_rectTitleBar.Height / 3));
            e.Graphics.DrawLine(opt_Pen, new Point(m_rectTitleBar.X + m_nFileSizeOffset - 4, 2), new Point(m_rectTitleBar.X + m_nFileSizeOffset - 4, m_rectTitleBar.Height * 3 / 4));
            e.Graphics.DrawString("大小", new Font("宋体", 10.0f), titleText_b, new Point(m_rectTitleBar.X + m_nFileSizeOffset, m_rectTitleBar.Height / 3));
            e.Graphics.DrawLine(opt_Pen, new Point(m_rectTitleBar.X + m_nLastOffset, 2), new Point(m_rectTitleBar.X + m_nLastOffset, m_rectTitleBar.Height * 3 / 4));
        }

        /// <summary>
        /// Called on mouse down in list mode. If the press is above the title bar's bottom and less
        /// than 5 pixels from a divider, it shows the split cursor and records that divider, unless
        /// another one is already held. Example with the bar at x 2: the date divider is at 348, so
        /// a press at 351 grabs it and a press at 353 does not.
        /// </summary>
        private void CheckListColoumLineSelect(Point pointLocation)
        {
            if (pointLocation.Y < m_rectTitleBar.Height)
            {
                if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nModifyDateOffset - 4)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                    if (!m_bFileTypeFlag
                        && !m_bFileSizeFlag
                        && !m_bLastFlag)
                    {
                        m_bModifyDateFlag = true;
                    }
                }
                else if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nFileTypeOffset - 4)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                    if (!m_bModifyDateFlag
                        && !m_bFileSizeFlag
                        && !m_bLastFlag)
                    {
                        m_bFileTypeFlag = true;
                    }
                }
                else if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nFileSizeOffset - 4)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                    if (!m_bModifyDateFlag
                        && !m_bFileTypeFlag
                        && !m_bLastFlag)
                    {
                        m_bFileSizeFlag = true;
                    }
                }
                else if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nLastOffset)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                    if (!m_bModifyDateFlag
                        && !m_bFileTypeFlag
                        && !m_bFileSizeFlag)
                    {
                        m_bLastFlag = true;
                    }
                }
            }
        }

        /// <summary>
        /// The same divider test without grabbing. It runs on every mouse move in list mode so the
        /// split cursor shows while hovering over a divider.
        /// </summary>
        private void AdjustMouseStyle(Point pointLocation)
        {
            if (pointLocation.Y < m_rectTitleBar.Height)
            {
                if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nModifyDateOffset - 4)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                }
                else if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nFileTypeOffset - 4)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                }
                else if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nFileSizeOffset - 4)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                }
                else if (Math.Abs(pointLocation.X - (m_rectTitleBar.X + m_nLastOffset)) < 5)
                {
                    Cursor.Current = Cursors.VSplit;
                }
            }
        }

        /// <summary>
        /// While the split cursor shows, moves the grabbed divider to the mouse and shifts every
        /// later column by the same amount, keeping their widths. Example: the date offset 350
        /// dragged to 300 gives a step of 50, so type goes from 500 to 450, size from 600 to 550
        /// and the edge from 680 to 630. A move that would break a minimum is ignored.
        /// </summary>
        private void AdjustSpacing()
        {
            Point pointLocation = PointToClient(MousePosition);

            if (Cursors.VSplit == Cursor.Current
                && m_bModifyDateFlag)
            {
                int nStep = 0;
                if ((pointLocation.X - m_rectTitleBar.X) > m_nMinOffsetModifyDate)
                {
                    nStep = m_nModifyDateOffset - (pointLocation.X - m_rectTitleBar.X);
                    m_nModifyDateOffset = pointLocation.X - m_rectTitleBar.X;
                    m_nFileTypeOffset -= nStep;
                    m_nFileSizeOffset -= nStep;
                    m_nLastOffset -= nStep;
                }
            }
            else if (Cursors.VSplit == Cursor.Current
                     && m_bFileTypeFlag)
            {
                if ((pointLocation.X - m_rectTitleBar.X) > (m_nModifyDateOffset + m_nMinOffsetFileType))
                {
                    int nStep = m_nFileTypeOffset - (pointLocation.X - m_rectTitleBar.X);
                    m_nFileTypeOffset = pointLocation.X - m_rectTitleBar.X;
                    m_nFileSizeOffset -= nStep;
                    m_nLastOffset -= nStep;
                }
            }
            else if (Cursors.VSplit == Cursor.Current
                     && m_bFileSizeFlag)
            {
                if ((pointLocation.X - m_rectTitleBar.X) > (m_nFileTypeOffset + m_nMinOffsetFileSize))
                {
                    int nStep = m_nFileSizeOffset - (pointLocation.X - m_rectTitleBar.X);
                    m_nFileSizeOffset = pointLocation.X - m_rectTitleBar.X;
                    m_nLastOffset -= nStep;
                }
            }
            else if (Cursors.VSplit == Cursor.Current
                     && m_bLastFlag)
            {
                // Dragging the last line changes only the right edge. UpdateItemRect uses it as
                // the row width and CalcViewParam uses it for the horizontal bar decision.
                if ((pointLocation.X - m_rectTitleBar.X) > (m_nMinOffsetLast + m_nFileSizeOffset))
                {
                    m_nLastOffset = pointLocation.X - m_rectTitleBar.X;
                }
            }
        }
        private int m_boderWidth = 1;
        /// <summary>
        /// OnPaint only tests this value against zero, so any non-zero width draws the same
        /// one-pixel border. Setting it invalidates the control.
        /// </summary>
        [Category("外观"), Description("边框的宽度")]
        public int boderWidth
        {
            get
            {
                return this.m_boderWidth;
            }
            set
            {
                this.m_boderWidth = value;
                this.Invalidate();
            }
        }
    #region 绘图

        ///绘图
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // Paints in layers: border and white background, then each visible unselected item in
            // the current mode, then the selected item again, the scroll bars and the rubber band,
            // and finally DrawSelectItem for every selected item, so selections end up on top.
            // Each item's stored rectangles are shifted by both view offsets before use.
            int nTemp = 0;
            Color color = Color.LightGray;
            Brush brush = new SolidBrush(color);
            Pen pen = new Pen(brush, 1);

            // Hover highlighting tracks the mouse position at paint time, since painting comes
            // from the timer and not from a mouse event.
            Point mouseLocation = PointToClient(MousePosition);

            if (boderWidth != 0)
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
            e.Graphics.FillRectangle(new SolidBrush(Color.White), 1, 1, this.Width - 2, this.Height - 2);

            Color opt_Color = Color.FromArgb(255, 255, 255, 255);
            Color opt_Color2 = Color.FromArgb(255, 255, 255, 255);

            // 文字颜色
            Color opt_Color3 = Color.FromArgb(255, 109, 109, 109);
            Brush opt_Brush = new SolidBrush(opt_Color3);

            // 实际鼠标高亮区域
            Rectangle opt_Rect = new Rectangle(0, 0, 0, 0);

            LIST_ITEM item;
            int nSelect = -1;
            foreach (LIST_ITEM item2 in m_listItems)
            {
                item = item2.Clone();
                item.rect.Y += m_nViewOfset;
                item.rectText.Y += m_nViewOfset;
                item.rectImage.Y += m_nViewOfset;
                item.rectProgressBar.Y += m_nViewOfset;
                //
                item.rect.X += m_nHViewOfset;
                item.rectText.X += m_nHViewOfset;
                item.rectImage.X += m_nHViewOfset;
                item.rectProgressBar.X += m_nHViewOfset;
                // Items entirely above or below the client area are skipped. Only the vertical
                // position is checked; columns scrolled off sideways are still drawn and clipped.
                if (item.rect.Y + item.rect.Height < 0 || item.rect.Y > this.Height)
                {
                    nTemp++;
                    continue;
                }

                if(DISPLAY_MODE.MODE_LIST == m_nDisplayMode)
                {
                    // The title bar takes each row's scrolled X and is redrawn for every visible
                    // row, which keeps it aligned with the horizontal offset.
                    m_rectTitleBar.X = item.rect.X;
                    DorderixDrawTitleBar(e);
                    // Selected items are left out here and drawn after the loop, on top of the
                    // rest.
                    if (item.bSelected)
                    {
                        nSelect = nTemp;
                        continue;
                    }

                    if (item.rect.Contains(mouseLocation))
                    {
                        // List hover colours apply only while the mouse rests (OnMouseHover) and
                        // no button is down. Otherwise the rectangle is drawn in the current
                        // colours, which start as white.
                        if (!this.m_bMouseDown && this.m_bMouseHover)
                        {
                            opt_Color = Color.FromArgb(255, 236, 244, 253);
                            opt_Color2 = Color.FromArgb(255, 184, 214, 251);
                        }
                        // 先绘制选中框
                        e.Graphics.DrawRectangle(new Pen(opt_Color2), item.rect);
                        e.Graphics.FillRectangle(new SolidBrush(opt_Color), item.rect.Left + 1, item.rect.Top + 1, item.rect.Width - 2, item.rect.Height - 1);
                    }
                    // The first image of each pair, at index nImgIdx x 2, is the one drawn in the
                    // list. Menu entries use the second.
                    e.Graphics.DrawImage(m_imgList.Images[item.nImgIdx * 2],item.rectImage );

                    // 绘制文本
                    Drawtext(e, item, false);
                    //
                    e.Graphics.DrawString(item.strModifyDate, new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nModifyDateOffset, item.rect.Y + item.rect.Height / 3));

                    // The type column shows the extension without its dot, in capitals, followed
                    // by a suffix, or a fixed caption for folders. A name without an extension
                    // shows only the suffix.
                    e.Graphics.DrawString(item.bIsDir ? "文件夹" : Path.GetExtension(item.strFileName).TrimStart('.').ToUpper() + " 文件", new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nFileTypeOffset, item.rect.Y + item.rect.Height / 3));

                    e.Graphics.DrawString(SizeToString(item.nSize), new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nFileSizeOffset, item.rect.Y + item.rect.Height / 3));
                }
                else if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                {
                    if (item.bSelected)
                    {
                        nSelect = nTemp;
                        continue;
                    }

                    // 如果鼠标点上面，高亮显示
                    if (item.rect.Contains(mouseLocation))
                    {
                        // Icon-mode hover uses a semi-transparent fill (alpha 190) and, unlike
                        // list mode, needs no hover event.
                        e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 224, 235, 255)), item.rect);
                        e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(255, 125, 162, 206)), 1), item.rect);
                    }
                    
                    Drawtext(e, item, false);
                    e.Graphics.DrawImage(m_imgList.Images[item.nImgIdx * 2], item.rectImage);
                    if (item.bProgressBar)
                    {
                        DrawProgressBar(e, item, item.nStep);
                    }
                }
                else if (DISPLAY_MODE.MODE_PROG == m_nDisplayMode)
                { 
                    if (item.bSelected)
                    {
                        nSelect = nTemp;
                        continue;
                    }

                    // 如果鼠标点上面，高亮显示
                    if (item.rect.Contains(mouseLocation))
                    {
                        e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 224, 235, 255)), item.rect);
                        e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(255, 125, 162, 206)), 1), item.rect);
                    }

                    Drawtext(e, item, false);
                    // In progress mode a one-pixel line just above each row separates it from the
                    // one before, inset 10 pixels at each end.
                    e.Graphics.DrawLine(pen,new Point( item.rect.X+10,item.rect.Y-1),new Point(item.rect.X +item.rect.Width-10, item.rect.Y - 1));
                    e.Graphics.DrawImage(m_imgList.Images[item.nImgIdx * 2], item.rectImage);
                    if (item.bProgressBar)
                    {
                        DrawProgressBar(e, item, item.nStep);
                    }
                }

                nTemp++;
            }

            // Draws the item recorded in nSelect once more. Outside list mode the box grows by the
            // extra wrapped-name height that a measuring Drawtext call returns, so the full name
            // fits. The name is then drawn in full, which also places the rename box when
            // bEditName is set.
            if (nSelect != -1)
            {
                item = m_listItems[nSelect].Clone();
                item.rect.Y += m_nViewOfset;
                item.rectText.Y += m_nViewOfset;
                item.rectImage.Y += m_nViewOfset;
                item.rectProgressBar.Y += m_nViewOfset;
                //
                item.rect.X += m_nHViewOfset;
                item.rectText.X += m_nHViewOfset;
                item.rectImage.X += m_nHViewOfset;
                item.rectProgressBar.X += m_nHViewOfset;

                if (item.bSelected)
                {
                    if (DISPLAY_MODE.MODE_LIST != m_nDisplayMode)
                    {
                        // 计算要绘制的实际大小
                        int nFileNameHeight = Drawtext(e, item, true, false, false);

                        // 实际框大小
                        item.rect.Height += nFileNameHeight;

                        // Pressed and released selection use slightly different fills, both at
                        // alpha 190.
                        if (m_bMouseDown)
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 194, 220, 252)), item.rect);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 184, 210, 250)), item.rect);
                        }

                        e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(190, 125, 162, 206)), 1), item.rect);
                        Drawtext(e, item, true, true, item.bEditName);
                        e.Graphics.DrawImage(m_imgList.Images[item.nImgIdx * 2], item.rectImage);
                        if (item.bProgressBar)
                        {
                            DrawProgressBar(e, item, item.nStep);
                        }
                    }
                    else
                    {
                        if (m_bMouseDown)
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 194, 220, 252)), item.rect);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 184, 210, 250)), item.rect);
                        }

                        e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(190, 125, 162, 206)), 1), item.rect);
                        e.Graphics.DrawImage(m_imgList.Images[item.nImgIdx * 2], item.rectImage);
                        Drawtext(e, item, false, true, item.bEditName);

                        //绘制文件大小，类型，修改日期
                        e.Graphics.DrawString(item.strModifyDate, new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nModifyDateOffset, item.rect.Y + item.rect.Height / 3));

                        e.Graphics.DrawString(item.bIsDir ? "文件夹" : Path.GetExtension(item.strFileName).TrimStart('.').ToUpper() + " 文件", new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nFileTypeOffset, item.rect.Y + item.rect.Height / 3));

                        e.Graphics.DrawString(SizeToString(item.nSize), new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nFileSizeOffset, item.rect.Y + item.rect.Height / 3));

                        // The header is drawn again after a selected list row, so it stays above a
                        // row that overlaps it.
                        DorderixDrawTitleBar(e);
                    }
                }
            }

            if (m_bVScroll)
            {
                DrawVScrollBar(e);
            }
            if (m_bHScroll)
            {
                DrawHScrollBar(e);
            }
            // The band runs from the press point to the current mouse, so its size turns negative
            // when dragged up or left. The intersection test and DrawRect both handle that.
            // rectMutiSelect is refreshed only here, so OnMouseMove selects against the band from
            // the last paint.
            if (m_bMutiSelect)
            {

                rectMutiSelect = new Rectangle(mutiSelectPoint,new Size(mouseLocation.X- mutiSelectPoint.X, mouseLocation.Y - mutiSelectPoint.Y));
                DrawRect(e, new Pen(new SolidBrush(Color.FromArgb(190, 125, 162, 206)), 1),mutiSelectPoint, new Size(mutiSelectPoint.X-mouseLocation.X,mutiSelectPoint.Y-mouseLocation.Y));
            }
            DrawSelectItem(e);
        }

        private void DrawSelectItem(PaintEventArgs e)
        {
            // 选中前景色
            Color opt_Color3 = Color.FromArgb(255, 109, 109, 109);
            // Paints every selected item, not only one, with the same highlight as OnPaint's
            // selected pass. Because it runs last, all selections, including several from a rubber
            // band, end up above everything else. In list mode it redraws the title bar after each
            // selected row.
            Brush opt_Brush = new SolidBrush(opt_Color3);

            // 绘制已选择item 开始处
            LIST_ITEM item;

            foreach (LIST_ITEM item2 in m_listItems)
            { 
                item = item2.Clone();
                item.rect.Y += m_nViewOfset;
                item.rectText.Y += m_nViewOfset;
                item.rectImage.Y += m_nViewOfset;
                item.rectProgressBar.Y += m_nViewOfset;
                //
                item.rect.X += m_nHViewOfset;
                item.rectText.X += m_nHViewOfset;
                item.rectImage.X += m_nHViewOfset;
                item.rectProgressBar.X += m_nHViewOfset;
                if (item.bSelected)
                {
                    if (DISPLAY_MODE.MODE_LIST != m_nDisplayMode)
                    {
                        // 计算要绘制的实际大小
                        Rectangle rectReal = item.rect;
            
                        // 绘制文本
                        int nFileNameHeight = Drawtext(e, item, true, false, false);
            
                        // 实际框大小
                        rectReal.Height += nFileNameHeight;
            
                        if (m_bMouseDown)
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 194, 220, 252)), rectReal);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 184, 210, 250)), rectReal);
                        }
            
                        e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(190, 125, 162, 206)), 1), rectReal);
                        Drawtext(e, item, true, true, item.bEditName);
                        e.Graphics.DrawImage(m_imgList.Images[item.nImgIdx * 2], item.rectImage);
                        if (item.bProgressBar)
                        {
                            DrawProgressBar(e, item, item.nStep);
                        }
                    }
                    else
                    {
                        if (m_bMouseDown)
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 194, 220, 252)), item.rect);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(190, 184, 210, 250)), item.rect);
                        }
            
                        e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(190, 125, 162, 206)), 1), item.rect);
                        e.Graphics.DrawImage(m_imgList.Images[item.nImgIdx * 2], item.rectImage);
                        Drawtext(e, item, false, true, item.bEditName);
            
                        //绘制文件大小，类型，修改日期
                        e.Graphics.DrawString(item.strModifyDate, new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nModifyDateOffset, item.rect.Y + item.rect.Height / 3));
            
                        e.Graphics.DrawString(item.bIsDir ? "文件夹" : Path.GetExtension(item.strFileName).TrimStart('.').ToUpper() + " 文件", new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nFileTypeOffset, item.rect.Y + item.rect.Height / 3));
            
                        e.Graphics.DrawString(SizeToString(item.nSize), new Font("宋体", 10.0f), opt_Brush, new Point(item.rect.X + m_nFileSizeOffset, item.rect.Y + item.rect.Height / 3));
            
                        DorderixDrawTitleBar(e);
                    }
                }
            }
        }
        
        /// <summary>
        /// Draws the band from its anchor and a size measured from the mouse back to the anchor.
        /// point[1] is the anchor and point[3] is the anchor minus the size, which is the mouse, so
        /// the polygon covers the drag in any direction. The outline is drawn first and the
        /// semi-transparent fill goes over it.
        /// </summary>
        private void DrawRect(PaintEventArgs e, Pen pen,Point rightDownPoint,Size rectSize)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            Point[] point = new Point[4];
            //矩形四个点的坐标
            //第一点
            point[0] = new Point(rightDownPoint.X, rightDownPoint.Y - rectSize.Height);
            //第二点
            point[1] = rightDownPoint;
            //第三点
            point[2] = new Point(rightDownPoint.X - rectSize.Width, rightDownPoint.Y);
            //第四点
            point[3] = new Point(rightDownPoint.X -rectSize.Width,rightDownPoint.Y - rectSize.Height);
            //添加矩形
            graphicsPath.AddPolygon(point);
            //绘制矩形边框
            e.Graphics.DrawPolygon(pen, point);
            //绘制矩形
            e.Graphics.FillPath(new SolidBrush(Color.FromArgb(190, 184, 210, 250)), graphicsPath);
        }
        /// <summary>
        /// Draws the frame and track, then fills the left part in proportion to nStep out of 100.
        /// Example: a 120-pixel bar at step 25 fills 30 pixels. The item passed in already includes
        /// the view offsets.
        /// </summary>
        private void DrawProgressBar(PaintEventArgs e, LIST_ITEM item, int nStep)
        {
            Brush brush = new SolidBrush(Color.FromArgb(255, 160, 192, 196));
            Brush brush2 = new SolidBrush(Color.FromArgb(180, 205, 201, 201));
            Brush brush3 = new SolidBrush(Color.FromArgb(210, 30, 144, 255));

            Pen pen = new Pen(brush, 1);

            Rectangle rect = item.rectProgressBar;
            e.Graphics.DrawRectangle(pen, rect);
            e.Graphics.FillRectangle(brush2, rect);
            
            //
            rect.Width = (int)(rect.Width * (nStep / 100.0f));
            e.Graphics.FillRectangle(brush3, rect);
        }

        /// <summary>
        /// Draws the item name for the current mode. It returns the height added by wrapped lines,
        /// which is non-zero only in icon mode with bShowAll, and 0 in the other modes. bDraw false
        /// measures without drawing, bEdit shows or moves the rename box, and bShowAll false
        /// truncates with an ellipsis.
        /// </summary>
        private int Drawtext(PaintEventArgs e, LIST_ITEM item, bool bShowAll, bool bDraw=true, bool bEdit=false)
        {
            int nLineCount = 0;

            // 用于绘制多行字符串
            int nStringHeight = 0;
            int nSpacing = 0;

            Font fntTmp = new Font("宋体", 9.0f);
            SizeF sizeTmp = e.Graphics.MeasureString(item.strFileName, fntTmp);
            string opt_Str = item.strFileName;
            LIST_ITEM opt_Item = item.Clone();
            string strTmp = "";
            int nIndex = 0;

            // -----------图标显示模式---------------
            if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
            {
                // 如果显示模式 ，并且文本大于显示宽度
                if (!bShowAll && sizeTmp.Width > 62)
                {

                    // Icon-mode cut: characters are added one at a time until the text reaches 62
                    // pixels minus the width of "...", and then the ellipsis is appended. The test
                    // runs before each character is added, so the prefix can end one character
                    // past that limit.
                    sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);
                    while (sizeTmp.Width < 62- e.Graphics.MeasureString("...",fntTmp).Width)
                    {
                        strTmp += opt_Item.strFileName[nIndex];
                        sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);
                        nIndex++;
                    }
                    strTmp += "...";

                    sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);

                    if (bDraw)
                    {
                        // Centred in the 62-pixel cell: a 40-pixel string starts (62 - 40) / 2 =
                        // 11 pixels right of rectText, and 5 pixels above it.
                        e.Graphics.DrawString(strTmp, fntTmp, new SolidBrush(Color.FromArgb(255, 76, 90, 102)), new Point(opt_Item.rectText.Location.X + (int)(62 - sizeTmp.Width) / 2, opt_Item.rectText.Location.Y - 5));
                    }

                }
                else
                {
                    // Wrapping: each pass grows a line until it reaches 62 pixels, drops the last
                    // character, draws the line and cuts it from the front of the remaining name.
                    // The loop stops once the rest fits, and each wrapped line adds one line
                    // height. A name needing three lines returns two line heights when measuring,
                    // because the last line counts only when drawn.
                    while (sizeTmp.Width > 62)
                    {
                        sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);
                        while (sizeTmp.Width < 62)
                        {
                            strTmp += opt_Item.strFileName[nIndex];
                            sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);
                            nIndex++;
                        }
                        strTmp = strTmp.Remove(nIndex-1);
                        sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);

                        if (bDraw)
                        {
                            e.Graphics.DrawString(strTmp, fntTmp, new SolidBrush(Color.FromArgb(255, 76, 90, 102)), new Point(opt_Item.rectText.Location.X + (int)(62 - sizeTmp.Width) / 2, opt_Item.rectText.Location.Y - 5+nSpacing));
                        }

                        nStringHeight = (int)sizeTmp.Height;
                        opt_Item.strFileName = opt_Item.strFileName.Substring(strTmp.Length);
                        sizeTmp = e.Graphics.MeasureString(opt_Item.strFileName, fntTmp);
                        strTmp = "";
                        nIndex = 0;
                        nLineCount++;
                        nSpacing += nStringHeight;
                    }

                    if (bDraw)
                    {
                        e.Graphics.DrawString(opt_Item.strFileName, fntTmp, new SolidBrush(Color.FromArgb(255, 76, 90, 102)), new Point(opt_Item.rectText.Location.X + (int)(62 - sizeTmp.Width) / 2, opt_Item.rectText.Location.Y-5+nSpacing));
                        nSpacing += nStringHeight;
                    }
                    // The box opens once, showing the full original name rather than the wrapped
                    // pieces, and is tall enough for every drawn line. Later paints only move it,
                    // so it follows the item while scrolling.
                    if (bEdit && !m_txtFileNameBox.Visible)
                    {
                        m_txtFileNameBox.Multiline = true;
                        m_txtFileNameBox.Text = opt_Str;
                        m_txtFileNameBox.Font = fntTmp;
                        m_txtFileNameBox.Location = new Point(opt_Item.rectText.Location.X, opt_Item.rectText.Location.Y - 6);
                        m_txtFileNameBox.Size = new Size(opt_Item.rectText.Width + 1, nSpacing + (int)(sizeTmp.Height) + 3);
                        this.Controls.Add(m_txtFileNameBox);
                        m_txtFileNameBox.Show();
                        m_txtFileNameBox.Visible = true;
                    }
                    else if (bEdit && m_txtFileNameBox.Visible)
                    {
                        // 编辑框要跟着文本走
                        m_txtFileNameBox.Location = new Point(opt_Item.rectText.Location.X, opt_Item.rectText.Location.Y - 6);
                    }
                }

            }
            else if (DISPLAY_MODE.MODE_PROG == m_nDisplayMode)
            {
                // Progress mode draws the name in rectText, cut with "..." to leave 10 pixels
                // spare. Below it, 20 pixels lower, come the transferred and total sizes such as
                // 512B/1KB, and the speed is drawn inside the bar area shifted 16 pixels down.
                // nSpacing is untouched, so this branch returns 0.
                if (bDraw)
                {
                    string strFileName = "";
                    StringFormat sf = new StringFormat();
                    if (sizeTmp.Width > opt_Item.rectText.Width)
                    {
                        sizeTmp = e.Graphics.MeasureString(strFileName, fntTmp);
                        nIndex = 0;
                        while (sizeTmp.Width < opt_Item.rectText.Width - e.Graphics.MeasureString("...", fntTmp).Width-10.0)
                        {
                            strFileName += opt_Item.strFileName[nIndex];
                            sizeTmp = e.Graphics.MeasureString(strFileName, fntTmp);
                            nIndex++;
                        }
                        strFileName += "...";

                        e.Graphics.DrawString(strFileName, fntTmp, new SolidBrush(Color.FromArgb(255, 76, 90, 102)), opt_Item.rectText, sf);
                    }
                    else
                    {
                        e.Graphics.DrawString(opt_Item.strFileName, fntTmp, new SolidBrush(Color.FromArgb(255, 76, 90, 102)), opt_Item.rectText, sf);
                    }
                    strFileName = SizeToString(opt_Item.nTransmitLen) + "/" + SizeToString(opt_Item.nSize);
                    opt_Item.rectText.Y += 20;
                    e.Graphics.DrawString(strFileName, fntTmp, new SolidBrush(Color.FromArgb(255, 120, 120, 160)), opt_Item.rectText, sf);

                    strFileName = SizeToString(opt_Item.nSpeed) + "/s";
                    opt_Item.rectProgressBar.Y += 16;
                    opt_Item.rectProgressBar.Height = 20;
                    e.Graphics.DrawString(strFileName, fntTmp, new SolidBrush(Color.FromArgb(255, 120, 120, 160)), opt_Item.rectProgressBar, sf);
                }
            }
            else if (DISPLAY_MODE.MODE_LIST == m_nDisplayMode)
            {
                fntTmp = new Font("宋体", 9.0f);
                strTmp = "";
                // List names are cut 31 pixels short of the date column's start, which is 319
                // pixels with the default 350.
                if (!bShowAll && sizeTmp.Width > m_nModifyDateOffset - 31)
                {

                    sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);
                    while (sizeTmp.Width < m_nModifyDateOffset - 31 - e.Graphics.MeasureString("...", fntTmp).Width)
                    {
                        strTmp += opt_Item.strFileName[nIndex];
                        sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);
                        nIndex++;
                    }
                    strTmp += "...";

                    sizeTmp = e.Graphics.MeasureString(strTmp, fntTmp);

                    if (bDraw)
                    {
                        e.Graphics.DrawString(strTmp, fntTmp, new SolidBrush(Color.FromArgb(255, 0, 0, 0)), new Point(opt_Item.rectText.X, opt_Item.rectText.Y));
                    }
                }
                else
                {
                    if (bDraw)
                    {
                        e.Graphics.DrawString(opt_Item.strFileName, fntTmp, new SolidBrush(Color.FromArgb(255, 0, 0, 0)), new Point(opt_Item.rectText.X, opt_Item.rectText.Y));
                    }
                }

	            // The list rename box is one line, left aligned, 2 pixels right of and 3 pixels
	            // above the text. Its width is the text width plus 5, capped at the control width
	            // minus 33, minus the vertical bar too when it shows. OnTextChanged keeps resizing
	            // it while the user types.
	            if (bEdit && !m_txtFileNameBox.Visible)
                {
                    m_txtFileNameBox.Multiline = false;
                    m_txtFileNameBox.AutoSize = false;
                    m_txtFileNameBox.TextAlign = HorizontalAlignment.Left;
                    m_txtFileNameBox.Text = opt_Str;
                    m_txtFileNameBox.Font = fntTmp;

                    SizeF size2 = e.Graphics.MeasureString(m_txtFileNameBox.Text, fntTmp);

                    m_txtFileNameBox.Location = new Point(opt_Item.rectText.Location.X + 2, opt_Item.rectText.Location.Y - 3);

                    if(m_bVScroll)
                    {
                        if ((int)(size2.Width) + 5 > (this.Width - 33 - m_DorderixVscroll.nWidth))
                        {
                            m_txtFileNameBox.Size = new Size((this.Width - 33 - m_DorderixVscroll.nWidth), (int)(sizeTmp.Height) + 4);
                        }
                        else
                        {
                            m_txtFileNameBox.Size = new Size((int)(size2.Width) + 5, (int)(sizeTmp.Height) + 4);
                        }
                    }
                    else
                    {
                        if ((int)(size2.Width) + 10 > (this.Width - 33 ))
                        {
                            m_txtFileNameBox.Size = new Size((this.Width - 33), (int)(sizeTmp.Height) + 4);
                        }
                        else
                        {
                            m_txtFileNameBox.Size = new Size((int)(size2.Width) + 5, (int)(sizeTmp.Height) + 4);
                        }
                    }
                    


                    this.Controls.Add(m_txtFileNameBox);
                    m_txtFileNameBox.Show();
                    m_txtFileNameBox.Visible = true;
                }
                else if (bEdit && m_txtFileNameBox.Visible)
                {
                    // 编辑框要跟着文本走
                    m_txtFileNameBox.Location = new Point(opt_Item.rectText.Location.X + 2, opt_Item.rectText.Location.Y - 3);
                }
            }
            return nSpacing;
        }

        private void DrawProgressHeader(PaintEventArgs e)
        { 
            
        }
        /// <summary>
        /// Paints the horizontal bar along the bottom: a full-width strip, two arrows and the
        /// thumb, each in the pressed, hover or normal colour. Example with the defaults (height
        /// 18, arrow size 10) on a control 300 pixels high: the left arrow's back edge runs at x 12
        /// from y 285 to 296, and its tip is at (6, 290).
        /// </summary>
        private void DrawHScrollBar(PaintEventArgs e)
        {
            Brush br_color = new SolidBrush(Color.FromArgb(255, 132, 132, 136));
            Brush br_hover = new SolidBrush(Color.FromArgb(255, 28, 151, 234));
            Brush br_press = new SolidBrush(Color.FromArgb(255, 0, 122, 204));

            Rectangle rect = new Rectangle(new Point(1, this.Height - m_DorderixHscroll.nHeight), new Size(this.Width - 2, m_DorderixHscroll.nHeight));
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(200, 232, 232, 236)), rect);

            Point[] pointLeft = new Point[3];
            Point[] pointRight = new Point[3];

            // 绘制向左箭头
            pointLeft[0].X = 12;
            pointLeft[0].Y = this.Height - m_DorderixHscroll.nHeight / 2 - m_DorderixHscroll.nSliderHeight / 2-1;

            pointLeft[1].X = 12;
            pointLeft[1].Y = pointLeft[0].Y+m_DorderixHscroll.nSliderHeight+1;

            pointLeft[2].X =m_DorderixHscroll.nSliderHeight / 2+1;
            pointLeft[2].Y = this.Height - m_DorderixHscroll.nHeight / 2-1;

            GraphicsPath leftPath = new GraphicsPath();
            leftPath.AddPolygon(pointLeft);

            if (true == m_DorderixHscroll.GetBtnUpClk())
            {
                e.Graphics.FillPath(br_press, leftPath);
            }
            else if (true == m_DorderixHscroll.GetBtnUpHov())
            {
                e.Graphics.FillPath(br_hover, leftPath);
            }
            else
            {
                e.Graphics.FillPath(br_color, leftPath);
            }

            // 绘制向右箭头
            GraphicsPath rightPath = new GraphicsPath();
            // The right arrow is placed from nWidth, which UpdateBtn sets to the width it was
            // given. It therefore moves in when both bars are shown and the bar is shortened.
            pointRight[0].X = m_DorderixHscroll.nWidth - 14;
            pointRight[0].Y = this.Height - m_DorderixHscroll.nHeight / 2 - m_DorderixHscroll.nSliderHeight / 2;

            pointRight[1].X = m_DorderixHscroll.nWidth - 14;
            pointRight[1].Y = pointRight[0].Y + m_DorderixHscroll.nSliderHeight-1;

            pointRight[2].X = m_DorderixHscroll.nWidth - m_DorderixHscroll.rectDownBtn.Width + m_DorderixHscroll.nSliderHeight / 2+2;
            pointRight[2].Y = this.Height - m_DorderixHscroll.nHeight / 2-1;

            rightPath.AddPolygon(pointRight);

            if (true == m_DorderixHscroll.GetBtnDownClk())
            {
                e.Graphics.FillPath(br_press, rightPath);
            }
            else if (true == m_DorderixHscroll.GetBtnDownHov())
            {
                e.Graphics.FillPath(br_hover, rightPath);
            }
            else
            {
                e.Graphics.FillPath(br_color, rightPath);
            }

            // 绘制滚动块
            if (true == m_DorderixHscroll.bMouseDown)
            {
                e.Graphics.FillRectangle(
                    new SolidBrush(Color.FromArgb(255, 91, 91, 91)),
                    m_DorderixHscroll.rectSlider);
            }
            else if (true == m_DorderixHscroll.bMouseHover)
            {
                e.Graphics.FillRectangle(
                    new SolidBrush(Color.FromArgb(255, 104, 104, 104)),
                    m_DorderixHscroll.rectSlider);
            }
            else
            {
                e.Graphics.FillRectangle(     
                    new SolidBrush(Color.FromArgb(255, 194, 195, 201)),
                    m_DorderixHscroll.rectSlider);
            }
        }
        // 绘制滚动条
        private void DrawVScrollBar(PaintEventArgs e)
        {
            // Vertical counterpart along the right edge. Example with the defaults (width 18,
            // arrow size 10) on a control 300 pixels wide: the up arrow's base runs at y 12 from x
            // 285 to 296, and its tip is at (290, 6). The down arrow follows nHeight, which is
            // shortened when both bars are shown.
            Brush br_color = new SolidBrush(Color.FromArgb(255, 132, 132, 136));
            Brush br_hover = new SolidBrush(Color.FromArgb(255, 28, 151, 234));
            Brush br_press = new SolidBrush(Color.FromArgb(255, 0, 122, 204));

            Rectangle rect = new Rectangle(new Point(this.Width - m_DorderixVscroll.nWidth, 1),
                                            new Size(m_DorderixVscroll.nWidth, this.Height - 2));
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(200, 232, 232, 236)), rect);

            Point[] pointUp = new Point[3];
            Point[] pointDown = new Point[3];

            // 绘制向上箭头
            pointUp[0].X = this.Width - m_DorderixVscroll.nWidth/2 - m_DorderixVscroll.nSliderWidth/2-1;
            pointUp[0].Y = 12;

            pointUp[1].X = pointUp[0].X + m_DorderixVscroll.nSliderWidth+1;
            pointUp[1].Y = 12;

            pointUp[2].X = this.Width - m_DorderixVscroll.nWidth/2-1;
            pointUp[2].Y = m_DorderixVscroll.nSliderWidth/2+1;

            GraphicsPath upPath = new GraphicsPath();
            upPath.AddPolygon(pointUp);

            if (true == m_DorderixVscroll.GetBtnUpClk())
            {
                e.Graphics.FillPath(br_press, upPath);
            }
            else if (true == m_DorderixVscroll.GetBtnUpHov())
            {
                e.Graphics.FillPath(br_hover, upPath);
            }
            else
            {
                e.Graphics.FillPath(br_color, upPath);
            }

            // 绘制向下箭头
            GraphicsPath downPath = new GraphicsPath();
            pointDown[0].X = this.Width - m_DorderixVscroll.nWidth / 2 - m_DorderixVscroll.nSliderWidth/2;
            pointDown[0].Y =  m_DorderixVscroll.nHeight - 14;

            pointDown[1].X = pointDown[0].X + m_DorderixVscroll.nSliderWidth-1;
            pointDown[1].Y = m_DorderixVscroll.nHeight -14;

            pointDown[2].X = this.Width - m_DorderixVscroll.nWidth / 2-1 ;
            pointDown[2].Y = m_DorderixVscroll.nHeight - m_DorderixVscroll.rectDownBtn.Height + m_DorderixVscroll.nSliderWidth/2+2;

            downPath.AddPolygon(pointDown);

            if (true == m_DorderixVscroll.GetBtnDownClk())
            {
                e.Graphics.FillPath(br_press, downPath);
            }
            else if (true == m_DorderixVscroll.GetBtnDownHov())
            {
                e.Graphics.FillPath(br_hover, downPath);
            }
            else
            {
                e.Graphics.FillPath(br_color, downPath);
            }

            // 绘制滚动块
            if (true == m_DorderixVscroll.bMouseDown)
            {
                e.Graphics.FillRectangle(
                    new SolidBrush(Color.FromArgb(255, 91, 91, 91)),
                    m_DorderixVscroll.rectSlider);
            }
            else if (true == m_DorderixVscroll.bMouseHover)
            {
                e.Graphics.FillRectangle(
                    new SolidBrush(Color.FromArgb(255, 104, 104, 104)),
                    m_DorderixVscroll.rectSlider);
            }
            else
            {
                e.Graphics.FillRectangle(     
                    new SolidBrush(Color.FromArgb(255, 194, 195, 201)),
                    m_DorderixVscroll.rectSlider);
            }
        }
    #endregion

    #region 鼠标事件
        private void CorrelateViewScroll()
        {
            // Sizes both thumbs from visible over total size. Example: a control 200 high with 640
            // pixels of content gives 0.3125, so a 164-pixel track gets a 51-pixel thumb.
            // CalcViewParam must have set both totals first, and UpdateBtn must have laid out the
            // tracks.
            float fSliderHeightRatio = (float)this.Height / (float)m_nViewHeight;
            m_DorderixVscroll.SetSliderHeight(fSliderHeightRatio);


            float fSliderWidthRatio = (float)this.Width / (float)m_nListViewWidth;
            m_DorderixHscroll.SetSliderWidth(fSliderWidthRatio);
        }

        private void ReNameFile(object sender, LIST_ITEM item)
        {
            // Acts only while the rename box is visible: it hides the box, gives focus back to the
            // list, and raises ItemNameChange with the item's old name and the box's text. The
            // names exist only during the event and are emptied afterwards. The item's strFileName
            // is not changed here.
            EventArgs eventArgs = new EventArgs();
            if (m_txtFileNameBox.Visible)
            {
                m_txtFileNameBox.Visible = false;
                m_txtFileNameBox.Hide();
                this.Focus();

                // 批量重命名消息
                m_strOldItemName = item.strFileName;
                m_strNewItemName = m_txtFileNameBox.Text;
                if (null != ItemNameChange)
                ItemNameChange(sender, eventArgs);

                // 恢复
                m_strOldItemName = "";
                m_strNewItemName = "";
            }
        }

        /// <summary>
        /// Copies out, through the ref parameters, the names set during ItemNameChange. Outside the
        /// event they are empty, or null before the first rename. The return value is always false,
        /// so callers use the strings.
        /// </summary>
        public bool GetItemRename(ref string strOldName, ref string strNewName)
        {
            strOldName = m_strOldItemName;
            strNewName = m_strNewItemName;

            return false;
        }

        /// <summary>
        /// 大小转换
        /// </summary>
        /// <param name="nSize"></param>
        /// <returns></returns>
        internal static string SizeToString(long nSize)
        {
            // Picks the largest 1024-based unit that keeps the value at 1 or more, and formats it
            // with "##.##", which drops trailing zeros and keeps at most two decimals. Examples:
            // 500 gives 500B, 1536 gives 1.5KB and 1048576 gives 1MB. 1048575 divides to about
            // 1023.999 and rounds to 1024KB. Values below 1024, negatives included, print as whole
            // bytes.
            string strSize = "";

            if (nSize < 1024)
            {
                strSize = nSize + "B";
            }
            else if (nSize < 1024 * 1024)
            {
                strSize = string.Format("{0:##.##}", nSize / 1024.0f) + "KB";
            }
            else if (nSize < 1024 * 1024 * 1024)
            {
                strSize = string.Format("{0:##.##}", nSize / 1024.0f / 1024.0f) + "MB";
            }
            else
            {
                strSize = string.Format("{0:##.##}", nSize / 1024.0f / 1024.0f / 1024.0f) + "GB";
            }
            return strSize;
        }
	
	//矩形是否相交
        public bool JudgeRectangleIntersect(
            double RecAleftX, double RecAleftY, double RecArightX, double RecArightY,
            double RecBleftX, double RecBleftY, double RecBrightX, double RecBrightY)
        {
            // Tests the overlap of two rectangles given as opposite corners in either order: on
            // each axis, twice the distance between the centres must not exceed the sum of the
            // widths. Example on X: A from 0 to 10 and B from 10 to 20 give |0 + 10 - 10 - 20| =
            // 20 against 10 + 10 = 20, so rectangles that only touch count. The absolute values
            // accept a band with negative size.
            bool result = false;
            try
            {
                //x轴重合判断
                double Axisx = Math.Abs(RecAleftX + RecArightX - RecBleftX - RecBrightX);
                double Absx = Math.Abs(RecAleftX - RecArightX) + Math.Abs(RecBleftX - RecBrightX);
                //y轴重合判断
                double Axisy = Math.Abs(RecAleftY + RecArightY - RecBleftY - RecBrightY);
                double Absy = Math.Abs(RecAleftY - RecArightY) + Math.Abs(RecBleftY - RecBrightY);
                if (Axisx <= Absx && Axisy <= Absy)
                {
                    result = true;
                }             
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
            }
            return result;
        }

        /// 鼠标移动和hover
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Handles, in order: dragging either scroll bar, updating the rubber-band selection,
            // the tooltip, and in list mode the divider cursor and column resizing followed by a
            // full relayout. It never paints itself; it sets m_bNeedRefresh for the timer.
            if (m_bVScroll)
            {
                m_DorderixVscroll.BtnHovCheck(e.Location);
                if (m_DorderixVscroll.rectSlider.Contains(e.Location) || m_DorderixVscroll.bMouseDown)
                {
                    m_DorderixVscroll.bMouseHover = true;
                    if (m_DorderixVscroll.bMouseDown)
                    {
                        if (DISPLAY_MODE.MODE_LIST != m_nDisplayMode)
                        {
                            m_DorderixVscroll.UpdateSliderPos(e.Location);
                            // The thumb fraction maps onto the scrollable height, which is content
                            // height minus the visible rows. The offset is negative because the
                            // content moves up. Example: 640 pixels of content and 5 rows of 64
                            // leave 320, so a thumb halfway down gives -160.
                            m_nViewOfset = -(int)((m_DorderixVscroll.GetCurrentPos()) * (m_nViewHeight - m_nRowCount * m_nItemHeight));
                            LimitViewOfst();
                        }
                        else
                        {
                            m_DorderixVscroll.UpdateSliderPos(e.Location);
                            m_nViewOfset = -(int)((m_DorderixVscroll.GetCurrentPos()) * (m_nViewHeight - m_nRowCount * m_nItemHeight));
                            LimitViewOfst();
                        }
                    }
                }
                else if (false == m_DorderixVscroll.bMouseDown)
                {
                    // With the pointer neither on the thumb nor dragging, the thumb's hover ends.
                    // The arrow hover flags were already updated above.
                    m_DorderixVscroll.bMouseHover = false;
                    m_DorderixVscroll.bMouseDown = false;
                }
            }
            if (m_bHScroll)
            {
                m_DorderixHscroll.BtnHovCheck(e.Location);
                if (m_DorderixHscroll.rectSlider.Contains(e.Location) || m_DorderixHscroll.bMouseDown)
                {
                    m_DorderixHscroll.bMouseHover = true;
                    if (m_DorderixHscroll.bMouseDown)
                    {
                        m_DorderixHscroll.UpdateSliderPos(e.Location);

                        // Horizontal drags map onto content width minus control width. Example:
                        // 730 - 500 = 230, so a thumb halfway across gives -115.
                        m_nHViewOfset = -(int)((m_DorderixHscroll.GetCurrentPos()) * (m_nListViewWidth - this.Width));
                        LimitViewOfst();
                    }
                }
                else if (false == m_DorderixHscroll.bMouseDown)
                {
                    m_DorderixHscroll.bMouseHover = false;
                    m_DorderixHscroll.bMouseDown = false;
                }
            }

            if (m_bMutiSelect)
            {
                // Works from a copy because each item is written back by index, and writing into
                // m_listItems while enumerating it would make the next step of that foreach throw.
                // Every item's selection is recomputed against the band, so items drop out when
                // the band shrinks.
                List<LIST_ITEM> listItemsTmp = new List<LIST_ITEM>(); ;
                foreach (LIST_ITEM item in m_listItems)
                {
                    listItemsTmp.Add(item.Clone());
                } 
                int nTmp = 0;
                foreach (LIST_ITEM item in listItemsTmp)
                {
                    LIST_ITEM item2 = item.Clone();
                    item2.rect.Y += m_nViewOfset;
                    item2.rect.X += m_nHViewOfset;
                    // The offsets are added for the test and removed before storing, which keeps
                    // the stored rectangles in content coordinates.
                    if (JudgeRectangleIntersect(rectMutiSelect.X, rectMutiSelect.Y, rectMutiSelect.X + rectMutiSelect.Width, rectMutiSelect.Y + rectMutiSelect.Height, item2.rect.X, item2.rect.Y, item2.rect.X + item2.rect.Width, item2.rect.Y + item2.rect.Height))
                    { 
                    //文件选中
                        item2.bSelected = true;
                        item2.rect.Y -= m_nViewOfset;
                        item2.rect.X -= m_nHViewOfset;
                        m_listItems[nTmp] = item2;
                    }
                    else
                    { 
                        item2.bSelected = false;
                        item2.rect.Y -= m_nViewOfset;
                        item2.rect.X -= m_nHViewOfset;
                        m_listItems[nTmp] = item2;
                    }
                    nTmp++;
                }
            }
            //
            int nCount = 0;
            // Elapsed milliseconds from the fixed start point used here. The value is only
            // compared with m_nHoverTime.
            TimeSpan ts = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            foreach (LIST_ITEM item in m_listItems)
            {
                // A new tooltip needs a different item than the last one and at least 3000 ms
                // since the last tooltip was shown. The item is tested where it is drawn.
                Rectangle rectView = item.rect;
                rectView.Offset(m_nHViewOfset, m_nViewOfset);
                if (rectView.Contains(e.Location) && m_nMouseHover != nCount && ((long)ts.TotalMilliseconds - m_nHoverTime) > 3000)
                {
                    m_nMouseHover = nCount;

                    m_nHoverTime = (long)ts.TotalMilliseconds;
                    string strTip = "";
                    string strSize = "";
                    DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    // Appending seven zeros turns a whole number of seconds into 100-nanosecond
                    // ticks: "60" becomes 600,000,000 ticks, one minute. A value that is not a
                    // count of seconds, such as the main window's "yyyy-MM-dd HH:mm", is read as
                    // a date instead.
                    long lTime;
                    if (long.TryParse(item.strModifyDate + "0000000", out lTime))
                    {
                        TimeSpan aTime = new TimeSpan(lTime);
                        dt = dt.Add(aTime);
                    }
                    else
                    {
                        DateTime.TryParse(item.strModifyDate, out dt);
                    }
                    strSize = SizeToString(item.nSize);
                    // If neither parse succeeds, DateTime.TryParse leaves dt at DateTime.MinValue,
                    // and that date is shown.
                    strTip = "修改时间：" + dt.ToShortDateString() + "\r\n" + "大小：" + strSize;
                    m_ToolTip.Show(strTip, this, e.Location);
                    break;
                }
                else if (!rectView.Contains(e.Location) && m_nMouseHover == nCount)
                {
                    // Leaving the item whose tooltip is showing hides the tooltip. m_nMouseHover
                    // keeps that item's index, so moving straight back onto the same item shows
                    // nothing until the mouse has been over another item.
                    m_ToolTip.Hide(this);
                }
                nCount++;
            }
            //
            m_bMouseMove = true;
            // Column resizing changes m_nLastOffset, so list mode reruns the whole layout on every
            // move: cursor, divider position, counts and horizontal bar, row rectangles, thumb
            // sizes and bar geometry.
            if (DISPLAY_MODE.MODE_LIST == m_nDisplayMode)
            {
                AdjustMouseStyle(e.Location);
                AdjustSpacing();
                CalcViewParam();
                UpdateItemRect();
                CorrelateViewScroll();
                UpdateScroll();
            }

            m_bNeedRefresh = true;
        }

        // 鼠标移出控件
        private void OnMouseLeave(object sender, EventArgs e)
        {
            // Ends the hover and pressed highlights. The rubber-band and scroll-drag flags are not
            // cleared here.
            m_bMouseMove = false;
            m_bMouseHover = false;
            m_bMouseDown = false;
            m_bNeedRefresh = true;
        }

        // 鼠标hover事件
        private void OnMouseHover(object sender, EventArgs e)
        {
            // Hover state is read only by list-mode highlighting, so other modes ignore the event.
            // The flag stays set until the mouse leaves.
            if (DISPLAY_MODE.MODE_LIST == m_nDisplayMode)
            {
                //// 如果是列表模式则绘制边框
                m_bMouseHover = true;
                //// 更新界面
                m_bNeedRefresh = true;
            }



        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Decides whether this press starts a rubber band. It does when the press misses the
            // first selected item, or, with nothing selected, misses every item, each tested
            // where it is drawn.
            bool bSel = false;
            int nSelFile = 0;
            foreach (LIST_ITEM item in m_listItems)
            {
                if (item.bSelected)
                {
                    bSel = true;
                    break;
                }
                nSelFile++;
            }
            if (!bSel)
            {
                bool bIn = false;
                foreach (LIST_ITEM item in m_listItems)
                {
                    Rectangle rectItem = item.rect;
                    rectItem.Offset(m_nHViewOfset, m_nViewOfset);
                    if (rectItem.Contains(e.Location))
                    {
                        m_bMutiSelect = false;
                        bIn = true;
                        break;
                    }
                }
                if (!bIn)
                {
                    m_bMutiSelect = true;
                    mutiSelectPoint = new Point(e.Location.X, e.Location.Y);
                }

            }
            else
            {
                // Only the first selected item is tested. After a band has selected several items,
                // a press on any other selected item still starts a new band.
                Rectangle rectSel = m_listItems[nSelFile].rect;
                rectSel.Offset(m_nHViewOfset, m_nViewOfset);
                if (rectSel.Contains(e.Location))
                {
                    m_bMutiSelect = false;
                }
                else
                {
                    m_bMutiSelect = true;
                    mutiSelectPoint = new Point(e.Location.X, e.Location.Y);
                }
            }
            int n = 0;
            // Item clicks count only for the left button, and only left of the vertical bar's
            // pointPos and above the horizontal bar's. Both positions are tested even when the
            // bars are hidden.
            if (m_listItems != null && (m_listItems.Count > 0) && System.Windows.Forms.MouseButtons.Left == e.Button &&
                e.Location.Y < m_DorderixHscroll.pointPos.Y && e.Location.X < m_DorderixVscroll.pointPos.X)
            {
                // 检查是否点选文件名，如果点选则可进行编辑
                if (DISPLAY_MODE.MODE_LIST != m_nDisplayMode)
                {
                    //检查是否点中文本区域
                    n = 0;
                    // Non-list press, step one: a press on the name of an item that was already
                    // selected marks it for renaming. The first click selects, and a later click
                    // on the selected name starts editing.
                    foreach (LIST_ITEM item2 in m_listItems)
                    {
                        LIST_ITEM item = item2.Clone();

                        Rectangle rec2 = item.rect;
                        rec2.Y += rec2.Height / 2;
                        rec2.Height /= 2;

                        item.rectText.Y += m_nViewOfset;
                        //
                        item.rectText.X += m_nHViewOfset;


                        if (item.bSelected && item.rectText.Contains(e.Location) )
                        {
                            // 弹出编辑框，允许编辑
                            item.bEditName = true;
                            item.rectText.Y -= m_nViewOfset;
                            //
                            item.rectText.X -= m_nHViewOfset;
                            m_listItems[n] = item;
                            break;
                        }
                        n++;
                    }

                    // 选中当前点击的项目
                    n = 0;
                    // Step two clears every selection, and step three selects the item under the
                    // press. A press on empty space leaves nothing selected.
                    for (; n < m_listItems.Count; n++)
                    {
                        SetSelectFile(n, false);
                    }

                    n = 0;
                    foreach (LIST_ITEM item2 in m_listItems)
                    {
                        LIST_ITEM item = item2.Clone();

                        item.rect.Y += m_nViewOfset;
                        //
                        item.rect.X += m_nHViewOfset;
                        if (item.rect.Contains(e.Location))
                        {
                            item.bSelected = true;
                            item.rect.Y -= m_nViewOfset;
                            //
                            item.rect.X -= m_nHViewOfset;
                            m_listItems[n] = item;
                            break;
                        }
                        n++;
                    }

                    n = 0;
                    // Step four commits a rename in progress when the press is outside that item's
                    // name. This hides the box and raises ItemNameChange.
                    foreach (LIST_ITEM item2 in m_listItems)
                    {
                        LIST_ITEM item = item2.Clone();

                        item.rectText.Y += m_nViewOfset;
                        //
                        item.rectText.X += m_nHViewOfset;
                        if (item.bEditName && !item.rectText.Contains(e.Location))
                        {
                            item.bEditName = false;
                            item.rectText.Y -= m_nViewOfset;
                            //
                            item.rectText.X -= m_nHViewOfset;
                            m_listItems[n] = item;
                            ReNameFile(sender, item);
                            break;
                        }
                        n++;
                    }
                }
                else
                {
                    n = 0;
                    foreach (LIST_ITEM item2 in m_listItems)
                    {
                        LIST_ITEM item = item2.Clone();

                        item.rectText.Y += m_nViewOfset;
                        item.rectText.X += m_nHViewOfset;

                        // List-mode hit area for the name: rectText narrowed to the measured name
                        // width, capped at the date column minus 31, and one line high. A press on
                        // the blank part of the row therefore does not start editing.
                        Rectangle rec2 = item.rectText;
                        Graphics ph = this.m_txtFileNameBox.CreateGraphics();
                        SizeF mysizef = ph.MeasureString(item.strFileName, this.m_txtFileNameBox.Font);
                        ph.Dispose();
                        if (mysizef.Width > m_nModifyDateOffset - 31)
                        {
                            rec2.Width = m_nModifyDateOffset - 31;
                            rec2.Height = (int)mysizef.Height;
                        }
                        else
                        {
                            rec2.Width = (int)mysizef.Width;
                            rec2.Height = (int)mysizef.Height;
                        }


                        if (item.bSelected && rec2.Contains(e.Location))
                        {
                            // Editing starts only if more than 0.5 s has passed since the press
                            // that last selected an item. Example: a press 0.3 s later keeps the
                            // item selected without editing, while a press 0.8 s later opens the
                            // box.
                            TimeSpan times = DateTime.Now.Subtract(mouseDownTime);
                            //在rename时，键盘输入字母，多次防抖动之间时长小于0.5sec，所以只有时长大于0.5sec才修改进入编辑状态，否则时长等于0或小于0.5sec
                            if ( times.TotalSeconds > 0.5 )
                                item.bEditName = true;
                            item.rectText.Y -= m_nViewOfset;
                            item.rectText.X -= m_nHViewOfset;
                            m_listItems[n] = item;
                            break;
                        }
                        n++;
                    }

                    // 选中当前点击的项目
                    n = 0;
                    for (; n < m_listItems.Count; n++)
                    {
                        SetSelectFile(n, false);
                    }

                    n = 0;
                    foreach (LIST_ITEM item2 in m_listItems)
                    {
                        LIST_ITEM item = item2.Clone();

                        item.rect.Y += m_nViewOfset;
                        item.rect.X += m_nHViewOfset;
                        if (item.rect.Contains(e.Location))
                        {
                            mouseDownTime = DateTime.Now; //用于判断rename时的防抖动之间的时长
                            item.bSelected = true;
                            item.rect.Y -= m_nViewOfset;
                            item.rect.X -= m_nHViewOfset;
                            m_listItems[n] = item;
                            break;
                        }
                        n++;
                    }

                    n = 0;
                    foreach (LIST_ITEM item2 in m_listItems)
                    {
                        LIST_ITEM item = item2.Clone();

                        item.rectText.Y += m_nViewOfset;
                        item.rectText.X += m_nHViewOfset;

                        Rectangle rec2 = item.rectText;
                        Graphics ph = this.m_txtFileNameBox.CreateGraphics();
                        SizeF mysizef = ph.MeasureString(item.strFileName, this.m_txtFileNameBox.Font);
                        ph.Dispose();
                        if (mysizef.Width > m_nModifyDateOffset - 31)
                        {
                            rec2.Width = m_nModifyDateOffset - 31;
                            rec2.Height = (int)mysizef.Height;
                        }
                        else
                        {
                            rec2.Width = (int)mysizef.Width;
                            rec2.Height = (int)mysizef.Height;
                        }

                        if (item.bEditName && !rec2.Contains(e.Location))
                        {
                            item.bEditName = false;
                            item.rectText.Y -= m_nViewOfset;
                            item.rectText.X -= m_nHViewOfset;
                            m_listItems[n] = item;
                            ReNameFile(sender, item);
                            break;
                        }
                        n++;
                    }
                }
            }

            // 处理垂直滚动条鼠标按下
            if (m_DorderixVscroll.rectSlider.Contains(e.Location))
            {
                // A press on the thumb starts a drag from this point, and OnMouseMove calls
                // UpdateSliderPos while bMouseDown stays true. The thumb rectangle is tested even
                // when the bar is hidden.
                m_DorderixVscroll.SetPointDown(e.Location);
                m_DorderixVscroll.bMouseDown = true;
            }
            else
            {
                m_DorderixVscroll.bMouseDown = false;
            }

            if (m_bVScroll)
            {
                // Arrow presses step the thumb 2 pixels. The offset is then recomputed from the
                // thumb's new fraction and clamped.
                m_DorderixVscroll.BtnClkCheck(e.Location);
                if (m_DorderixVscroll.GetBtnUpClk() || m_DorderixVscroll.GetBtnDownClk())
                {
                    if (DISPLAY_MODE.MODE_LIST != m_nDisplayMode)
                    {
                        m_nViewOfset = -(int)((m_DorderixVscroll.GetCurrentPos()) * (m_nViewHeight - m_nRowCount * m_nItemHeight));
                        LimitViewOfst();
                    }
                    else
                    {
                        m_nViewOfset = -(int)((m_DorderixVscroll.GetCurrentPos()) * (m_nViewHeight - m_nRowCount * m_nItemHeight));
                        LimitViewOfst();
                    }

                }
            }

            //横向滚动条
            if (m_DorderixHscroll.rectSlider.Contains(e.Location))
            {
                m_DorderixHscroll.SetPointDown(e.Location);
                m_DorderixHscroll.bMouseDown = true;
            }
            else
            {
                m_DorderixHscroll.bMouseDown = false;
            }

            if (m_bHScroll)
            {
                m_DorderixHscroll.BtnClkCheck(e.Location);
                if (m_DorderixHscroll.GetBtnUpClk() || m_DorderixHscroll.GetBtnDownClk())
                {
                    m_nHViewOfset = -(int)((m_DorderixHscroll.GetCurrentPos()) * (m_nListViewWidth - this.Width));
                    LimitViewOfst();
                }
            }
            // In list mode, a press near a column divider grabs it for AdjustSpacing.
            if (DISPLAY_MODE.MODE_LIST == m_nDisplayMode)
            {
                CheckListColoumLineSelect(e.Location);
            }
            // Set after the handling above, so the next paint draws the selection in the pressed
            // colour.
            m_bMouseDown = true;
            m_bNeedRefresh = true;
        }

        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Ends the rubber band and any scroll or divider drag, and clears the arrow pressed
        /// states. It also drops the selection of the first selected item when the release point is
        /// outside that item. Only that first item is checked, so the other items of a band
        /// selection stay selected.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            m_bMutiSelect = false;
            
                int n = 0;
                foreach (LIST_ITEM item2 in m_listItems)
                {
                    if (item2.bSelected)
                    {
                        LIST_ITEM item = item2.Clone();
                        item.rect.Y += m_nViewOfset;
                        item.rect.X += m_nHViewOfset;
                        if (!item.rect.Contains(e.Location))
                        {
                            item.bSelected = false;
                            item.rect.Y -= m_nViewOfset;
                            item.rect.X -= m_nHViewOfset;
                            m_listItems[n] = item;
                        }
                        break;
                    }
                    n++;
                }
            

            if (m_DorderixVscroll.rectSlider.Contains(e.Location))
            {
                m_DorderixVscroll.bMouseDown = false;
            }
            else
            {
                m_DorderixVscroll.bMouseDown = false;
            }
            // No arrow button contains (0,0), so this clears both pressed flags without stepping.
            m_DorderixVscroll.BtnClkCheck(new Point(0, 0));

            if (m_DorderixHscroll.rectSlider.Contains(e.Location))
            {
                m_DorderixHscroll.bMouseDown = false;
            }
            else
            {
                m_DorderixHscroll.bMouseDown = false;
            }
            m_DorderixHscroll.BtnClkCheck(new Point(0, 0));
            m_bMouseDown = false;

            m_bModifyDateFlag = false;
            m_bFileTypeFlag = false;
            m_bFileSizeFlag = false;
            m_bLastFlag = false;
            m_bNeedRefresh = true;
        }

        /// 窗口大小改变后
        private void OnSize(object sender, EventArgs e)
        {
            // A zero width or height is skipped, and the next non-zero size recomputes everything.
            // Otherwise layout runs in dependency order, with bar geometry updated before thumb
            // sizes so the thumbs are measured against the resized tracks.
            if (this.Height == 0 || this.Width == 0)
                return;
            CalcViewParam();
            UpdateItemRect();
            UpdateScroll();
            CorrelateViewScroll();
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// Lays out only the bars that are shown; a hidden bar keeps its old geometry. When both
        /// show, each is shortened by its own 16-pixel button size, so neither covers the
        /// bottom-right corner. CalcViewParam must set the flags first.
        /// </summary>
        private void UpdateScroll()
        {
            if (m_bVScroll && !m_bHScroll)
            {
                m_DorderixVscroll.UpdateBtn(this.Width, this.Height);
            }
            if (m_bHScroll && !m_bVScroll)
            {
                m_DorderixHscroll.UpdateBtn(this.Width, this.Height);
            }
            if (m_bHScroll && m_bVScroll)
            {
                m_DorderixHscroll.UpdateBtn(this.Width-m_DorderixHscroll.rectDownBtn.Width, this.Height);
                m_DorderixVscroll.UpdateBtn(this.Width, this.Height-m_DorderixVscroll.rectDownBtn.Height);
            }
        }
        /// <summary>
        /// Scrolls by a tenth of the wheel delta, 12 pixels for a standard notch of 120, with a
        /// positive delta moving toward the top. The offset is clamped, and the thumb is placed
        /// from offset over content height. Example: offset -100 with 400 pixels of content puts
        /// the thumb a quarter of the way down the track.
        /// </summary>
        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            m_nViewOfset += e.Delta / 10;
            LimitViewOfst();
            m_DorderixVscroll.SetCurPos(-((float)m_nViewOfset / (float)m_nViewHeight));
            m_bNeedRefresh = true;
        }

        // 更新item的位置
        private void UpdateItemRect()
        {
            // Computes each item's rectangle in content coordinates from its index, the mode, the
            // column count and the bar state, then calls InitItemRect with the mode's text
            // placement. Layout follows list order, so it must run after any sort, add or delete,
            // and after CalcViewParam has set m_nColCount.
            int n = 0;
            if (m_listItems != null && (m_listItems.Count > 0))
            {
                // 重新设置计算每个文件的绘制位置
                n = 0;
                for (; n < m_listItems.Count; n++)
                {
                    LIST_ITEM item = m_listItems[n].Clone();

                    // 计算每个图标所在矩形
                    if (m_bVScroll)
                    {
                        if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                        {
                            // Icon grid with the bar: column n % cols, row n / cols, cells 64
                            // apart with 62-pixel items, centred in the width left of the bar.
                            // Example: 300 wide with 4 columns leaves (300 - 18 - 256) / 2 = 13,
                            // so item 5 (column 1, row 1) is at (64 + 2 + 13, 66) = (79, 66).
                            item.rect = new Rectangle(64 * (n % m_nColCount) + 2 + (this.Width - m_DorderixVscroll.nWidth - m_nColCount * 64) / 2, 64 * (n / m_nColCount) + 2, 62, 62);
                            item.InitItemRect(ItemTxtPos.TXT_BOTTOM);
                        }
                        else if (DISPLAY_MODE.MODE_PROG == m_nDisplayMode)
                        {
                            // Progress rows take the full width minus the bar, 64 pixels apart and
                            // 62 high.
                            item.rect = new Rectangle(1, m_nItemHeight * n + 2, this.Width - m_DorderixVscroll.nWidth - 4, m_nItemHeight - 2);
                            item.InitItemRect(ItemTxtPos.TXT_LEFT);
                        }
                        else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
                        {
                            // List rows sit below the title bar, one per index, 28 apart and 26
                            // high. Each row is as wide as m_nLastOffset, so it spans every
                            // column. Example: row 3 starts at y 28 x 3 + 2 + 25 = 111.
                            item.rect = new Rectangle(2, m_nItemHeight * n + 2 + m_rectTitleBar.Height, m_nLastOffset, m_nItemHeight-2);
                            item.InitItemRect(ItemTxtPos.TXT_DETIALLIST);
                        }
                    }
                    else
                    {
                        if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                        {
                            // Without the bar: 300 wide with 4 columns leaves (300 - 256) / 2 =
                            // 22, so item 5 is at (64 + 2 + 22, 66) = (88, 66).
                            item.rect = new Rectangle(64 * (n % m_nColCount) + 2 + (this.Width  - m_nColCount * 64) / 2, 64 * (n / m_nColCount) + 2, 62, 62);
                            item.InitItemRect(ItemTxtPos.TXT_BOTTOM);
                        }
                        else if (DISPLAY_MODE.MODE_PROG == m_nDisplayMode)
                        {
                            item.rect = new Rectangle(1, m_nItemHeight * n + 2, this.Width - 4, m_nItemHeight -2);
                            item.InitItemRect(ItemTxtPos.TXT_LEFT);
                        }
                        else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
                        {
                            item.rect = new Rectangle(2, m_nItemHeight * n + 2 + m_rectTitleBar.Height, m_nLastOffset, m_nItemHeight -2);
                            item.InitItemRect(ItemTxtPos.TXT_DETIALLIST);
                        }
                    }

                    m_listItems[n] = item.Clone();
                }
            }
        }

        /// <summary>
        /// Clamps both offsets to their scrollable range. Vertical runs from 0 down to minus
        /// (content height - visible rows x row height); example: 640 pixels of content and 5 rows
        /// of 64 allow down to -320. Outside list mode the literal 64 is the row height.
        /// </summary>
        private void LimitViewOfst()
        {
            if (0 < m_nViewOfset)
            {
                m_nViewOfset = 0;
            }

            if (DISPLAY_MODE.MODE_LIST != m_nDisplayMode)
            {
                // Content equal to the control height is how CalcViewParam marks that everything
                // fits, in list mode too.
                if (m_nViewHeight == this.Height)
                {
                    m_nViewOfset = 0;
                }
                else if (m_nViewOfset < (-m_nViewHeight + m_nRowCount * 64))
                {
                    m_nViewOfset = -m_nViewHeight + m_nRowCount * 64;
                }
            }
            else
            {
                if (m_nViewHeight == this.Height)
                {
                    m_nViewOfset = 0;
                }
                else if (m_nViewOfset < (-m_nViewHeight + m_nRowCount * m_nItemHeight))
                {
                    m_nViewOfset = -m_nViewHeight + m_nRowCount * m_nItemHeight;
                }
            }

            // The horizontal range runs from 0 down to control width minus content width, for
            // example 500 - 730 = -230.
            if (0 < m_nHViewOfset)
            {
                m_nHViewOfset = 0;
            }
            else if (m_nListViewWidth == this.Width)
            {
                m_nHViewOfset = 0;
            }
            else if (m_nHViewOfset < (-m_nListViewWidth + this.Width))
            {
                m_nHViewOfset = -m_nListViewWidth + this.Width;
            }

        }

        // 响应重命令文件完毕消息
        private void OnFileNameConfirm(object sender, EventArgs e)
        {
            // 遍历列表文件，看哪一个被选中了
            int n = 0;
            // Runs on the rename box's EnterPress. The first item still marked for editing is
            // unmarked and its rename is committed through ReNameFile. Breaking right after the
            // write keeps the foreach from advancing over the changed list.
            LIST_ITEM item;
            foreach (LIST_ITEM item2 in m_listItems)
            {
                item = item2.Clone();
                if (item.bEditName)
                {
                    item.bEditName = false;
                    m_listItems[n] = item.Clone();

                    ReNameFile(sender, item);
                    break;
                }
                n++;
            }
        }
        //
        private void OnTextChanged(object sender, EventArgs e)
        {
            // Resizes the list-mode rename box to the typed text as it changes: one line high plus
            // 4, and text width plus 5, capped 33 pixels (plus the bar) short of the control
            // width. In icon mode the box keeps the size Drawtext gave it.
            Graphics ph = this.m_txtFileNameBox.CreateGraphics();
            SizeF mysizef = ph.MeasureString(this.m_txtFileNameBox.Text, m_txtFileNameBox.Font);
            ph.Dispose();
            if (DISPLAY_MODE.MODE_LIST == m_nDisplayMode)
            {
                this.m_txtFileNameBox.Height = (int)mysizef.Height + 4;
                if (m_bVScroll)
                {
                    if ((int)(mysizef.Width) + 5 > (this.Width - 33 - m_DorderixVscroll.nWidth))
                    {
                        this.m_txtFileNameBox.Width = (this.Width - 33 - m_DorderixVscroll.nWidth);
                    }
                    else
                    {
                        this.m_txtFileNameBox.Width = (int)(mysizef.Width) + 5;
                    }
                }
                else
                {
                    if ((int)(mysizef.Width) + 5 > (this.Width - 33))
                    {
                        this.m_txtFileNameBox.Width = (this.Width - 33);
                    }
                    else
                    {
                        this.m_txtFileNameBox.Width = (int)(mysizef.Width) + 5;
                    }
                }
            }
        }

        // 滚动条状态
        private void OnScroll(object sender, ScrollEventArgs e)
        {
            // Reacts only to thumb-track scroll events. It shifts the content offset by the change
            // in scroll value and repaints at once; the offset is not clamped, and the painted bar
            // is not moved here.
            if  (ScrollEventType.ThumbTrack == e.Type)
            {
                // 快速拖动
                m_nViewOfset = m_nViewOfset + (e.OldValue - e.NewValue);

                this.Refresh();
            }
        }

        /// 控件释放掉鼠标捕获
        private void OnMouseCaptureChanged(object sender, EventArgs e)
        {
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            { 
                
            }
        }

        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Marks the arrow keys as input keys, so they go to KeyDown and do not move focus to
            // another control.
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Left ||e.KeyCode==Keys.Right)
                e.IsInputKey = true;
        }
        private void OnMouseClick(object sender, MouseEventArgs e)
        {
            // A right click opens the context menu at the click point, given in client
            // coordinates.
            if (MouseButtons.Right == e.Button)
            {
                m_MenuPoup.Show(this, e.Location);
            }
        }

        private void OnTimerRefresh(object sender, EventArgs e)
        {
            // Turns the dirty flag into one synchronous repaint per tick, so a burst of mouse
            // events costs at most one paint every 30 ms.
            if (m_bNeedRefresh)
            {
                this.Refresh();
                m_bNeedRefresh = false;
            }
        }

    #endregion
    }
}
