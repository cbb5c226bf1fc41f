using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyneDor.Controls;

namespace CyneDor
{
    // SKELETON (owner: backup work)
    public delegate void ItemHandle(object sender, EventArgs e);
    public enum DISPLAY_MODE { MODE_LIST, MODE_ICON, MODE_LARGEICON }
    public enum CellStyle { IMAGETOP_TXTBOTTOM, IMAGELEFT_TXTRIGHT, ONLYTXT, BUTTONS }
    public enum TextAlignment { TXT_LEFT, TXT_CENTER, TXT_RIGHT }
    public enum BtnState { NORMAL, MOUSEOVER, MOUSEDOWN }

    public class HeadCell
    {
        public Rectangle m_rectHeadCell;
        public string m_strText;
        public bool m_bSelect;
        public bool m_bMouseDown;
        public bool m_bMouseMove;
        public bool m_bDrap;
    }

    public class ListHead
    {
        public Rectangle m_rectHead;
        public List<HeadCell> m_listHeadCells = new List<HeadCell>();
        public ListHead Clone() { return this; }
        public void UpdateHeadCellRect(Rectangle rect) { }
        public void SetHeadCellWidth(int nIndex, int nWidth) { }
        public void AddHeadCell(string strText) { }
    }

    class ShellDataObject : DataObject
    {
    }

    public class BaseList : UserControl
    {
        public delegate void CellButtonEventHandle(object sender, EventArgs e);
        public event CellButtonEventHandle CellButtonClick;

        protected List<Item> m_listItems = new List<Item>();
        public ListHead m_listHead = new ListHead();
        protected List<string> m_strItemIndexInfo = new List<string>();
        protected DISPLAY_MODE m_nDisplayMode = DISPLAY_MODE.MODE_LIST;
        protected int m_nItemHeight, m_nItemWidth, m_nVViewHeight, m_nHViewWidth, m_nHViewOfset, m_nVViewOfset;
        protected ImageList m_imgList = new ImageList();
        protected bool m_bVScroll, m_bHScroll, m_bNeedRefresh, m_bPreDragDropOut, m_bMouseDown, m_bSliderMouseDown, m_bMutiSelect;
        protected DorderixScrollBar m_DorderixVscroll, m_DorderixHscroll;
        protected string strDateAndSize;
        public int boderWidth { get; set; }

        protected int IcoIndex(string strKey, bool bDir) { return 0; }
        protected int[] GetSelectFileIndex() { return new int[0]; }
        protected int[] GetVisableItemIdx() { return new int[0]; }
        protected void ClearSelectedFile(int[] idx) { }
        protected void AddItem(int nRow, string[] info) { }
        protected Item GetItemByFileName(string strName) { return null; }
        protected Item GetCreateFileItem() { return null; }
        protected void SetImageTransparency(int nItem, int nCol, float f) { }
        protected void NeedRefresh() { }
        protected void EditBoxHide() { }
        protected void DistoryEditBox() { }
        protected void LimitViewOfst() { }
        protected void UpdateScroll() { }
        protected void CorrelateViewScroll() { }
        protected void DrawHScrollBar(PaintEventArgs e) { }
        protected void DrawVScrollBar(PaintEventArgs e) { }
        protected string SizeToString(long lSize) { return ""; }

        public void InitList(string[] keys) { }
        public int GetItemCount() { return m_listItems.Count; }
        public void SetCellButtonImage(int nRow, int nCell, int nBtn, Image img) { }
        public void InitCellButtonPos(int nRow, int nCell) { }
        public void AddCellButtonToForm() { }
    }
}
