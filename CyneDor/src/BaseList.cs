using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CyneDor.Controls;

namespace CyneDor
{
    public delegate void ItemHandle(object sender, EventArgs e);
    /// <summary>显示方式: 详细信息, 中等图标, 大图标</summary>
    public enum DISPLAY_MODE { MODE_LIST, MODE_ICON, MODE_LARGEICON }
    public enum CellStyle { IMAGETOP_TXTBOTTOM, IMAGELEFT_TXTRIGHT, ONLYTXT, BUTTONS }
    public enum TextAlignment { TXT_LEFT, TXT_CENTER, TXT_RIGHT }
    public enum BtnState { NORMAL, MOUSEOVER, MOUSEDOWN }

    /// <summary>
    /// 表头的一列. m_rectHeadCell is in control coordinates; ListHead.UpdateHeadCellRect lays the
    /// cells out left to right by their widths.
    /// </summary>
    public class HeadCell
    {
        public Rectangle m_rectHeadCell;
        public string m_strText;
        public bool m_bSelect;
        public bool m_bMouseDown;
        public bool m_bMouseMove;
        public bool m_bDrap;

        public HeadCell Clone()
        {
            return (HeadCell)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// 列表头. The list edits a Clone and assigns it back, so Clone copies the cells too.
    /// </summary>
    public class ListHead
    {
        public Rectangle m_rectHead;
        public List<HeadCell> m_listHeadCells = new List<HeadCell>();

        public ListHead Clone()
        {
            ListHead head = new ListHead();
            head.m_rectHead = m_rectHead;
            foreach (HeadCell cell in m_listHeadCells)
            {
                head.m_listHeadCells.Add(cell.Clone());
            }
            return head;
        }

        /// <summary>
        /// Takes headRect as the header and places the cells side by side from its left edge, each
        /// as high as the header.
        /// </summary>
        public void UpdateHeadCellRect(Rectangle headRect)
        {
            m_rectHead = headRect;
            int nX = headRect.X;
            foreach (HeadCell cell in m_listHeadCells)
            {
                cell.m_rectHeadCell = new Rectangle(nX, headRect.Y, cell.m_rectHeadCell.Width, headRect.Height);
                nX += cell.m_rectHeadCell.Width;
            }
        }

        public void SetHeadCellWidth(int nIndex, int nWidth)
        {
            if (nIndex >= 0 && nIndex < m_listHeadCells.Count)
            {
                m_listHeadCells[nIndex].m_rectHeadCell.Width = nWidth;
            }
        }

        public void AddHeadCell(string strText)
        {
            HeadCell cell = new HeadCell();
            cell.m_strText = strText;
            cell.m_rectHeadCell.Width = 100;//默认列宽
            m_listHeadCells.Add(cell);
            UpdateHeadCellRect(m_rectHead);
        }
    }

    class ShellDataObject : DataObject
    {
    }

    /// <summary>
    /// Base of DorderixListView: holds the rows (Item with Cell columns), the header, the two
    /// scroll bars and the selection, paints the rows and the cell buttons, and repaints on a timer
    /// whenever m_bNeedRefresh is set. Items are stored in content coordinates; the view offsets
    /// (zero or negative) shift them for painting and hit tests. The derived list lays the rows out
    /// and paints the header and the scroll bars from its Paint handler.
    /// </summary>
    public class BaseList : UserControl
    {
        public delegate void CellButtonEventHandle(object sender, EventArgs e);
        /// <summary>单元格按钮点击, sender 为按钮(Tag 为行号), e 为 MouseEventArgs</summary>
        public event CellButtonEventHandle CellButtonClick;

        protected List<Item> m_listItems = new List<Item>();
        public ListHead m_listHead = new ListHead();
        /// <summary>列号 → Item.m_ItemInfo 的键</summary>
        protected List<string> m_strItemIndexInfo = new List<string>();
        protected DISPLAY_MODE m_nDisplayMode = DISPLAY_MODE.MODE_LIST;
        protected int m_nItemHeight, m_nItemWidth, m_nVViewHeight, m_nHViewWidth, m_nHViewOfset, m_nVViewOfset;
        /// <summary>每个图标三张: 大(×3), 中(×3+1), 小(×3+2)</summary>
        protected ImageList m_imgList = new ImageList();
        protected bool m_bVScroll, m_bHScroll, m_bNeedRefresh, m_bPreDragDropOut, m_bMouseDown, m_bSliderMouseDown, m_bMutiSelect;
        protected DorderixScrollBar m_DorderixVscroll, m_DorderixHscroll;
        protected string strDateAndSize;

        private Dictionary<string, int> m_icoHash = new Dictionary<string, int>();
        private FileIconUtil m_iconUtil = new FileIconUtil();
        private Timer m_timerRefresh = new Timer();
        private Point m_pointMutiSelect;        //框选起点
        private Rectangle m_rectMutiSelect;
        private int m_boderWidth = 0;

        public int boderWidth
        {
            get { return m_boderWidth; }
            set
            {
                m_boderWidth = value;
                Invalidate();
            }
        }

        public BaseList()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            DoubleBuffered = true;

            m_DorderixVscroll.nWidth = 18;
            m_DorderixVscroll.nSliderWidth = 10;
            m_DorderixVscroll.nSliderHeight = 80;
            m_DorderixHscroll.bHScrollBar = true;
            m_DorderixHscroll.nHeight = 18;
            m_DorderixHscroll.nSliderWidth = 80;
            m_DorderixHscroll.nSliderHeight = 10;

            m_timerRefresh.Interval = 30;
            m_timerRefresh.Tick += new EventHandler(OnTimerRefresh);
            m_timerRefresh.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timerRefresh.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 行
        /// <summary>设置各列对应的键, 如 {"Name","BackupDate","Status","button"}</summary>
        public void InitList(string[] keys)
        {
            m_strItemIndexInfo.Clear();
            m_strItemIndexInfo.AddRange(keys);
        }

        public int GetItemCount()
        {
            return m_listItems.Count;
        }

        /// <summary>
        /// Inserts a row at nRow (or at the end) without sorting; info[i] is the value of key i.
        /// Cells are made later by RefreshItemCell.
        /// </summary>
        protected void AddItem(int nRow, string[] info)
        {
            Item item = new Item(nRow, m_strItemIndexInfo.Count);
            for (int i = 0; i < m_strItemIndexInfo.Count && i < info.Length; i++)
            {
                item.AddInfo(m_strItemIndexInfo[i], info[i]);
            }
            if (nRow < 0 || nRow > m_listItems.Count)
            {
                nRow = m_listItems.Count;
            }
            m_listItems.Insert(nRow, item);
        }

        protected Item GetItemByFileName(string strName)
        {
            foreach (Item item in m_listItems)
            {
                if (item.GetCellValue("Name") == strName)
                {
                    return item;
                }
            }
            return null;
        }

        protected Item GetCreateFileItem()
        {
            foreach (Item item in m_listItems)
            {
                if (item.m_bCreate)
                {
                    return item;
                }
            }
            return null;
        }

        protected void SetImageTransparency(int nItem, int nCol, float fTransparency)
        {
            if (nItem >= 0 && nItem < m_listItems.Count)
            {
                m_listItems[nItem].SetCellImageTransparency(nCol, fTransparency);
            }
            m_bNeedRefresh = true;
        }

        protected void NeedRefresh()
        {
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// 图标序号: the key's three images (large, medium, small) are added once; the result ×3 is
        /// the first of them.
        /// </summary>
        protected int IcoIndex(string strKey, bool bDir)
        {
            int nIndex;
            if (m_icoHash.TryGetValue(strKey, out nIndex))
            {
                return nIndex;
            }
            nIndex = m_imgList.Images.Count / 3;
            if (bDir)
            {
                m_imgList.Images.Add(m_iconUtil.GetDirectoryIcon(true));
                m_imgList.Images.Add(m_iconUtil.GetDirectoryIcon(true));
                m_imgList.Images.Add(m_iconUtil.GetDirectoryIcon(false));
            }
            else
            {
                m_imgList.Images.Add(m_iconUtil.GetIcon(strKey, true));
                m_imgList.Images.Add(m_iconUtil.GetIcon(strKey, true));
                m_imgList.Images.Add(m_iconUtil.GetIcon(strKey, false));
            }
            m_icoHash.Add(strKey, nIndex);
            return nIndex;
        }

        protected string SizeToString(long lSize)
        {
            return DorderixFileList.SizeToString(lSize);
        }

        //本列表没有重命名编辑框, 无需隐藏
        protected void EditBoxHide()
        {
        }

        protected void DistoryEditBox()
        {
        }
        #endregion

        #region 选择
        protected int[] GetSelectFileIndex()
        {
            List<int> listSel = new List<int>();
            for (int i = 0; i < m_listItems.Count; i++)
            {
                if (m_listItems[i].m_bSelect)
                {
                    listSel.Add(i);
                }
            }
            return listSel.ToArray();
        }

        protected void ClearSelectedFile(int[] idx)
        {
            foreach (int n in idx)
            {
                if (n >= 0 && n < m_listItems.Count)
                {
                    m_listItems[n].m_bSelect = false;
                }
            }
            m_bNeedRefresh = true;
        }

        /// <summary>Rows whose rectangle, shifted by the view offsets, meets the client area.</summary>
        protected int[] GetVisableItemIdx()
        {
            List<int> listVisable = new List<int>();
            for (int i = 0; i < m_listItems.Count; i++)
            {
                if (GetViewRect(m_listItems[i].m_rectItem).IntersectsWith(ClientRectangle))
                {
                    listVisable.Add(i);
                }
            }
            return listVisable.ToArray();
        }

        private Rectangle GetViewRect(Rectangle rect)
        {
            rect.Offset(m_nHViewOfset, m_nVViewOfset);
            return rect;
        }

        /// <summary>鼠标所在的行, −1 为空白处 (列表模式下表头不算)</summary>
        private int HitTestItem(Point point)
        {
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST && point.Y < m_listHead.m_rectHead.Bottom)
            {
                return -1;
            }
            for (int i = 0; i < m_listItems.Count; i++)
            {
                if (GetViewRect(m_listItems[i].m_rectItem).Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }

        private bool HitScrollBar(Point point)
        {
            return (m_bVScroll && m_DorderixVscroll.GetScrollArea().Contains(point)) || (m_bHScroll && m_DorderixHscroll.GetScrollArea().Contains(point));
        }
        #endregion

        #region 单元格按钮
        public void SetCellButtonImage(int nRow, int nCell, int nBtn, Image img)
        {
            if (nRow < 0 || nRow >= m_listItems.Count)
            {
                return;
            }
            m_listItems[nRow].SetCellButtonImage(nCell, nBtn, img);
            if (nCell >= 0 && nCell < m_listItems[nRow].m_listCell.Count && nBtn >= 0 && nBtn < m_listItems[nRow].m_listCell[nCell].m_listBtn.Count)
            {
                m_listItems[nRow].m_listCell[nCell].m_listBtn[nBtn].Invalidate();
            }
        }

        /// <summary>
        /// Tags the row's cell buttons with the row index (the click handler reads it) and places
        /// them over the cell.
        /// </summary>
        public void InitCellButtonPos(int nRow, int nCell)
        {
            if (nRow < 0 || nRow >= m_listItems.Count || nCell < 0 || nCell >= m_listItems[nRow].m_listCell.Count)
            {
                return;
            }
            foreach (DorderixButton btn in m_listItems[nRow].m_listCell[nCell].m_listBtn)
            {
                btn.Tag = nRow;
            }
            PlaceCellButtons(m_listItems[nRow], m_listItems[nRow].m_listCell[nCell]);
        }

        /// <summary>Adds the cell buttons not yet on the list to Controls and hooks their clicks.</summary>
        public void AddCellButtonToForm()
        {
            foreach (Item item in m_listItems)
            {
                foreach (Cell cell in item.m_listCell)
                {
                    if (cell.m_haveAddedButton || cell.GetCellBtnCount() == 0)
                    {
                        continue;
                    }
                    foreach (DorderixButton btn in cell.m_listBtn)
                    {
                        btn.MouseClick += new MouseEventHandler(OnCellButtonMouseClick);
                        Controls.Add(btn);
                    }
                    cell.m_haveAddedButton = true;
                }
            }
            m_bNeedRefresh = true;
        }

        private void OnCellButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (CellButtonClick != null)
            {
                CellButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Places a cell's buttons side by side over the cell, shifted by the view offsets; they are
        /// hidden while the row is scrolled under the header or out of the list.
        /// </summary>
        private void PlaceCellButtons(Item item, Cell cell)
        {
            if (cell.m_listBtn.Count == 0)
            {
                return;
            }
            Rectangle rectCell = GetViewRect(cell.m_rectCell);
            int nTop = m_nDisplayMode == DISPLAY_MODE.MODE_LIST ? m_listHead.m_rectHead.Bottom : 0;
            int nBottom = Height - (m_bHScroll ? m_DorderixHscroll.nHeight : 0);
            bool bShow = rectCell.Top >= nTop && rectCell.Bottom <= nBottom;
            int nWidth = rectCell.Width / cell.m_listBtn.Count;
            for (int i = 0; i < cell.m_listBtn.Count; i++)
            {
                DorderixButton btn = cell.m_listBtn[i];
                Rectangle rectBtn = new Rectangle(rectCell.X + i * nWidth + 5, rectCell.Y + 3, nWidth - 10, rectCell.Height - 6);
                if (btn.Bounds != rectBtn)
                {
                    btn.Bounds = rectBtn;
                }
                if (btn.Visible != bShow)
                {
                    btn.Visible = bShow;
                }
            }
        }

        private void PlaceAllCellButtons()
        {
            foreach (Item item in m_listItems)
            {
                foreach (Cell cell in item.m_listCell)
                {
                    if (cell.m_haveAddedButton)
                    {
                        PlaceCellButtons(item, cell);
                    }
                }
            }
        }
        #endregion

        #region 滚动条
        /// <summary>Keeps the offsets between the end of the content and 0.</summary>
        protected void LimitViewOfst()
        {
            int nViewHeight = Height - (m_bHScroll ? m_DorderixHscroll.nHeight : 0);
            int nMinV = m_bVScroll ? Math.Min(0, nViewHeight - m_nVViewHeight) : 0;
            if (m_nVViewOfset > 0)
            {
                m_nVViewOfset = 0;
            }
            if (m_nVViewOfset < nMinV)
            {
                m_nVViewOfset = nMinV;
            }
            int nMinH = m_bHScroll ? Math.Min(0, Width - m_nHViewWidth) : 0;
            if (m_nHViewOfset > 0)
            {
                m_nHViewOfset = 0;
            }
            if (m_nHViewOfset < nMinH)
            {
                m_nHViewOfset = nMinH;
            }
        }

        /// <summary>
        /// Lays both bars out for the control size; when both show, each leaves the corner to the
        /// other.
        /// </summary>
        protected void UpdateScroll()
        {
            if (m_bVScroll && m_bHScroll)
            {
                m_DorderixHscroll.UpdateBtn(Width - m_DorderixVscroll.nWidth, Height);
                m_DorderixVscroll.UpdateBtn(Width, Height - m_DorderixHscroll.nHeight);
            }
            else
            {
                m_DorderixVscroll.UpdateBtn(Width, Height);
                m_DorderixHscroll.UpdateBtn(Width, Height);
            }
            CorrelateViewScroll();
        }

        /// <summary>滑块长度 = 可见 / 内容, 位置跟随当前偏移</summary>
        protected void CorrelateViewScroll()
        {
            if (m_nVViewHeight > 0)
            {
                m_DorderixVscroll.SetSliderHeight(Math.Min(1.0f, (float)Height / m_nVViewHeight));
                m_DorderixVscroll.SetCurPos((float)(-m_nVViewOfset) / m_nVViewHeight);
            }
            if (m_nHViewWidth > 0)
            {
                m_DorderixHscroll.SetSliderWidth(Math.Min(1.0f, (float)Width / m_nHViewWidth));
                m_DorderixHscroll.SetCurPos((float)(-m_nHViewOfset) / m_nHViewWidth);
            }
        }

        private void ScrollByOffset(int nDeltaV, int nDeltaH)
        {
            m_nVViewOfset += nDeltaV;
            m_nHViewOfset += nDeltaH;
            LimitViewOfst();
            CorrelateViewScroll();
            m_bNeedRefresh = true;
        }

        protected void DrawHScrollBar(PaintEventArgs e)
        {
            DrawScrollBar(e, m_DorderixHscroll);
        }

        protected void DrawVScrollBar(PaintEventArgs e)
        {
            DrawScrollBar(e, m_DorderixVscroll);
        }

        /// <summary>滚动条: 底色, 两端箭头, 滑块 (颜色随悬停/按下变化)</summary>
        private void DrawScrollBar(PaintEventArgs e, DorderixScrollBar bar)
        {
            Color colorNormal = Color.FromArgb(255, 132, 132, 136);
            Color colorHover = Color.FromArgb(255, 28, 151, 234);
            Color colorPress = Color.FromArgb(255, 0, 122, 204);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(200, 232, 232, 236)))
            {
                e.Graphics.FillRectangle(brush, bar.GetScrollArea());
            }
            Rectangle up = bar.rectUpBtn;
            Rectangle down = bar.rectDownBtn;
            Point[] pointUp, pointDown;
            if (bar.bHScrollBar)
            {
                pointUp = new Point[] { new Point(up.Right - 4, up.Top), new Point(up.Right - 4, up.Bottom), new Point(up.Left + 3, up.Top + up.Height / 2) };
                pointDown = new Point[] { new Point(down.Left + 4, down.Top), new Point(down.Left + 4, down.Bottom), new Point(down.Right - 3, down.Top + down.Height / 2) };
            }
            else
            {
                pointUp = new Point[] { new Point(up.Left, up.Bottom - 4), new Point(up.Right, up.Bottom - 4), new Point(up.Left + up.Width / 2, up.Top + 3) };
                pointDown = new Point[] { new Point(down.Left, down.Top + 4), new Point(down.Right, down.Top + 4), new Point(down.Left + down.Width / 2, down.Bottom - 3) };
            }
            using (SolidBrush brush = new SolidBrush(bar.GetBtnUpClk() ? colorPress : (bar.GetBtnUpHov() ? colorHover : colorNormal)))
            {
                e.Graphics.FillPolygon(brush, pointUp);
            }
            using (SolidBrush brush = new SolidBrush(bar.GetBtnDownClk() ? colorPress : (bar.GetBtnDownHov() ? colorHover : colorNormal)))
            {
                e.Graphics.FillPolygon(brush, pointDown);
            }
            Color colorSlider = bar.bMouseDown ? Color.FromArgb(255, 91, 91, 91) : (bar.bMouseHover ? Color.FromArgb(255, 104, 104, 104) : Color.FromArgb(255, 194, 195, 201));
            using (SolidBrush brush = new SolidBrush(colorSlider))
            {
                e.Graphics.FillRectangle(brush, bar.rectSlider);
            }
        }
        #endregion

        #region 绘制
        private void OnTimerRefresh(object sender, EventArgs e)
        {
            if (m_bNeedRefresh)
            {
                m_bNeedRefresh = false;
                Refresh();
            }
        }

        /// <summary>
        /// Paints the rows (below what the derived list paints in its Paint handler: header, scroll
        /// bars, border) and moves the cell buttons with the rows.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.White, ClientRectangle);
            PlaceAllCellButtons();
            Point pointMouse = PointToClient(MousePosition);
            //行不画到滚动条下
            e.Graphics.SetClip(new Rectangle(0, 0, Width - (m_bVScroll ? m_DorderixVscroll.nWidth : 0), Height - (m_bHScroll ? m_DorderixHscroll.nHeight : 0)));
            using (Font font = new Font("宋体", 9f))
            {
                foreach (int n in GetVisableItemIdx())
                {
                    DrawItem(e.Graphics, m_listItems[n], font, pointMouse);
                }
            }
            e.Graphics.ResetClip();
            if (m_bMutiSelect && m_rectMutiSelect.Width > 0 && m_rectMutiSelect.Height > 0)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(60, 51, 153, 255)))
                {
                    e.Graphics.FillRectangle(brush, m_rectMutiSelect);
                }
                e.Graphics.DrawRectangle(new Pen(Color.FromArgb(51, 153, 255)), m_rectMutiSelect);
            }
            base.OnPaint(e);
        }

        private void DrawItem(Graphics g, Item item, Font font, Point pointMouse)
        {
            Rectangle rectItem = GetViewRect(item.m_rectItem);
            if (item.m_bSelect)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(204, 232, 255)))
                {
                    g.FillRectangle(brush, rectItem);
                }
                g.DrawRectangle(new Pen(Color.FromArgb(153, 209, 255)), rectItem);
            }
            else if (rectItem.Contains(pointMouse) && !m_bMouseDown)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(236, 244, 253)))
                {
                    g.FillRectangle(brush, rectItem);
                }
            }
            Color colorText = item.m_bEnable ? Color.FromArgb(51, 51, 51) : Color.Gray;
            foreach (Cell cell in item.m_listCell)
            {
                if (cell.m_style == CellStyle.BUTTONS)
                {
                    continue;
                }
                if (cell.m_image != null && cell.m_style != CellStyle.ONLYTXT)
                {
                    DrawCellImage(g, cell.m_image, GetViewRect(cell.m_rectImage), cell.GetTransparency());
                }
                TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                if (cell.m_style == CellStyle.IMAGETOP_TXTBOTTOM)
                {
                    flags |= TextFormatFlags.Top | TextFormatFlags.WordBreak;
                }
                else
                {
                    flags |= TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
                }
                if (cell.m_alignment == TextAlignment.TXT_CENTER)
                {
                    flags |= TextFormatFlags.HorizontalCenter;
                }
                else if (cell.m_alignment == TextAlignment.TXT_RIGHT)
                {
                    flags |= TextFormatFlags.Right;
                }
                TextRenderer.DrawText(g, cell.m_strText, font, GetViewRect(cell.m_rectText), colorText, flags);
                if (cell.m_progBar.m_bHasProBar)
                {
                    Rectangle rectBar = GetViewRect(cell.m_progBar.m_rectProgressBar);
                    g.FillRectangle(Brushes.Gainsboro, rectBar);
                    g.FillRectangle(Brushes.DodgerBlue, rectBar.X, rectBar.Y, rectBar.Width * Math.Max(0, cell.m_progBar.m_nStep) / 100, rectBar.Height);
                }
            }
        }

        private void DrawCellImage(Graphics g, Image img, Rectangle rect, float fTransparency)
        {
            if (fTransparency >= 1.0f)
            {
                g.DrawImage(img, rect);
                return;
            }
            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix33 = fTransparency;
            using (ImageAttributes attr = new ImageAttributes())
            {
                attr.SetColorMatrix(matrix);
                g.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
            }
        }
        #endregion

        #region 鼠标
        /// <summary>
        /// After the derived handler (which sees the selection before this press): a press on a
        /// scroll bar scrolls or grabs the slider, a press on a row selects it (Ctrl toggles), a
        /// left press on empty space starts a box selection.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                m_bMouseDown = true;
            }
            if (HitScrollBar(e.Location))
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }
                if (m_bVScroll && m_DorderixVscroll.GetScrollArea().Contains(e.Location))
                {
                    MouseDownScrollBar(ref m_DorderixVscroll, e.Location);
                }
                else
                {
                    MouseDownScrollBar(ref m_DorderixHscroll, e.Location);
                }
                m_bNeedRefresh = true;
                return;
            }
            int nItem = HitTestItem(e.Location);
            if ((ModifierKeys & Keys.Control) == Keys.Control && nItem != -1)
            {
                m_listItems[nItem].m_bSelect = !m_listItems[nItem].m_bSelect;
            }
            else if (nItem == -1 || !m_listItems[nItem].m_bSelect)
            {
                ClearSelectedFile(GetSelectFileIndex());
                if (nItem != -1)
                {
                    m_listItems[nItem].m_bSelect = true;
                }
                else if (e.Button == MouseButtons.Left)
                {
                    m_bMutiSelect = true;
                    m_pointMutiSelect = e.Location;
                    m_rectMutiSelect = new Rectangle(e.Location, Size.Empty);
                }
            }
            m_bNeedRefresh = true;
        }

        private void MouseDownScrollBar(ref DorderixScrollBar bar, Point point)
        {
            if (bar.rectSlider.Contains(point))
            {
                bar.bMouseDown = true;
                bar.SetPointDown(point);
                m_bSliderMouseDown = true;
                return;
            }
            int nStep = m_nItemHeight > 0 ? m_nItemHeight : 20;
            if (bar.rectUpBtn.Contains(point) || bar.GetUpOrLeftScrollArea().Contains(point))
            {
                nStep = -nStep;
            }
            bar.BtnClkCheck(point);
            if (bar.bHScrollBar)
            {
                ScrollByOffset(0, -nStep);
            }
            else
            {
                ScrollByOffset(-nStep, 0);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_bVScroll)
            {
                MouseMoveScrollBar(ref m_DorderixVscroll, e.Location);
            }
            if (m_bHScroll)
            {
                MouseMoveScrollBar(ref m_DorderixHscroll, e.Location);
            }
            if (m_bMutiSelect && m_bMouseDown)
            {
                m_rectMutiSelect = Rectangle.FromLTRB(Math.Min(m_pointMutiSelect.X, e.X), Math.Min(m_pointMutiSelect.Y, e.Y),
                    Math.Max(m_pointMutiSelect.X, e.X), Math.Max(m_pointMutiSelect.Y, e.Y));
                foreach (Item item in m_listItems)
                {
                    item.m_bSelect = GetViewRect(item.m_rectItem).IntersectsWith(m_rectMutiSelect);
                }
            }
            m_bNeedRefresh = true;
            base.OnMouseMove(e);
        }

        private void MouseMoveScrollBar(ref DorderixScrollBar bar, Point point)
        {
            bar.BtnHovCheck(point);
            bar.bMouseHover = bar.rectSlider.Contains(point) || bar.bMouseDown;
            if (!bar.bMouseDown)
            {
                return;
            }
            bar.UpdateSliderPos(point);
            if (bar.bHScrollBar)
            {
                m_nHViewOfset = -(int)(bar.GetCurrentPos() * (m_nHViewWidth - Width));
            }
            else
            {
                m_nVViewOfset = -(int)(bar.GetCurrentPos() * (m_nVViewHeight - (Height - (m_bHScroll ? m_DorderixHscroll.nHeight : 0))));
            }
            LimitViewOfst();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_bMouseDown = false;
            m_bSliderMouseDown = false;
            m_bMutiSelect = false;
            m_DorderixVscroll.bMouseDown = false;
            m_DorderixVscroll.bUpBtnDown = false;
            m_DorderixVscroll.bDownBtnDown = false;
            m_DorderixHscroll.bMouseDown = false;
            m_DorderixHscroll.bUpBtnDown = false;
            m_DorderixHscroll.bDownBtnDown = false;
            m_bNeedRefresh = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            m_bNeedRefresh = true;
        }

        /// <summary>一格滚动一行</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (m_bVScroll)
            {
                ScrollByOffset(e.Delta / 120 * (m_nItemHeight > 0 ? m_nItemHeight : 20), 0);
            }
        }
        #endregion
    }
}
