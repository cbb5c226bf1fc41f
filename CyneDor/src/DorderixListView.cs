using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CNPOPSOFT.Controls;
using CyneDor.Controls;
using System.Drawing.Drawing2D;

namespace CyneDor
{
    /// <summary>
    /// Layout state such as m_nItemWidth, m_nItemHeight, m_nDisplayMode, the scroll offsets,
    /// m_listHead, m_imgList and m_listItems is inherited from BaseList and written directly here.
    /// This class adds the grid counts, the sort state, the two menus and the spinners.
    /// </summary>
    public class DorderixListView : BaseList
    {
        /// <summary>
        /// Picks the column alignment rules that SetColoumTextAlignment applies. LIST_FILE
        /// right-aligns cell 3. LIST_SEARCH left-aligns cell 3 and right-aligns cell 4. LIST_SHARE
        /// gets no alignment change.
        /// </summary>
        public enum LIST_MODE
        {
            LIST_FILE = 0,//文件列表
            LIST_SEARCH,//搜索列表
            LIST_SHARE//共享列表
        }
        /// <summary>
        /// Sort key read by SortTable. DEFAULT_SORT has no case there, so with it SortTable keeps
        /// the current row order and only re-lays out the rectangles and the create spinner.
        /// </summary>
        public enum SORT_TYPE
        {
            DEFAULT_SORT = 0,
            NAME_SORT,
            MODIFY_SORT,
            TYPE_SORT,
            SIZE_SORT
        };

        /// <summary>
        /// Column titles collected by InitHead. The field is null until OnLoad creates the list, so
        /// InitHead must not run before the Load event.
        /// </summary>
        private List<string> m_strHeadCell = null;
        /// <summary>
        /// Read by SetColoumTextAlignment to decide which cells are re-aligned in list mode.
        /// </summary>
        public LIST_MODE m_nListMode = LIST_MODE.LIST_FILE;
        /// <summary>
        /// Grid column count and fully visible row count, both set by CalRowAndCol. m_nColCount is
        /// held at 1 or more in the icon modes and is set to 1 in list mode; the % and / by it in
        /// the layout code rely on this.
        /// </summary>
        protected int m_nColCount = 0;
        protected int m_nRowCount = 0;
        protected bool m_bAutoSort = true;       
        /// <summary>
        /// Current sort key and direction (true means ascending). SetSortType flips m_bOrderSeq
        /// when the same key is chosen again and resets it to true when the key changes.
        /// </summary>
        protected SORT_TYPE m_sortType = SORT_TYPE.NAME_SORT;
        protected bool m_bOrderSeq = true;
        /// <summary>
        /// Pixels by which the dragged column edge moved in the last AdjustSpacing step. A positive
        /// value narrows the column and a negative value widens it.
        /// </summary>
        public int m_nCellOffset = 0;       
        protected string m_strCurrentPath = null;
        public int m_nCntCol = 0;
        /// <summary>
        /// Smallest width a column can be dragged to in AdjustSpacing. The edge only moves when the
        /// new right edge lies more than this many pixels right of the column's left edge.
        /// </summary>
        public int m_nMinimumColoumSpacing = 80;       
        /// <summary>
        /// Direction of the triangle drawn on the selected header cell; true draws it pointing up.
        /// OnMouseDown flips it on every header sort click, so it is not computed from m_bOrderSeq.
        /// </summary>
        private bool bTriangelForword = true;
        /// <summary>
        /// When false, SortTable returns without reordering and DorderixDrawTitleBar draws no
        /// triangle. Setting it through BeSort also invalidates the control so the header is
        /// repainted.
        /// </summary>
        private bool m_bSort = true;
        [Category("是否排序")]
        public bool BeSort
        {
            set { m_bSort = value; Invalidate(); }
            get { return m_bSort; }
        }  
        /// <summary>
        /// Enabled state given to the background menu's paste entry (Items[4]) on each right-click;
        /// it is set through EnablePaste.
        /// </summary>
        private bool m_bPaste = false;
        /// <summary>
        /// Set through EnableMenuPoup. When false, OnMouseUp shows neither context menu.
        /// </summary>
        private Boolean m_bInvaildMenuPoup = true;

        /// <summary>
        /// Counts the OnQueryContinueDrag polls made while the left button alone is held. At 10 it
        /// resets to 0 and a mouse move is simulated.
        /// </summary>
        protected int m_nContinueDragCount = 0;
        /// <summary>
        /// Background menu, shown on empty space or on an unselected row. InitMenuStrip replaces
        /// it, and other methods address its entries by fixed positions.
        /// </summary>
        protected ContextMenuStrip m_MenuPoup = new ContextMenuStrip();       
        /// <summary>
        /// Menu shown when the right-click lands on a selected row.
        /// </summary>
        protected ContextMenuStrip m_MenuItemPoup = new ContextMenuStrip();

        /// <summary>
        /// loadingCircle covers either the whole list or one row (the two SetLoadingCircle
        /// overloads). createFileLoadingCircle marks a row being created, and
        /// UpdateCreateFileCircle moves it again after sorts and mode changes.
        /// </summary>
        private LoadingCircle loadingCircle;
        private LoadingCircle createFileLoadingCircle;

        // 排序方式记录
        private Boolean m_bSortByNameAndIncrease = true;
        /// <summary>
        /// For each sort key, the flag says whether its next selection in the sort menu checks
        /// 递增(A) (ascending) or 递减(D) (descending). SortListAndSetMenuState flips the chosen key's
        /// flag and resets the other three to true.
        /// </summary>
        private Boolean m_bSortByyMTimeAndIncrease = true;
        private Boolean m_bSortByTypeAndIncrease = true;
        private Boolean m_bSortBySizeAndIncrease = true;

        /// <summary>
        /// These events carry their payload in the sender argument. ItemFileMoveCopy gets a target
        /// row index (-1 for a paste). ItemFilePreCut, ItemFilePreCopy and ItemDragDropOut get the
        /// selected row indices. ItemContinueDrag gets the selected name, ItemMenuClick the clicked
        /// menu item itself, and the other menu events the clicked item's text.
        /// </summary>
        public event ItemHandle ItemContinueDrag;
        public event ItemHandle ItemDragDropOut;
        public event ItemHandle ItemMenuClick;
        public event ItemHandle ItemPoupMenuClickEvent;
        public event ItemHandle ItemFileMoveCopy;
        public event ItemHandle ItemFileCutMove;
        public event ItemHandle ItemFilePreCut;
        public event ItemHandle ItemFilePreCopy;
        public event ItemHandle ItemDisplayMode;
        public event ItemHandle ItemSortState;
        public event ItemHandle ItemDisplayState;

        private IContainer components = null;
        /// <summary>
        /// Only creates the two spinners and wires the event handlers. The list state is set up in
        /// OnLoad, so m_strHeadCell stays null until the Load event.
        /// </summary>
        public DorderixListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets the layout, sort and mode state when the control loads: large-icon mode, name
        /// sort ascending, an empty head-title list, and a 32-bit 64x64 image list. Both spinners
        /// are hidden because InitializeComponent adds them to Controls already active.
        /// </summary>
        private void OnLoad(Object sender, EventArgs e)
        {
            m_nColCount = 0;
            m_nRowCount = 0;
            m_nCntCol = 0;
            m_nCellOffset = 0;
            m_nItemHeight = 0;
            m_nItemWidth = 0;

            m_nMinimumColoumSpacing = 80;
            m_bAutoSort = true;
            m_bOrderSeq = true;
            m_bPreDragDropOut = false;
            m_sortType = SORT_TYPE.NAME_SORT;
            m_nDisplayMode = DISPLAY_MODE.MODE_LARGEICON;
            m_nListMode = LIST_MODE.LIST_FILE;
            m_strHeadCell = new List<string>();
            SetListHead();
            // An ImageList scales every image added to it to ImageSize, so every icon variant in
            // m_imgList is held at 64x64 with alpha, whatever size it is later drawn at.
            m_imgList.ColorDepth = ColorDepth.Depth32Bit;
            m_imgList.ImageSize = new Size(64, 64);
            // This runs after the mode is set, so the 128-pixel large-icon cell size decides the
            // first column and row counts.
            CalRowAndCol();
            loadingCircle.Hide();
            createFileLoadingCircle.Hide();
        }
        //显示列表加载转圈动画
        public void SetLoadingCircle(Boolean bShow = true)
        {
            // The whole-list spinner is 300x300 and centred in the control. For an 800x600 control
            // its top-left lands at ((800-300)/2, (600-300)/2) = (250, 150).
            loadingCircle.Width = 300;
            loadingCircle.Height = 300;
            loadingCircle.SetLocation(new Point((Width - loadingCircle.Width) / 2, (Height - loadingCircle.Height) / 2));
            loadingCircle.SetCircleAppearance(20, 5, 35, 45);
            if (bShow)
            {
                loadingCircle.Show();
            }
            else
            {
                loadingCircle.Hide();
            }
        }
        //显示每条条目加载转圈动画
        public void SetLoadingCircle(int nRow, Boolean bShow = true)
        {
            // Places the spinner over the image area of the row's first cell and picks an
            // appearance for the current mode.
            Item item;
            // When nRow is past the end, or the row has no cells, the spinner keeps its previous
            // place and size and is still shown or hidden below.
            if (nRow < m_listItems.Count)
            {
                item = m_listItems[nRow];
                if (item.m_listCell.Count > 0)
                {
                    loadingCircle.SetLocation(new Point(item.m_listCell[0].m_rectImage.Location.X, item.m_listCell[0].m_rectImage.Location.Y));
                    loadingCircle.Width = item.m_listCell[0].m_rectImage.Width;
                    loadingCircle.Height = item.m_listCell[0].m_rectImage.Height;
                    if (DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
                    {
                        loadingCircle.SetCircleAppearance(20, 5, 16, 22);
                    }
                    else if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                    {
                        loadingCircle.SetCircleAppearance(15, 3, 6, 12);
                    }
                    else
                    {
                        loadingCircle.SetCircleAppearance(12, 2, 4, 6);
                    }
                }
            }
            if (bShow)
            {
                loadingCircle.Show();
            }
            else
            {
                loadingCircle.Hide();
            }
        }
        /// <summary>
        /// Finds the row by name, sizes the creation spinner over the image area of the row's first
        /// cell, and records the state in the row's m_bCreate flag.
        /// </summary>
        public void SetCreateFileLoadingCircle(string fileName, Boolean bShow = true)
        {
            // The lookup is by file name, so this must run after the row has been added with that
            // exact name. A name changed by CheckFileName in AddFile must be passed in its new
            // form.
            Item item = GetItemByFileName(fileName);
            if (item != null && item.m_listCell.Count > 0)
            {
                createFileLoadingCircle.SetLocation(new Point(item.m_listCell[0].m_rectImage.Location.X, item.m_listCell[0].m_rectImage.Location.Y));
                createFileLoadingCircle.Width = item.m_listCell[0].m_rectImage.Width;
                createFileLoadingCircle.Height = item.m_listCell[0].m_rectImage.Height;
                if (DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
                {
                    createFileLoadingCircle.SetCircleAppearance(20, 5, 16, 22);
                }
                else if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                {
                    createFileLoadingCircle.SetCircleAppearance(15, 3, 6, 12);
                }
                else
                {
                    createFileLoadingCircle.SetCircleAppearance(12, 2, 4, 6);
                }
            }
            // m_bCreate changes only when the row exists. The visibility set at the end follows
            // bShow either way, so a missing name still shows or hides the spinner at its last
            // position.
            if (item != null)
            {
                if (bShow)
                {
                    createFileLoadingCircle.Show();
                    item.m_bCreate = true;
                }
                else
                {
                    createFileLoadingCircle.Hide();
                    item.m_bCreate = false;
                }
            }
            if (bShow)
            {
                createFileLoadingCircle.Show();
            }
            else
            {
                createFileLoadingCircle.Hide();
            }
        }
        /// <summary>
        /// Lets the host check whether a create operation's spinner is currently showing.
        /// </summary>
        public Boolean IsCreateLoadCircleVisible()
        {
            return createFileLoadingCircle.Visible;
        }
        //设置列表有效列
        public void SetColumnCount(int cntCol)
        {
            // Stores the number of valid columns. OnLoad resets it to 0.
            m_nCntCol = cntCol;
        }

        //修改列名
        public void InitHead(string[] strHeadCell)
        {
            if (strHeadCell == null || strHeadCell.Length == 0)
            {
                return;
            }

            foreach (var str in strHeadCell)
            {
                m_strHeadCell.Add(str);
            }
        }


        /// <summary>
        /// Builds both context menus. The top-level order of the background menu is fixed, and
        /// other methods index it directly: 0 view submenu, 1 sort submenu, 2 refresh, 4 paste, 6
        /// new submenu. m_MenuPoup is recreated, but m_MenuItemPoup is only added to, so each call
        /// appends another set of item-menu entries.
        /// </summary>
        public void InitMenuStrip()
        {
            // The old strip is dropped, so entries that LoadMenuStripCreateFile added under 新建
            // (new) are gone and must be loaded again after this call.
            m_MenuPoup = null;
            m_MenuPoup = new ContextMenuStrip();
            m_MenuPoup.BackColor = Color.FromArgb(255, 255, 255);
            m_MenuPoup.Items.Add(new ToolStripMenuItem("查看"));
            m_MenuPoup.Items.Add(new ToolStripMenuItem("排序方式"));
            ToolStripMenuItem toolStripMenuItemRefresh = new ToolStripMenuItem("刷新");
            // ItemMenuClick needs its subscribers before this runs. The refresh item is bound to
            // the delegate as it is at this moment, so handlers added to the event later are not
            // reached from this entry.
            toolStripMenuItemRefresh.Click += ItemMenuClick.Invoke;
            m_MenuPoup.Items.Add(toolStripMenuItemRefresh);
            m_MenuPoup.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem toolStripMenuItemPaste = new ToolStripMenuItem("粘贴");
            toolStripMenuItemPaste.Click += MenuClickHandle;
            m_MenuPoup.Items.Add(toolStripMenuItemPaste);
            m_MenuPoup.Items.Add(new ToolStripSeparator());
            m_MenuPoup.Items.Add(new ToolStripMenuItem("新建"));

            // The three view entries must stay at DropDownItems 0 to 2 for
            // DisPlayModeChangeAndSetMenuState. Large icon is checked first to match the
            // MODE_LARGEICON default set in OnLoad.
            ToolStripMenuItem toolStripMenuItemLarage = new ToolStripMenuItem("大图标");
            toolStripMenuItemLarage.Click += DisPlayModeChange;
            ((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems.Add(toolStripMenuItemLarage);
            ((ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems[0]).Checked = true;
            ToolStripMenuItem toolStripMenuItemMid = new ToolStripMenuItem("中等图标");
            toolStripMenuItemMid.Click += DisPlayModeChange;
            ((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems.Add(toolStripMenuItemMid);
            ToolStripMenuItem toolStripMenuItemList = new ToolStripMenuItem("详细信息");
            toolStripMenuItemList.Click += DisPlayModeChange;
            ((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems.Add(toolStripMenuItemList);

            // Layout of the sort submenu, read by SortListAndSetMenuState and SetMenuState: 0
            // name, 1 modified date, 2 type, 3 size, 4 separator, 5 ascending, 6 descending. Both
            // methods return early unless all seven entries exist.
            ToolStripMenuItem toolStripMenuItemSortByName = new ToolStripMenuItem("名称");
            toolStripMenuItemSortByName.Click += SortList;
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(toolStripMenuItemSortByName);
            ((ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[0]).Checked = true;
            // This keeps the menu in step with SetSortType. m_sortType starts as NAME_SORT, so the
            // first 名称 (name) click flips m_bOrderSeq to descending, and this false flag makes
            // that click check 递减(D).
            m_bSortByNameAndIncrease = !m_bSortByNameAndIncrease;
            ToolStripMenuItem toolStripMenuItemSortByModifyTime = new ToolStripMenuItem("修改日期");
            toolStripMenuItemSortByModifyTime.Click += SortList;
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(toolStripMenuItemSortByModifyTime);
            ToolStripMenuItem toolStripMenuItemSortByType = new ToolStripMenuItem("类型");
            toolStripMenuItemSortByType.Click += SortList;
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(toolStripMenuItemSortByType);
            ToolStripMenuItem toolStripMenuItemSortBySize = new ToolStripMenuItem("大小");
            toolStripMenuItemSortBySize.Click += SortList;
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(toolStripMenuItemSortBySize);
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(new ToolStripSeparator());
            ToolStripMenuItem toolStripMenuItemSortByIncrease = new ToolStripMenuItem("递增(A)");
            toolStripMenuItemSortByIncrease.Click += SortList;
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(toolStripMenuItemSortByIncrease);
            ((ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[5]).Checked = true;
            ToolStripMenuItem toolStripMenuItemSortByDenInCrease = new ToolStripMenuItem("递减(D)");
            toolStripMenuItemSortByDenInCrease.Click += SortList;
            ((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Add(toolStripMenuItemSortByDenInCrease);

           
            // The open, download, rename and delete entries only forward their text through
            // ItemPoupMenuClickEvent. The cut and copy entries are handled here in
            // MenuClickHandle.
            ToolStripMenuItem toolStripMenuItemOpen = new ToolStripMenuItem("打开");
            toolStripMenuItemOpen.Click += ItemPoupMenuClick;
            m_MenuItemPoup.Items.Add(toolStripMenuItemOpen);

            ToolStripMenuItem toolStripMenuItemDownload = new ToolStripMenuItem("下载");
            toolStripMenuItemDownload.Click += ItemPoupMenuClick;
            m_MenuItemPoup.Items.Add(toolStripMenuItemDownload);    
            m_MenuItemPoup.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem toolStripMenuItemCut = new ToolStripMenuItem("剪切");
            // Cut and copy act on the rows returned by GetSelectFileIndex when the menu item is
            // clicked.
            toolStripMenuItemCut.Click += MenuClickHandle;
            m_MenuItemPoup.Items.Add(toolStripMenuItemCut);
            ToolStripMenuItem toolStripMenuItemCopy = new ToolStripMenuItem("复制");
            toolStripMenuItemCopy.Click += MenuClickHandle;
            m_MenuItemPoup.Items.Add(toolStripMenuItemCopy);
            m_MenuItemPoup.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem toolStripMenuItemRename = new ToolStripMenuItem("重命名");
            toolStripMenuItemRename.Click += ItemPoupMenuClick;
            m_MenuItemPoup.Items.Add(toolStripMenuItemRename);

            ToolStripMenuItem toolStripMenuItemDelete = new ToolStripMenuItem("删除");
            toolStripMenuItemDelete.Click += ItemPoupMenuClick;
            m_MenuItemPoup.Items.Add(toolStripMenuItemDelete);     
        }

        /// <summary>
        /// Dispatches on the menu item's text, so these strings must match the ones given in
        /// InitMenuStrip exactly. Every branch first restores full opacity on all rows, so only the
        /// newest cut selection stays faded.
        /// </summary>
        private void MenuClickHandle(Object obj, EventArgs e)
        {           
            var menuItem = (ToolStripItem)obj;
            // Cutting fades the selected icons and raises ItemFilePreCut. Copying only raises
            // ItemFilePreCopy; no row changes its look.
            if (menuItem.Text == "剪切")
            {
                RestoreFileImageTransparency();
                SetFileItamCut(GetSelectFileIndex());
            }
            else if (menuItem.Text == "复制")
            {
                RestoreFileImageTransparency();
                SetFileItamCopy(GetSelectFileIndex());
            }
            else if (menuItem.Text == "粘贴")
            {
                RestoreFileImageTransparency();
                if (ItemFileMoveCopy != null)
                {
                    // A paste passes -1 as the target index. DealDragDrop instead passes the index
                    // of the folder row under the cursor, so handlers can tell a paste into the
                    // current view from a drop onto a folder.
                    ItemFileMoveCopy(-1, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Stored only. OnMouseUp applies it to the paste entry on the next right-click.
        /// </summary>
        public void EnablePaste(Boolean bPaste)
        {
            m_bPaste = bPaste;
        }

        /// <summary>
        /// Passing false makes OnMouseUp skip both context menus.
        /// </summary>
        public void EnableMenuPoup(Boolean bEnable)
        {
            m_bInvaildMenuPoup = bEnable;
        }

        /// <summary>
        /// Fills the 新建 (new) submenu at Items[6] with a folder entry followed by one entry per
        /// non-null name in strListDrop. Each entry gets the medium-size icon for its extension
        /// when that image slot exists. Entries raise ItemMenuClick with themselves as sender, and
        /// get a handler only if ItemMenuClick has subscribers at this time. Calling the method
        /// again appends more entries.
        /// </summary>
        public void LoadMenuStripCreateFile(string[] strListDrop, string[] strListDropExt)
        {
            if (m_MenuPoup != null)
            {
                if (m_MenuPoup.Items.Count > 4)
                {
                    if (m_MenuPoup.Items[4] != null)
                    {
                        ToolStripItem menu;
                        int nIndex = 0;
                        //创建文件夹选项
                        menu = new ToolStripMenuItem("文件夹");
                        // IcoIndex returns an icon number, and each icon takes three consecutive
                        // slots in m_imgList: +0 large, +1 medium, +2 list, as RefreshItemCell
                        // also assumes. Icon 4 gives slot 13. A result of -1 would give slot -2,
                        // which the range check skips, leaving the entry without an image.
                        int nMenuIndex = IcoIndex("文件夹", true) * 3 + 1;
                        if (nMenuIndex >= 0 && nMenuIndex < m_imgList.Images.Count)
                        {
                            menu.Image = m_imgList.Images[nMenuIndex];
                        }
                        if (ItemMenuClick != null)
                        {
                            menu.Click += ItemMenuClick.Invoke;
                        }
                        ((ToolStripDropDownItem)m_MenuPoup.Items[6]).DropDownItems.Add(menu);
                        //创建文件选项
                        foreach (var itemName in strListDrop)
                        {
                            // Null names are skipped without adding an entry and without advancing
                            // nIndex.
                            if (itemName == null)
                            {
                                continue;
                            }
                            menu = new ToolStripMenuItem(itemName);
                            // strListDropExt is read at the count of names added so far. It needs
                            // at least as many entries as strListDrop has non-null names.
                            nMenuIndex = IcoIndex(strListDropExt[nIndex], false) * 3 + 1;
                            if (nMenuIndex >= 0 && nMenuIndex < m_imgList.Images.Count)
                            {
                                menu.Image = m_imgList.Images[nMenuIndex];
                            }
                            if (ItemMenuClick != null)
                            {
                                menu.Click += ItemMenuClick.Invoke;
                            }

                            ((ToolStripDropDownItem)m_MenuPoup.Items[6]).DropDownItems.Add(menu);
                            nIndex++;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Handler for the three view entries. It applies the mode and check marks first, then
        /// reports the chosen text through ItemDisplayState, so a handler that calls GetDisplayMode
        /// already sees the new mode.
        /// </summary>
        void DisPlayModeChange(Object obj, EventArgs e)
        {
            ToolStripItem menuItem = (ToolStripItem)obj;
            DisPlayModeChangeAndSetMenuState(menuItem.Text);
            if ("大图标" == menuItem.Text)
            {
                if (ItemDisplayState != null)
                {
                    ItemDisplayState("大图标", new EventArgs());
                }
            }
            else if ("中等图标" == menuItem.Text)
            {
                if (ItemDisplayState != null)
                {
                    ItemDisplayState("中等图标", new EventArgs());
                }
            }
            else if ("详细信息" == menuItem.Text)
            {
                if (ItemDisplayState != null)
                {
                    ItemDisplayState("详细信息", new EventArgs());
                }
            }       
        }

        /// <summary>
        /// Keeps exactly one view entry checked and, unless bSetMode is false, switches the layout
        /// with SetDisplayMode. A false bSetMode lets a caller bring the menu in line with a mode
        /// it has already applied. Text that matches no entry changes nothing.
        /// </summary>
        public void DisPlayModeChangeAndSetMenuState(string strMenu, Boolean bSetMode = true)
        {
            // Returns early if InitMenuStrip has not yet built the three view entries, so this is
            // safe to call before the menus exist.
            if (m_MenuPoup == null || m_MenuPoup.Items.Count == 0 || (((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems.Count < 3))
            {
                return;
            }
            ToolStripMenuItem lagerItem = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems[0];
            ToolStripMenuItem midItem = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems[1];
            ToolStripMenuItem listItem = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[0]).DropDownItems[2];
            if ("大图标" == strMenu)
            {
                lagerItem.Checked = true;
                midItem.Checked = false;
                listItem.Checked = false;
                if (bSetMode)
                {
                    SetDisplayMode(DISPLAY_MODE.MODE_LARGEICON);
                }
                
            }
            else if ("中等图标" == strMenu)
            {
                midItem.Checked = true;
                lagerItem.Checked = false;
                listItem.Checked = false;
                if (bSetMode)
                {
                    SetDisplayMode(DISPLAY_MODE.MODE_ICON);
                }
               
            }
            else if ("详细信息" == strMenu)
            {
                listItem.Checked = true;
                midItem.Checked = false;
                lagerItem.Checked = false;
                if (bSetMode)
                {
                    SetDisplayMode(DISPLAY_MODE.MODE_LIST);
                }
                
            }
        }

        /// <summary>
        /// Handler for every sort-submenu entry. Check marks and sort state are updated first, then
        /// ItemSortState receives the clicked text, so GetSortType and GetSortOrder already return
        /// the new values inside the handler.
        /// </summary>
        void SortList(Object obj, EventArgs e)
        {      
            ToolStripItem menuItem = (ToolStripItem)obj;
            // Called with bSort left at true, so a click both updates the menu and reorders the
            // rows.
            SortListAndSetMenuState(menuItem.Text);

            if ("名称" == menuItem.Text)
            {
                if (ItemSortState != null)
                {
                    ItemSortState("名称", new EventArgs());
                }              
            }
            else if ("大小" == menuItem.Text)
            {
                if (ItemSortState != null)
                {
                    ItemSortState("大小", new EventArgs());
                }
            }
            else if ("修改日期" == menuItem.Text)
            {
                if (ItemSortState != null)
                {
                    ItemSortState("修改日期", new EventArgs());
                }
            } 
            else if ("类型"== menuItem.Text)
            {
                if (ItemSortState != null)
                {
                    ItemSortState("类型", new EventArgs());
                }
            }
            else if ("递增(A)" == menuItem.Text)
            {
                if (ItemSortState != null)
                {
                    ItemSortState("递增(A)", new EventArgs());
                }
            }
            else if ("递减(D)" == menuItem.Text)
            {
                if (ItemSortState != null)
                {
                    ItemSortState("递减(D)", new EventArgs());
                }
            }
            
        }

        /// <summary>
        /// Overwrites all four per-key direction flags at once. The menu methods call it with true
        /// for the keys not chosen, so those keys start ascending the next time they are picked.
        /// </summary>
        public void SetIncreaseFlag(Boolean bSortByNameAndIncrease, Boolean bSortByyMTimeAndIncrease, Boolean bSortByTypeAndIncrease, Boolean bSortBySizeAndIncrease)
        {
            m_bSortByNameAndIncrease = bSortByNameAndIncrease;
            m_bSortByyMTimeAndIncrease = bSortByyMTimeAndIncrease;
            m_bSortByTypeAndIncrease = bSortByTypeAndIncrease;
            m_bSortBySizeAndIncrease = bSortBySizeAndIncrease;
        }

        /// <summary>
        /// Sort state machine driven by the menu. Choosing a key checks it, shows the direction
        /// from that key's flag, calls SetSortType (which flips m_bOrderSeq when the key is
        /// unchanged and resets it to ascending otherwise), then flips the key's flag and resets
        /// the others to true. Trace from InitMenuStrip: the name flag is false, so the first 名称
        /// click checks 递减(D) and sorts descending; the flag becomes true, so the next click checks
        /// 递增(A) and sorts ascending. With bSort false only the menu and flags change.
        /// </summary>
        public void SortListAndSetMenuState(string strMenu, Boolean bSort = true)
        {
            // Returns early when InitMenuStrip has not run or the sort submenu is missing, so no
            // cast below can fail for lack of entries.
            if(m_MenuPoup == null || m_MenuPoup.Items.Count < 2)
            {
                return;
            }
            // The six entries below are read by position, so the submenu needs all seven items,
            // separator included.
            if (((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Count < 7)
            {
                return;
            }
            ToolStripMenuItem ItemSortByName = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[0];
            ToolStripMenuItem ItemSortByModifyTime = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[1];
            ToolStripMenuItem ItemSortByType = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[2];
            ToolStripMenuItem ItemSortBySize = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[3];        
            ToolStripMenuItem ItemSortByInCrease = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[5];
            ToolStripMenuItem ItemSortByDenInCrease = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[6];
            if ("名称" == strMenu)
            {
                ItemSortByName.Checked = true;
                ItemSortByModifyTime.Checked = false;
                ItemSortByType.Checked = false;
                ItemSortBySize.Checked = false;

                if (m_bSortByNameAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }
                if (bSort)
                {
                    SetSortType(SORT_TYPE.NAME_SORT);
                }
                m_bSortByNameAndIncrease = !m_bSortByNameAndIncrease;
                // Resetting the other keys to true means a newly chosen key always starts by
                // checking ascending. This matches SetSortType, which resets m_bOrderSeq to true
                // whenever the key changes.
                SetIncreaseFlag(m_bSortByNameAndIncrease, true, true, true);
            }
            else if ("大小" == strMenu)
            {
                ItemSortByName.Checked = false;
                ItemSortByModifyTime.Checked = false;
                ItemSortByType.Checked = false;
                ItemSortBySize.Checked = true;
                if (m_bSortBySizeAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }

                if (bSort)
                {
                    SetSortType(SORT_TYPE.SIZE_SORT);
                }
                m_bSortBySizeAndIncrease = !m_bSortBySizeAndIncrease;
                SetIncreaseFlag(true, true, true, m_bSortBySizeAndIncrease);
            }
            else if ("修改日期" == strMenu)
            {
                ItemSortByName.Checked = false;
                ItemSortByModifyTime.Checked = true;
                ItemSortByType.Checked = false;
                ItemSortBySize.Checked = false;
                if (m_bSortByyMTimeAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }

                if (bSort)
                {
                    SetSortType(SORT_TYPE.MODIFY_SORT);
                }
                m_bSortByyMTimeAndIncrease = !m_bSortByyMTimeAndIncrease;
                SetIncreaseFlag(true, m_bSortByyMTimeAndIncrease, true, true);
            }
            else if ("类型" == strMenu)
            {
                ItemSortByName.Checked = false;
                ItemSortByModifyTime.Checked = false;
                ItemSortByType.Checked = true;
                ItemSortBySize.Checked = false;
                if (m_bSortByTypeAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }
                if (bSort)
                {
                    SetSortType(SORT_TYPE.TYPE_SORT);
                }
                m_bSortByTypeAndIncrease = !m_bSortByTypeAndIncrease;
                SetIncreaseFlag(true, true, m_bSortByTypeAndIncrease, true);
            }
            else if ("递增(A)" == strMenu)
            {
                // Choosing a direction that is already checked does nothing. Otherwise the checked
                // key is re-sorted through SetSortType, which reverses m_bOrderSeq because the key
                // is unchanged, and that key's flag is flipped to stay in step.
                if (ItemSortByInCrease.Checked)
                {
                    return;
                }
                // The key is taken from whichever key entry is checked, so these branches depend
                // on one key entry always being checked, as InitMenuStrip starts it with name.
                if (ItemSortByName.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.NAME_SORT);
                    }
                    m_bSortByNameAndIncrease = !m_bSortByNameAndIncrease;
                }
                else if (ItemSortByModifyTime.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.MODIFY_SORT);
                    }
                    m_bSortByyMTimeAndIncrease = !m_bSortByyMTimeAndIncrease;
                }
                else if (ItemSortBySize.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.SIZE_SORT);
                    }
                    m_bSortBySizeAndIncrease = !m_bSortBySizeAndIncrease;
                }
                else if (ItemSortByType.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.TYPE_SORT);
                    }
                    m_bSortByTypeAndIncrease = !m_bSortByTypeAndIncrease;
                }                
            }
            else if ("递减(D)" == strMenu)
            {
                if (ItemSortByDenInCrease.Checked)
                {
                    return;
                }
                if (ItemSortByName.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.NAME_SORT);
                    }
                    m_bSortByNameAndIncrease = !m_bSortByNameAndIncrease;
                }
                else if (ItemSortByModifyTime.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.MODIFY_SORT);
                    }
                    m_bSortByyMTimeAndIncrease = !m_bSortByyMTimeAndIncrease;
                }
                else if (ItemSortBySize.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.SIZE_SORT);
                    }
                    m_bSortBySizeAndIncrease = !m_bSortBySizeAndIncrease;
                }
                else if (ItemSortByType.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                    if (bSort)
                    {
                        SetSortType(SORT_TYPE.TYPE_SORT);
                    }
                    m_bSortByTypeAndIncrease = !m_bSortByTypeAndIncrease;
                }
            }           
        }

        /// <summary>
        /// Variant used to restore a known state. It sets check marks like SortListAndSetMenuState
        /// but never sorts, and it stores bOrder in the chosen key's flag instead of flipping it.
        /// </summary>
        public void SetMenuState(string strMenu, Boolean bOrder = true)
        {
            if (m_MenuPoup == null || m_MenuPoup.Items.Count < 2)
            {
                return;
            }
            if (((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems.Count < 7)
            {
                return;
            }
            ToolStripMenuItem ItemSortByName = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[0];
            ToolStripMenuItem ItemSortByModifyTime = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[1];
            ToolStripMenuItem ItemSortByType = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[2];
            ToolStripMenuItem ItemSortBySize = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[3];
            ToolStripMenuItem ItemSortByInCrease = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[5];
            ToolStripMenuItem ItemSortByDenInCrease = (ToolStripMenuItem)((ToolStripDropDownItem)m_MenuPoup.Items[1]).DropDownItems[6];
            if ("名称" == strMenu)
            {
                ItemSortByName.Checked = true;
                ItemSortByModifyTime.Checked = false;
                ItemSortByType.Checked = false;
                ItemSortBySize.Checked = false;

                // The direction check marks come from the flag's value before bOrder is stored, so
                // they show the state from before this call.
                if (m_bSortByNameAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }
                // Only the chosen key's flag takes bOrder. The SetIncreaseFlag call then resets
                // the other three to true, as in SortListAndSetMenuState.
                m_bSortByNameAndIncrease = bOrder;
                SetIncreaseFlag(m_bSortByNameAndIncrease, true, true, true);
            }
            else if ("大小" == strMenu)
            {
                ItemSortByName.Checked = false;
                ItemSortByModifyTime.Checked = false;
                ItemSortByType.Checked = false;
                ItemSortBySize.Checked = true;
                if (m_bSortBySizeAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }
                m_bSortBySizeAndIncrease = bOrder;
                SetIncreaseFlag(true, true, true, m_bSortBySizeAndIncrease);
            }
            else if ("修改日期" == strMenu)
            {
                ItemSortByName.Checked = false;
                ItemSortByModifyTime.Checked = true;
                ItemSortByType.Checked = false;
                ItemSortBySize.Checked = false;
                if (m_bSortByyMTimeAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }
                m_bSortByyMTimeAndIncrease = bOrder;
                SetIncreaseFlag(true, m_bSortByyMTimeAndIncrease, true, true);
            }
            else if ("类型" == strMenu)
            {
                ItemSortByName.Checked = false;
                ItemSortByModifyTime.Checked = false;
                ItemSortByType.Checked = true;
                ItemSortBySize.Checked = false;
                if (m_bSortByTypeAndIncrease)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;
                }
                else
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                }
                m_bSortByTypeAndIncrease = bOrder;
                SetIncreaseFlag(true, true, m_bSortByTypeAndIncrease, true);
            }
            else if ("递增(A)" == strMenu)
            {
                // The direction entries use the same lookup of the checked key as in
                // SortListAndSetMenuState, but without calling SetSortType. An already-checked
                // direction returns without changes.
                if (ItemSortByInCrease.Checked)
                {
                    return;
                }
                if (ItemSortByName.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;                 
                    m_bSortByNameAndIncrease = bOrder;
                }
                else if (ItemSortByModifyTime.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;              
                    m_bSortByyMTimeAndIncrease = bOrder;
                }
                else if (ItemSortBySize.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;              
                    m_bSortBySizeAndIncrease = bOrder;
                }
                else if (ItemSortByType.Checked)
                {
                    ItemSortByInCrease.Checked = true;
                    ItemSortByDenInCrease.Checked = false;                   
                    m_bSortByTypeAndIncrease = bOrder;
                }
            }
            else if ("递减(D)" == strMenu)
            {
                if (ItemSortByDenInCrease.Checked)
                {
                    return;
                }
                if (ItemSortByName.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                   
                    m_bSortByNameAndIncrease = bOrder;
                }
                else if (ItemSortByModifyTime.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                
                    m_bSortByyMTimeAndIncrease = bOrder;
                }
                else if (ItemSortBySize.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                
                    m_bSortBySizeAndIncrease = bOrder;
                }
                else if (ItemSortByType.Checked)
                {
                    ItemSortByInCrease.Checked = false;
                    ItemSortByDenInCrease.Checked = true;
                
                    m_bSortByTypeAndIncrease = bOrder;
                }
            }
        }

        /// <summary>
        /// Forwards the clicked item's text to the host. The list itself does nothing for open,
        /// download, rename or delete.
        /// </summary>
        private void ItemPoupMenuClick(Object obj, EventArgs e)
        {            
            var menuItem = (ToolStripItem)obj;
            if (ItemPoupMenuClickEvent != null)
            {
                ItemPoupMenuClickEvent(menuItem.Text, e);
            }
        }

        /// <summary>
        /// Lays out the header band for the current mode and then passes it to UpdateHeadCellRect.
        /// </summary>
        public void SetListHead()
        {
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                // In list mode the band sits at (2, 0), is 25 pixels high, and reaches the right
                // edge of the last head cell. A last cell at X 400 with width 120 makes it 520
                // wide.
                m_listHead.m_rectHead.Location = new Point(2, 0);
                m_listHead.m_rectHead.Height = 25;
                if (m_listHead.m_listHeadCells.Count > 0)
                {
                    m_listHead.m_rectHead.Width = m_listHead.m_listHeadCells[m_listHead.m_listHeadCells.Count - 1].m_rectHeadCell.X +
                        m_listHead.m_listHeadCells[m_listHead.m_listHeadCells.Count - 1].m_rectHeadCell.Width;
                }
            }
            else if (m_nDisplayMode == DISPLAY_MODE.MODE_ICON)
            {
                // Icon mode collapses the header to zero size, so CalRowAndCol and the item
                // rectangles reserve no header space.
                m_listHead.m_rectHead.Location = new Point(0, 0);
                m_listHead.m_rectHead.Height = 0;
                m_listHead.m_rectHead.Width = 0;
            }
            m_listHead.UpdateHeadCellRect(m_listHead.m_rectHead);
        }

        /// <summary>
        /// Changes one column width and re-derives the cell rectangles. Row cells pick up the new
        /// width only at the next UpdateItemRect or UpdateItem.
        /// </summary>
        public void SetHeadCellWidthByIndex(int nCellIndex, int nWidth)
        {
            m_listHead.SetHeadCellWidth(nCellIndex, nWidth);
            m_listHead.UpdateHeadCellRect(m_listHead.m_rectHead);
        }

        /// <summary>
        /// Linear scan comparing each row's Name cell with the given name, using exact,
        /// case-sensitive string equality.
        /// </summary>
        public Boolean CheckFileIsExistInList(string strFileName)
        {
            Boolean bExsist = false;
            for (int i = 0; i < m_listItems.Count;i++ )
            {
                Item item = m_listItems[i];               
                string strItem = item.GetCellValue("Name");
                if (strItem == strFileName)
                {
                    bExsist = true;
                    break;
                }
            }           
            return bExsist;
        }

        /// <summary>
        /// Changes strFileName until no row's Name equals it, by adding or bumping a "(n)" suffix.
        /// With a.txt already listed the result is a(1).txt; if a(1).txt also exists, the next pass
        /// turns it into a(2).txt.
        /// </summary>
        private void CheckFileName(ref string strFileName)
        {
            Boolean bExsist = false;
            int i = 1;
            // Repeats full passes over the list until one pass finds no clash. A null name ends
            // after one pass because it is never compared.
            while (!bExsist)
            {
                bExsist = true;
                foreach (Item item in m_listItems)
                {
                    string strItem = item.GetCellValue("Name");
                    if (strFileName != null && strItem != null)
                    {
                        if (strFileName == strItem)
                        {                           
                            // i is the suffix number to write next, so "(i-1)" is the suffix the
                            // previous step inserted, and it is replaced in place rather than
                            // added again.
                            if (strFileName.Contains("(" + (i-1) + ")"))
                            {
                                strFileName = strFileName.Replace("(" + (i - 1) + ")", "(" +  i + ")");  
                                bExsist = false;
                                i++;
                            }
                            else
                            {
                                // The suffix goes before the last dot, so the extension is kept:
                                // a.b.txt becomes a.b(1).txt. A name without a dot gets the suffix
                                // at the end.
                                if (strFileName.Contains("."))
                                {
                                    strFileName = strFileName.Insert(strFileName.LastIndexOf('.'), "(" + i + ")");
                                    bExsist = false;
                                    i++;
                                }
                                else
                                {
                                    strFileName = strFileName + "(" + i + ")";
                                    bExsist = false;
                                    i++;
                                }
                            }                       
                        }
                    }                 
                }
            }
        }

        /// <summary>
        /// Adds a row at rowIndex through BaseList.AddItem. Cells are built later, by
        /// RefreshItemCell or UpdateListDisplay.
        /// </summary>
        public void AddFile(int rowIndex, string[] itemInfo, Boolean bForce = false)
        {
            if (bForce)
            {
                // itemInfo[0] is passed by ref as an array element, so the caller's array holds
                // the de-duplicated name afterwards.
                CheckFileName(ref itemInfo[0]);
            }
            AddItem(rowIndex, itemInfo);
        }
        /// <summary>
        /// Adds at the end, builds only that row's cells and requests a repaint. Row and column
        /// counts and scroll extents are not recomputed here; UpdateListDisplay does that.
        /// </summary>
        public void AppendFile(string[] itemInfo, Boolean bForce = false)
        {
            int rowIndex = m_listItems.Count;
            AddFile(rowIndex, itemInfo, bForce);
            RefreshItemCell(rowIndex);
            NeedRefresh();
        }
        /// <summary>
        /// Full rebuild after bulk changes. It refreshes the header, recomputes counts, rebuilds
        /// every row's cells, re-places them, then updates the scrollbars and hides the list
        /// spinner.
        /// </summary>
        public void UpdateListDisplay()
        {
            if(m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                SetListHead();
            }
            // CalRowAndCol must come before InitCell, because RefreshItemCell places rows from
            // m_nColCount, m_nItemWidth and m_bVScroll.
            CalRowAndCol();
            InitCell();
            UpdateItemRect();
            CorrelateViewScroll();
            UpdateScroll();
            loadingCircle.Hide();
            
        }
        /// <summary>
        /// Lighter refresh for one changed row. It recomputes counts and that row's rectangles but
        /// does not rebuild its cells, so a change that needs new cells must go through
        /// RefreshItemCell.
        /// </summary>
        public void UpdateList(int nItemIdx)
        {
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                SetListHead();
            }
            CalRowAndCol();
            UpdateItem(nItemIdx);           
            CorrelateViewScroll();
            UpdateScroll();
            loadingCircle.Hide();
        }

        /// <summary>
        /// Frees per-row resources before emptying the list. Cell images are disposed, cell buttons
        /// and each row's rename spinner are removed from Controls, and then the list is cleared,
        /// counts recomputed, scroll offsets zeroed and the edit box hidden.
        /// </summary>
        public void ClearAllFile()
        {
            if (m_listItems != null)
            {
                foreach (Item item in m_listItems)
                {
                    foreach (var cell in item.m_listCell)
                    {
                        if (cell.m_image != null)
                        {
                            cell.m_image.Dispose();
                        }
                    }
                    // Buttons were placed in Controls through SetItemButton, so they must be taken
                    // out here or they would stay on the control after their rows are gone.
                    if (item.CellHasButton())
                    {
                        foreach (var cell in item.m_listCell)
                        {
                            if (cell.GetCellBtnCount() > 0)
                            {                             
                                for ( int nBtn = 0; nBtn < cell.GetCellBtnCount(); nBtn++)
                                {
                                    DorderixButton button = cell.GetCellButtonInstance(nBtn);
                                    Controls.Remove(button);
                                }
                            }
                        }
                    }
                }
                // The rename spinner is removed in a separate pass, for every row, whether or not
                // the row has buttons.
                foreach (var item in m_listItems)
                {
                    Controls.Remove(item.reNameLoadingCircle);
                }

                m_listItems.Clear();
            }
            // Recomputing after the clear makes the scroll state match an empty list, with no
            // vertical bar.
            CalRowAndCol();
            m_nVViewOfset = 0;
            m_nHViewOfset = 0;
            EditBoxHide();
        }

        /// <summary>
        /// Changes one info value, then reformats the Size cells from the info dictionary. The
        /// result is ModifyInfoValue's flag. nRowNum must be a valid row index.
        /// </summary>
        public Boolean UpdateListItem(int nRowNum, string strCellDesc, string strValue)
        {
            Boolean bOk = false;
            bOk = m_listItems[nRowNum].ModifyInfoValue(strCellDesc, strValue);
            UpdateText(nRowNum);
            return bOk;
        }

        /// <summary>
        /// Empties the header titles, the column-to-key mapping in m_strItemIndexInfo and the head
        /// cells, so a new column set can be loaded. Rows keep their cells until they are rebuilt.
        /// </summary>
        public void ClearHeadAndInfoIndex()
        {
            if (m_strHeadCell != null)
            {
                m_strHeadCell.Clear();
            }
            if (m_strItemIndexInfo != null)
            {
                m_strItemIndexInfo.Clear();
            }
            if (m_listHead.m_listHeadCells != null)
            {
                m_listHead.m_listHeadCells.Clear();
            }
        }

        /// <summary>
        /// Derives the item size, the column and row counts, and the scroll view extents from the
        /// display mode, the client size, the row count and the header. It also decides whether
        /// each scrollbar is shown.
        /// </summary>
        private void CalRowAndCol()
        {            
            if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
            {
                // Medium icons are 64x64 cells and large icons 128x128 cells; list rows are 28
                // high and as wide as the header.
                m_nItemHeight = 64;
                m_nItemWidth = 64;
                if (m_bVScroll)
                {
                    // Columns fill the width left over after a visible vertical bar. In large-icon
                    // mode an 800-pixel control without a bar gives 800 / 128 = 6 columns.
                    m_nColCount = (this.Width - m_DorderixVscroll.nWidth) / m_nItemWidth;
                }
                else
                {
                    m_nColCount = (this.Width) / m_nItemWidth;
                }
                if(m_nColCount < 1)
                {
                    m_nColCount = 1;
                }
                // Rows counts only whole cells, so 500 / 128 = 3 in large-icon mode.
                m_nRowCount = this.Height / m_nItemHeight;               
            }
            else if (DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
            {
                m_nItemHeight = 128;
                m_nItemWidth = 128;
                if (m_bVScroll)
                {
                    m_nColCount = (this.Width - m_DorderixVscroll.nWidth) / m_nItemWidth;
                }
                else
                {
                    m_nColCount = (this.Width) / m_nItemWidth;
                }
                if (m_nColCount < 1)
                {
                    m_nColCount = 1;
                }
                m_nRowCount = this.Height / m_nItemHeight;
            }
            else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                m_nItemHeight = 28;
                if (m_listHead.m_listHeadCells.Count > 0)
                {
                    m_nItemWidth = m_listHead.m_listHeadCells[m_listHead.m_listHeadCells.Count - 1].m_rectHeadCell.X +
                        m_listHead.m_listHeadCells[m_listHead.m_listHeadCells.Count - 1].m_rectHeadCell.Width;
                }
                // List mode always uses one column, so the row index alone decides a row's
                // position.
                m_nColCount = 1;
            }

            if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode || DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
            {
                if (m_listItems != null)
                {
                    // A vertical bar is needed when the rows exceed the cells that fit: for 25
                    // rows on a 6 x 3 grid, 25 > 18.
                    if (m_listItems.Count > m_nRowCount * m_nColCount)
                    {
                        m_bVScroll = true;
                        // The float division keeps the partial row and +1 adds one more row
                        // height: (25 / 6 + 1) * 128 = 661 pixels for the example above.
                        m_nVViewHeight = (int)(((float)m_listItems.Count / m_nColCount + 1) * m_nItemHeight);
                        m_nHViewWidth = this.Width;
                    }
                    else
                    {
                        m_bVScroll = false;
                        m_nVViewHeight = this.Height;
                        m_nHViewWidth = this.Width;
                    }
                }               
            }
            else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {

                // m_bHScroll still holds the previous call's result here, so the visible row count
                // depends on whether the horizontal bar was showing before. The horizontal
                // decision is made after this.
                if (m_bHScroll)
                {

                    m_nRowCount = (this.Height - m_listHead.m_rectHead.Height - m_DorderixHscroll.nHeight) / m_nItemHeight;
                    if (m_listItems != null)
                    {
                        if (m_listItems.Count > m_nRowCount * m_nColCount)
                        {
                            m_bVScroll = true;
                            m_nVViewHeight = (int)((float)m_listItems.Count / m_nColCount * m_nItemHeight + m_DorderixHscroll.nHeight + m_listHead.m_rectHead.Height);
                        }
                        else
                        {
                            m_bVScroll = false;
                            m_nVViewHeight = this.Height;
                            m_nHViewWidth = this.Width;
                        }
                    }
                }
                else
                {
                    // Example: 40 rows, height 500, a 25-pixel header, no horizontal bar. (500 -
                    // 25) / 28 = 16 rows fit, so a vertical bar appears.
                    m_nRowCount = (this.Height - m_listHead.m_rectHead.Height) / m_nItemHeight;
                    if (m_listItems != null)
                    {
                        if (m_listItems.Count > m_nRowCount * m_nColCount)
                        {
                            
                            m_bVScroll = true;                            
                            // View height is rows times 28 plus the header: 40 * 28 + 25 = 1145
                            // pixels for the example above.
                            m_nVViewHeight = (int)((float)m_listItems.Count / m_nColCount * m_nItemHeight) + m_listHead.m_rectHead.Height;
                           
                        }
                        else
                        {
                            m_bVScroll = false;
                            m_nVViewHeight = this.Height;
                        }
                    }
                }

                // A horizontal bar is needed when the header's right edge, plus the vertical bar's
                // width if shown, goes past the client width. The view is then widened to that
                // edge.
                if (m_bVScroll)
                {
                    if (m_listHead.m_rectHead.X + m_listHead.m_rectHead.Width + m_DorderixVscroll.nWidth > this.Width)
                    {
                        m_bHScroll = true;
                        m_nHViewWidth = m_listHead.m_rectHead.X + m_listHead.m_rectHead.Width + m_DorderixVscroll.nWidth;
                    }
                    else
                    {
                        m_bHScroll = false;
                        m_nHViewWidth = this.Width;
                    }
                }
                else
                {
                    if (m_listHead.m_rectHead.X + m_listHead.m_rectHead.Width > this.Width)
                    {
                        m_bHScroll = true;
                        m_nHViewWidth = m_listHead.m_rectHead.X + m_listHead.m_rectHead.Width;
                    }
                    else
                    {
                        m_bHScroll = false;
                        m_nHViewWidth = this.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the cells of every row in list order; an empty or null list does nothing.
        /// </summary>
        private void InitCell()
        {
            int i = 0;          
            if (m_listItems != null && m_listItems.Count > 0)
            {
                for (i = 0; i < m_listItems.Count; i++)
                {
                    RefreshItemCell(i);
                }
            }            
        }

        /// <summary>
        /// Rebuilds all cells of row n for the current mode: an icon-and-name cell in the icon
        /// modes, or one cell per header column in list mode. It picks the icon from the row's info
        /// and works on a clone that is written back at the end.
        /// </summary>
        public void RefreshItemCell(int n)
        {
            int nScrollWidth = 0;
            if (m_bVScroll)
            {
                nScrollWidth = m_DorderixVscroll.nWidth;
            }
            // An index past the end returns without changes.
            if (m_listItems.Count <= n)
            {
                return;
            }
            Rectangle rectItem = new Rectangle(0, 0, m_nItemWidth - 2, m_nItemHeight - 2); ;
            Item item;           
            

            // If the method returns early on a bad image index, the stored row keeps its old
            // cells, because only the clone was changed.
            item = m_listItems[n].Clone();
            item.m_listCell.Clear();
            if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode || DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
            {
                int nImgIndex = 0;
                // Rows with Format are drives: the Type text picks the USB, SD or plain disk icon.
                // Other rows with IsDir get the icon that IcoIndex chooses from the name and the
                // directory flag. Rows with neither stay at image 0.
                if (item.m_ItemInfo.ContainsKey("Format"))
                {
                    if (item.m_ItemInfo.ContainsKey("Type"))
                    {
                        if(item.m_ItemInfo["Type"].Contains("udisk"))
                        {
                            nImgIndex = IcoIndex("usb_normal", false) * 3;
                        }
                        else if(item.m_ItemInfo["Type"].Contains("sd"))
                        {
                            nImgIndex = IcoIndex("sd_normal", false) * 3;
                        }
                        else
                        {
                            nImgIndex = IcoIndex("disk", false) * 3;
                        }
                    }
                    else
                    {
                        nImgIndex = IcoIndex("disk", false) * 3;
                    }
                }
                else if (item.m_ItemInfo.ContainsKey("IsDir"))
                {
                    nImgIndex = IcoIndex(item.m_ItemInfo["Name"], Boolean.Parse(item.m_ItemInfo["IsDir"])) * 3;
                }
                if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                {
                    // +1 picks the medium image of the icon's three slots; large-icon mode keeps
                    // +0.
                    nImgIndex += 1;
                }
               
                // Cells are centred in the width left after the scrollbar. Row 7 in a 6-column,
                // 128-wide grid on an 800-pixel control without a bar: X = 128 * 1 + 2 + (800 -
                // 768) / 2 = 146, Y = 128 * 1 + 2 = 130.
                rectItem.X = m_nItemWidth * (n % m_nColCount) + 2 + ((this.Width - nScrollWidth) - m_nColCount * m_nItemWidth) / 2;                
                rectItem.Y = (m_nItemHeight * (n / m_nColCount)) + 2;
                item.m_rectItem = rectItem;              
                // Rows starting inside the first screen get their Image now. Rows further down get
                // the image index instead, and OnPaint and OnMouseMove call InitMainImage for
                // visible rows whose GetMainImageIndex is not -1.
                if (rectItem.Y < Height)
                {
                    if (nImgIndex >= m_imgList.Images.Count)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Error, "ImageCount Error Icon");
                        return;
                    }
                    Image img = m_imgList.Images[nImgIndex];
                    item.AddCell(item.m_ItemInfo["Name"], img, item.m_rectItem, CellStyle.IMAGETOP_TXTBOTTOM, TextAlignment.TXT_CENTER);
                }
                else
                {
                    item.AddCell(item.m_ItemInfo["Name"], nImgIndex, item.m_rectItem, CellStyle.IMAGETOP_TXTBOTTOM, TextAlignment.TXT_CENTER);
                }             
            }
            else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {                
                // In list mode the row rectangle keeps Y 0 and the cells use that Y;
                // UpdateItemRect later moves everything to the real row position. rectItem.Y, now
                // one row height, only feeds the first-screen test below.
                item.m_rectItem = rectItem;               
                rectItem.Y += m_nItemHeight;               
                int nMainIndex = 0;
                // List mode uses the +2 list image. Drive rows are read for Type without a
                // ContainsKey check here, so in list mode they need a Type entry.
                if (item.m_ItemInfo.ContainsKey("Format"))
                {
                    if (item.m_ItemInfo["Type"].Contains("udisk"))
                    {
                        nMainIndex = IcoIndex("usb_normal", false) * 3 + 2;
                    }
                    else if (item.m_ItemInfo["Type"].Contains("sd"))
                    {
                        nMainIndex = IcoIndex("sd_normal", false) * 3 + 2;
                    }
                    else
                    {
                        nMainIndex = IcoIndex("disk", false) * 3 + 2;
                    }
                }
                else if (item.m_ItemInfo.ContainsKey("IsDir"))
                {
                    nMainIndex = IcoIndex(item.m_ItemInfo["Name"], Boolean.Parse(item.m_ItemInfo["IsDir"])) * 3 + 2;
                }
                else
                {
                    // Rows with neither Format nor IsDir take the directory form of the name's
                    // icon.
                    nMainIndex = IcoIndex(item.m_ItemInfo["Name"], true) * 3 + 2;
                }

                
                // One cell per header column. m_strItemIndexInfo[i] names the info key shown in
                // column i, and each such key must exist in the row's info because it is read
                // through the indexer.
                for (int i = 0; i < m_listHead.m_listHeadCells.Count; i++)
                {
                    Rectangle rectCell = new Rectangle(m_listHead.m_listHeadCells[i].m_rectHeadCell.X, item.m_rectItem.Y, m_listHead.m_listHeadCells[i].m_rectHeadCell.Width, item.m_rectItem.Height);
                    strDateAndSize = item.m_ItemInfo[m_strItemIndexInfo[i]];
                    // Size holds a byte count parsed as long and formatted by SizeToString.
                    // Directories show an empty size cell.
                    if (m_strItemIndexInfo[i] == "Size")
                    {
                        if (item.m_ItemInfo.ContainsKey("IsDir"))
                        {
                            if(Boolean.Parse(item.m_ItemInfo["IsDir"]))
                            {
                                strDateAndSize = "";
                            }
                            else
                            {
                                strDateAndSize = SizeToString(long.Parse(item.m_ItemInfo[m_strItemIndexInfo[i]]));
                            }
                        }
                       else
                        {
                            strDateAndSize = SizeToString(long.Parse(item.m_ItemInfo[m_strItemIndexInfo[i]]));
                        }
                    }
                    else if (m_strItemIndexInfo[i] == "MDate")
                    {
                        // MDate holds Unix seconds. Appending seven zeros turns them into
                        // 100-nanosecond TimeSpan ticks, so 60 becomes 600000000 ticks, one
                        // minute, added to the epoch start in local time. A value that fails to
                        // parse is logged and shows the epoch start itself.
                        DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));                      
                        long lTime = 0;
                        try
                        {
                            lTime = long.Parse(item.m_ItemInfo[m_strItemIndexInfo[i]] + "0000000");
                        }
                        catch(Exception e)
                        {
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "lTime Exception" + e.Message);
                            lTime = 0;
                        }
                        
                        TimeSpan toNow = new TimeSpan(lTime);
                        time = time.Add(toNow);
                        strDateAndSize = time.ToShortDateString() + " " + time.ToShortTimeString();
                    }
                    // Column 0 holds the name with its icon in image-left style. The image is
                    // attached only when nMainIndex is positive and inside m_imgList; the other
                    // columns hold text only.
                    if (i == 0)
                    {
                        if (item.m_ItemInfo.ContainsKey("Name"))
                        {
                            if (rectItem.Y * n < Height)
                            {
                                if (nMainIndex >= m_imgList.Images.Count)
                                {
                                    RuntimeLog.WriteLine(RuntimeLog.LogType.Error, "ImageCount Error List");
                                    return;
                                }
                                if (nMainIndex > 0 && nMainIndex < m_imgList.Images.Count)
                                {
                                    Image img = m_imgList.Images[nMainIndex];
                                    item.AddCell(item.m_ItemInfo["Name"], img, rectCell, CellStyle.IMAGELEFT_TXTRIGHT, TextAlignment.TXT_LEFT);
                                }
                            }
                            else
                            {
                                item.AddCell(item.m_ItemInfo["Name"], nMainIndex, rectCell, CellStyle.IMAGELEFT_TXTRIGHT, TextAlignment.TXT_LEFT);
                            }
                        }
                    }
                    else
                    {
                        item.AddCell(strDateAndSize, rectCell, CellStyle.ONLYTXT, TextAlignment.TXT_LEFT);                      
                    }                 
                   
                }         
            }                      
            // Writes the rebuilt clone back into the list; until this line the stored row is
            // unchanged.
            m_listItems[n] = item.Clone();            
        }

        /// <summary>
        /// Reformats only the Size cells from the raw byte count in the info dictionary. Size must
        /// parse as a long for the row passed in.
        /// </summary>
        private void UpdateText(int nItem)
        {
            Item item =  m_listItems[nItem].Clone();
            for (int i = 0; i < m_strItemIndexInfo.Count; i++)
            {
                if (m_strItemIndexInfo[i] == "Size")
                {
                    strDateAndSize = SizeToString(long.Parse(item.m_ItemInfo[m_strItemIndexInfo[i]]));
                    item.SetCellValue("Size", strDateAndSize);
                }                  

            }
            m_listItems[nItem] = item.Clone();
        }
        /// <summary>
        /// Recomputes every row's rectangle from its list position without rebuilding cells. It
        /// must run after any reordering (SortTable calls it) and after layout changes, or hit
        /// tests and drawing use stale positions.
        /// </summary>
        private void UpdateItemRect()
        {
            CalRowAndCol();
            int i = 0;          
            if (m_listItems != null && m_listItems.Count > 0)
            {
                for (i = 0; i < m_listItems.Count; i++)
                {
                    Item item = m_listItems[i].Clone();                  
                    if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode || DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
                    {                       
                        // Same centred grid formula as RefreshItemCell, with the vertical bar's
                        // width taken off only when the bar is shown.
                        item.m_rectItem = new Rectangle(m_nItemWidth * (i % m_nColCount) + 2 + (Width - (m_bVScroll ? m_DorderixVscroll.nWidth : 0) - m_nColCount * m_nItemWidth) / 2,
                           m_nItemHeight * (i / m_nColCount) + 2, m_nItemWidth - 2, m_nItemHeight - 2);
                        item.UpdateCellRect(item.m_rectItem);                       
                    }
                    else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
                    {
                        // In list mode rows stack below the header: row 3 with a 25-pixel header
                        // gets Y = 28 * 3 + 2 + 25 = 111.
                        item.m_rectItem = new Rectangle(2, m_nItemHeight * i + 2 + m_listHead.m_rectHead.Height, m_listHead.m_rectHead.Width, m_nItemHeight - 2);
                        item.UpdateCellRect(item.m_rectItem);                      
                        // Each cell takes the X and width of its header column, so every row needs
                        // at least as many cells as there are header columns.
                        for (int j = 0; j < m_listHead.m_listHeadCells.Count; j++)
                        {                           
                            item.m_listCell[j].m_rectCell.X = m_listHead.m_listHeadCells[j].m_rectHeadCell.X;
                            item.m_listCell[j].m_rectCell.Width = m_listHead.m_listHeadCells[j].m_rectHeadCell.Width;                          
                        }
                        if (item.m_listCell.Count > 0)
                        {
                            item.m_rectItem.Width = item.m_listCell[item.m_listCell.Count - 1].m_rectCell.X + item.m_listCell[item.m_listCell.Count - 1].m_rectCell.Width;
                        }           
                    }
                    m_listItems[i] = item.Clone();
                }
            }
        }

        /// <summary>
        /// Single-row form of UpdateItemRect with the same formulas. An index past the end is
        /// ignored.
        /// </summary>
        private void UpdateItem(int nItem)
        {          
            if (nItem < m_listItems.Count)
            {
                Item item = m_listItems[nItem].Clone();
                if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode || DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
                {                    
                    item.m_rectItem = new Rectangle(m_nItemWidth * (nItem % m_nColCount) + 2 + (Width - (m_bVScroll ? m_DorderixVscroll.nWidth : 0) - m_nColCount * m_nItemWidth) / 2,
                       m_nItemHeight * (nItem / m_nColCount) + 2, m_nItemWidth - 2, m_nItemHeight - 2);
                    item.UpdateCellRect(item.m_rectItem);
                }
                else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
                {
                    item.m_rectItem = new Rectangle(2, m_nItemHeight * nItem + 2 + m_listHead.m_rectHead.Height, m_listHead.m_rectHead.Width, m_nItemHeight - 2);
                    item.UpdateCellRect(item.m_rectItem);                 
                    for (int j = 0; j < m_listHead.m_listHeadCells.Count; j++)
                    {                    
                        item.m_listCell[j].m_rectCell.X = m_listHead.m_listHeadCells[j].m_rectHeadCell.X;
                        item.m_listCell[j].m_rectCell.Width = m_listHead.m_listHeadCells[j].m_rectHeadCell.Width;                       
                    }
                    if (item.m_listCell.Count > 0)
                    {
                        item.m_rectItem.Width = item.m_listCell[item.m_listCell.Count - 1].m_rectCell.X + item.m_listCell[item.m_listCell.Count - 1].m_rectCell.Width;
                    }               
                }
                m_listItems[nItem] = item.Clone();              
            }    
        }

        /// <summary>
        /// Applies to each row's rename spinner the appearance for the current mode, the same sizes
        /// the other spinners use, and passes the row's m_bRename state along.
        /// </summary>
        private void UpdateRenameCircle()
        {
            if (m_listItems != null && m_listItems.Count > 0)
            {
                Item item;
                for (int i = 0; i < m_listItems.Count; i++)
                {
                    item = m_listItems[i];
                    if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                    {                       
                        item.SetRenameLoadingCircle(15, 3, 6, 12, item.m_bRename);
                    }
                    else if (DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
                    {                       
                        item.SetRenameLoadingCircle(20, 5, 16, 22, item.m_bRename);
                    }
                    else if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
                    {                      
                        item.SetRenameLoadingCircle(12, 2, 4, 6, item.m_bRename);
                    }
                }
            }
        }
        /// <summary>
        /// Moves the creation spinner onto the image area of the first cell of the row returned by
        /// GetCreateFileItem. That row needs at least one cell. Nothing happens when no row is
        /// returned.
        /// </summary>
        private void UpdateCreateFileCircle()
        {
            Item item = GetCreateFileItem();
            if (item != null && createFileLoadingCircle != null)
            {
                createFileLoadingCircle.SetLocation(new Point(item.m_listCell[0].m_rectImage.Location.X, item.m_listCell[0].m_rectImage.Location.Y));
                createFileLoadingCircle.Width = item.m_listCell[0].m_rectImage.Width;
                createFileLoadingCircle.Height = item.m_listCell[0].m_rectImage.Height;
                if (DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
                {
                    createFileLoadingCircle.SetCircleAppearance(20, 5, 16, 22);
                }
                else if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
                {
                    createFileLoadingCircle.SetCircleAppearance(15, 3, 6, 12);
                }
                else
                {
                    createFileLoadingCircle.SetCircleAppearance(12, 2, 4, 6);
                }               
            }          
        }
        /// <summary>
        /// Resize handler; a zero width or height returns before any layout work.
        /// </summary>
        private void OnSize(Object sender, EventArgs e)
        {
            // A zero-sized control has no room for cells, and the column counts below would
            // otherwise be computed from a zero width.
            if (this.Height == 0 || this.Width == 0) return;
            CalRowAndCol();
            // If a slider sits at the end of its track, its offset is moved by one before
            // LimitViewOfst is applied to the offsets.
            if (m_bHScroll && m_DorderixHscroll.rectSlider.Right == m_DorderixHscroll.rectSliderArea.Right)
            {
                m_nHViewOfset++;
            }
            if (m_bVScroll && m_DorderixVscroll.rectSlider.Bottom == m_DorderixVscroll.rectSliderArea.Bottom)
            {
                m_nVViewOfset++;
            }

            // Order matters: the offsets are limited against the sizes CalRowAndCol just computed,
            // then the rectangles, the scrollbars and their link to the view are rebuilt.
            LimitViewOfst();
            UpdateItemRect();
            UpdateScroll();
            CorrelateViewScroll();
            if (m_listItems != null)
                Refresh();
        }

        /// <summary>
        /// Swaps two rows through clones; equal indices return at once.
        /// </summary>
        private void SwapListItem(int n1, int n2)
        {
            if (n1 == n2)
            {
                return;
            }
            Item item1 = m_listItems[n1].Clone();
            m_listItems[n1] = m_listItems[n2].Clone();
            m_listItems[n2] = item1.Clone();
        }


        /// <summary>
        /// Marks every row's main icon as invalid. SetDisplayMode calls this before rebuilding the
        /// rows for the new mode.
        /// </summary>
        public void SetAllItemImageInvaild()
        {
            foreach (var item in m_listItems)
            {
                item.ItemMainIconInvaild();
            }
        }
        /// <summary>
        /// Stores the auto-sort flag and repaints at once.
        /// </summary>
        public void SetAutoSort(Boolean bAutoSort)
        {
            m_bAutoSort = bAutoSort;
            Refresh();
        }
        /// <summary>
        /// Choosing the key already in use reverses the direction; choosing a new key starts
        /// ascending. From NAME_SORT ascending: NAME gives descending, NAME again ascending, SIZE
        /// ascending. With bSort false only the state changes and the rows keep their order.
        /// </summary>
        public void SetSortType(SORT_TYPE sortType, Boolean bSort = true)
        {
            // This toggle is what makes a second click on the same header or key reverse the
            // order.
            if (m_sortType == sortType)
            {
                m_bOrderSeq = !m_bOrderSeq;

            }
            else
            {
                m_bOrderSeq = true;
                m_sortType = sortType;
            }
            if(bSort)
            {
                SortTable();           
            }            
            Refresh();
        }

        public SORT_TYPE GetSortType()
        {
            return m_sortType;
        }

        public Boolean GetSortOrder()
        {
            return m_bOrderSeq;
        }


        /// <summary>
        /// Sorts the rows by m_sortType and m_bOrderSeq, then re-places them. Does nothing when
        /// m_bSort is false.
        /// </summary>
        public void SortTable()
        {
            // Returning here also skips UpdateItemRect and UpdateCreateFileCircle.
            if (!m_bSort)
            {
                return;
            }
            // nOrder is 1 for ascending and -1 for descending, and every comparison result is
            // multiplied by it.
            int nOrder = 1;
            if(m_bOrderSeq)
            {
                nOrder = 1;
            }
            else
            {
                nOrder = -1;
            }
            switch (m_sortType)
            {
                case SORT_TYPE.NAME_SORT:
                    {
                        // In ascending order folders come before files and names are compared with
                        // String.Compare, which is culture-sensitive; descending reverses both, so
                        // files come first. Rows lacking IsDir compare equal to everything, and
                        // List.Sort is not stable, so equal rows may change places.
                        m_listItems.Sort(delegate(Item x, Item y)
                        {
                            if (x.m_ItemInfo.ContainsKey("IsDir") && y.m_ItemInfo.ContainsKey("IsDir"))
                            {
                                if(Boolean.Parse(x.m_ItemInfo["IsDir"]) && !Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return -1* nOrder;
                                }
                                if (!Boolean.Parse(x.m_ItemInfo["IsDir"]) && Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return nOrder;
                                }
                                return nOrder * String.Compare(x.m_ItemInfo["Name"], y.m_ItemInfo["Name"]);
                                
                            }
                            else
                            {
                                return 0;
                            }
                        });
                    }
                    break;
                case SORT_TYPE.MODIFY_SORT:
                    {
                        // Same folder-first grouping as the name sort, then MDate compared as
                        // numbers.
                        m_listItems.Sort(delegate(Item x, Item y)
                        {
                            if (x.m_ItemInfo.ContainsKey("IsDir") && y.m_ItemInfo.ContainsKey("IsDir"))
                            {
                                if (Boolean.Parse(x.m_ItemInfo["IsDir"]) && !Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return -1 * nOrder;
                                }
                                if (!Boolean.Parse(x.m_ItemInfo["IsDir"]) && Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return nOrder;
                                }
                                // MDate holds seconds, so it is compared as a number; a value
                                // that does not parse counts as 0, as it is shown.
                                long lX, lY;
                                long.TryParse(x.m_ItemInfo["MDate"], out lX);
                                long.TryParse(y.m_ItemInfo["MDate"], out lY);
                                return nOrder * lX.CompareTo(lY);
                            }
                            else
                            {
                                return 0;
                                
                            }
                        });
                    }
                    break;
                case SORT_TYPE.SIZE_SORT:
                    {
                        // Size is read with long.Parse, so every row that has IsDir also needs a
                        // numeric Size, directories included. Equal sizes return 0.
                        m_listItems.Sort(delegate(Item x, Item y)
                        {
                            if (x.m_ItemInfo.ContainsKey("IsDir") && y.m_ItemInfo.ContainsKey("IsDir"))
                            {
                                if (Boolean.Parse(x.m_ItemInfo["IsDir"]) && !Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return -1 * nOrder;
                                }
                                if (!Boolean.Parse(x.m_ItemInfo["IsDir"]) && Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return nOrder;
                                }
                                // A larger size returns nOrder, so ascending puts smaller files
                                // first.
                                if (long.Parse(x.m_ItemInfo["Size"]) > long.Parse(y.m_ItemInfo["Size"]))
                                {
                                    return nOrder;
                                }
                                else if (long.Parse(x.m_ItemInfo["Size"]) < long.Parse(y.m_ItemInfo["Size"]))
                                {
                                    return -1 * nOrder;
                                }                                
                            }
                            return 0;
                        });
                    }
                    break;
                case SORT_TYPE.TYPE_SORT:
                    {
                        // Same grouping, then Type compared as text. Every row with IsDir needs a
                        // Type entry for this sort.
                        m_listItems.Sort(delegate(Item x, Item y)
                        {
                            if (x.m_ItemInfo.ContainsKey("IsDir") && y.m_ItemInfo.ContainsKey("IsDir"))
                            {
                                if (Boolean.Parse(x.m_ItemInfo["IsDir"]) && !Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return -1 * nOrder;
                                }
                                if (!Boolean.Parse(x.m_ItemInfo["IsDir"]) && Boolean.Parse(y.m_ItemInfo["IsDir"]))
                                {
                                    return nOrder;
                                }
                                return nOrder *String.Compare(x.m_ItemInfo["Type"], y.m_ItemInfo["Type"]);
                            }
                            else
                            {
                                return 0;
                            }                           
                        });
                    }                    
                    break;
            }
            // Row rectangles depend on list position, so they are recomputed after the reorder.
            UpdateItemRect();
            // The creation spinner follows its row to the row's new place.
            UpdateCreateFileCircle();
        }
        public void SetCurrentFilePath(string strPath)
        {
            m_strCurrentPath = strPath;
        }

        /// <summary>
        /// Sets the first cell's image of every row back to full opacity (1.0), undoing the 0.42
        /// fade from SetFileItamCut.
        /// </summary>
        public void RestoreFileImageTransparency()
        {
            foreach (var item in m_listItems)
            {
                item.SetCellImageTransparency(0, 1.0f);
            }
        }
        /// <summary>
        /// Fades the first-cell image of each selected row to 0.42 opacity as a visual cut mark,
        /// then raises ItemFilePreCut with the same indices. Files are not moved here. Always
        /// returns true.
        /// </summary>
        public Boolean SetFileItamCut(int[] selectIndex)
        {           
            foreach (var n in selectIndex)
            {               
                SetImageTransparency(n, 0, 0.42f);
            }
            if (ItemFilePreCut != null)
            {
                ItemFilePreCut(selectIndex, EventArgs.Empty);
            }
            return true;
        }
        /// <summary>
        /// Copy only informs the host through ItemFilePreCopy; no row changes its look. Always
        /// returns true.
        /// </summary>
        public Boolean SetFileItamCopy(int[] selectIndex)
        {
            if(ItemFilePreCopy != null)
            {
                ItemFilePreCopy(selectIndex, EventArgs.Empty);
            }
            return true;
        }

        /// <summary>
        /// Finds the first row, from row 0, whose Name equals strFilename and sets its first cell's
        /// image. A repaint is requested even when no row matches; the return value says whether
        /// one did.
        /// </summary>
        public Boolean SetFileItemImage(string strFilename, Image img)
        {
            Boolean bOpt = false;
            int nItem = FindItemByCellValue(0, "Name", strFilename);
            if (nItem != -1)
            {
                m_listItems[nItem].SetCellImage(0, img); 
                bOpt = true;
            }
            m_bNeedRefresh = true;
            return bOpt;
        }
        /// <summary>
        /// Name-based form: the first row whose Name matches gets the image in column nCol.
        /// </summary>
        public void SetItemImage(string strFilename, int nCol, Image img)
        {

            int nItem = FindItemByCellValue(0, "Name", strFilename);
            if (nItem != -1)
            {
                m_listItems[nItem].SetCellImage(nCol, img);
            }
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// Giving a cell an image also switches it to image-left, text-right style. nRow must be a
        /// valid index or -1, which skips the change.
        /// </summary>
        public void SetItemImage(int nRow, int nCol, Image img)
        {
            if (nRow != -1)
            {
                m_listItems[nRow].SetCellImage(nCol, img);
                m_listItems[nRow].SetCellStyle(nCol, CellStyle.IMAGELEFT_TXTRIGHT, TextAlignment.TXT_LEFT);
            }           
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// Indices past the end, and -1, are ignored; a repaint is requested either way.
        /// </summary>
        public void SetItemText(int nRow, int nCol, string strText)
        {
            if(nRow != -1 && nRow <  m_listItems.Count)
            {
                m_listItems[nRow].SetCellValue(nCol, strText);
            }     
            m_bNeedRefresh = true;
        }

        public void SetItemText(int nRow, string strInfo, string strText)
        {
            if (nRow != -1 && nRow < m_listItems.Count)
            {
                m_listItems[nRow].SetCellValue(strInfo, strText);
            }
            m_bNeedRefresh = true;
        }
        /// <summary>
        /// Assigns the buttons and switches the cell to BUTTONS style. ClearAllFile later removes
        /// these buttons from Controls.
        /// </summary>
        public void SetItemButton(int nRow, int nCol, DorderixButton[] cellButtons)
        {
            if (nRow != -1)
            {
                m_listItems[nRow].SetCellButton(nCol, cellButtons);
                m_listItems[nRow].SetCellStyle(nCol, CellStyle.BUTTONS, TextAlignment.TXT_LEFT);

            }
            m_bNeedRefresh = true;
        }
        /// <summary>
        /// Returns the cell's text, or an empty string when the row is past the end or the lookup
        /// throws. The exception is logged with the class, method and line number.
        /// </summary>
        public string GetItemValue(int nRow, int nCol)
        {
            string str = "";
            try
            {
                
                if(nRow < m_listItems.Count)
                {
                    str = m_listItems[nRow].GetCellValue(nCol);
                }              
            }
            catch(Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" 
                    + MethodBase.GetCurrentMethod().Name + " Line:" +  new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() 
                    +"] : " + ex.Message);
            }          
            return str;
        }
        /// <summary>
        /// Like the column-index form but looks up by info key, without the try/catch.
        /// </summary>
        public string GetItemValue(int nRow, string strIndex)
        {
            string str = "";
            if (nRow < m_listItems.Count)
            {
                str = m_listItems[nRow].GetCellValue(strIndex);
            }
            return str;
        }
        public DISPLAY_MODE GetDisplayMode()
        {           
            return m_nDisplayMode;
        }
        public string GetCurrentFielPath()
        {
            return m_strCurrentPath;
        }      

        /// <summary>
        /// Returns the name of the first selected row in list order, or an empty string.
        /// OnMouseMove treats the empty result as nothing to drag.
        /// </summary>
        public string GetSelectFileName()
        {
            string strFile = "";
            foreach (var item in m_listItems)
            {
                if (item.m_bSelect)
                {
                    strFile = item.m_ItemInfo["Name"];
                    break;
                }
            }
            return strFile;
        }
        /// <summary>
        /// Returns IsDir of the first row with exactly that name. False when no row matches, or
        /// when the matching row lacks IsDir or Name.
        /// </summary>
        public Boolean IsDirectory(string strFileName)
        {
            Boolean bDiretory = false;
            for(int i = 0; i < m_listItems.Count; i++)
            {
                Item item = m_listItems[i];
                if (item.m_ItemInfo.ContainsKey("IsDir") && item.m_ItemInfo.ContainsKey("Name"))
                {
                    if (item.m_ItemInfo["Name"] == strFileName)
                    {
                        bDiretory = Boolean.Parse(item.m_ItemInfo["IsDir"]);
                        break;
                    }
                }                
            }
            return bDiretory;
        }
        /// <summary>
        /// Returns null, not an empty string, when the row is past the end or has no such info key;
        /// GetItemValue returns "" instead.
        /// </summary>
        public string GetCellValue(int nRow, string strInfo)
        {
            string strValue = null;
            if (nRow < m_listItems.Count)
            {
                if (m_listItems[nRow].m_ItemInfo.ContainsKey(strInfo))
                {
                    strValue = m_listItems[nRow].GetCellValue(strInfo);
                }
            }
            return strValue;
        }
        /// <summary>
        /// Returns the first row at or after nFrom whose value for strCellDesc equals strValue
        /// exactly; -1 when none matches or nFrom is past the end.
        /// </summary>
        public int FindItemByCellValue(int nFrom, string strCellDesc, string strValue)
        {
            int nIndex = -1;
            if (nFrom < m_listItems.Count)
            {
                for (int i = nFrom; i < m_listItems.Count; i++)
                {
                    if (m_listItems[i].GetCellValue(strCellDesc) == strValue)
                    {
                        nIndex = i;
                        break;
                    }
                }
            }
            return nIndex;
        }

        /// <summary>
        /// Sets the selection flag of one row through a clone. Other rows keep their selection.
        /// </summary>
        public void SetSelectFile(int n, Boolean bSel = true)
        {
            Item item = m_listItems[n].Clone();
            item.m_bSelect = bSel;
            m_listItems[n] = item.Clone();
        }

        /// <summary>
        /// Selects the first row with that name and scrolls so its top reaches the top of the view.
        /// Other rows keep their selection.
        /// </summary>
        public void SetSelectFileByName(string filename, Boolean bSel = true)
        {
            foreach (Item item in m_listItems)
            {
                if (filename == item.m_ItemInfo["Name"])
                {
                    item.m_bSelect = bSel;
                    SetScrollPos(item.m_rectItem.Y);
                    break;
                }
            }
        }

        /// <summary>
        /// Scrolls so content Y y sits at the top; the view offset is the negative of y. Any open
        /// edit box is destroyed first.
        /// </summary>
        public void SetScrollPos(int y)
        {
            DistoryEditBox();
            m_nVViewOfset = -y;
            LimitViewOfst();
            // The slider position is the scrolled fraction of the view: y 640 in a 1280-pixel view
            // gives 0.5, unless LimitViewOfst changed the offset.
            m_DorderixVscroll.SetCurPos((float)(-m_nVViewOfset) / m_nVViewHeight);
            Refresh();
        }

        /// <summary>
        /// Turns the progress bar flag on or off in every cell of the first row with that name. A
        /// matching row without cells is passed over and the search continues.
        /// </summary>
        public void SetItemProgress(string strFileName, Boolean bProg)
        {
            int nIndex = 0;
            foreach (Item item in m_listItems)
            {
                if (strFileName == item.m_ItemInfo["Name"])
                {
                    Item itemCopy = item.Clone();
                    if (itemCopy.m_listCell.Count > 0)
                    {
                        foreach (Cell cell in itemCopy.m_listCell)
                        {
                            cell.m_progBar.m_bHasProBar = bProg;
                        }
                        m_listItems[nIndex] = itemCopy.Clone();
                        break;
                    }
                }
                nIndex++;
            }
        }

        /// <summary>
        /// Reads the progress flag of the first cell of the first row with that name; false when no
        /// row matches or the row has no cells.
        /// </summary>
        public Boolean IsItemProgressShow(string strFileName)
        {
            Boolean bShow = false;
            int nIndex = 0;
            foreach (Item item in m_listItems)
            {
                if (strFileName == item.m_ItemInfo["Name"])
                {
                    Item itemCopy = item.Clone();
                    if (itemCopy.m_listCell.Count > 0)
                    {
                        bShow = itemCopy.m_listCell[0].m_progBar.m_bHasProBar;
                        m_listItems[nIndex] = itemCopy.Clone();
                    }
                    break;
                }
                nIndex++;
            }
            return bShow;
        }

        /// <summary>
        /// Sets the same progress step on every cell of the matching row and requests a repaint.
        /// </summary>
        public void SetItemProgressStep(string strFileName, int nStep)
        {
            int nIndex = 0;
            foreach (Item item in m_listItems)
            {
                if (strFileName == item.m_ItemInfo["Name"])
                {
                    Item itemCopy = item.Clone();
                    if (itemCopy.m_listCell.Count > 0)
                    {
                        foreach (Cell cell in itemCopy.m_listCell)
                        {
                            // % 101 keeps non-negative steps within 0 to 100: 100 stays 100, 101
                            // becomes 0.
                            cell.m_progBar.m_nStep = nStep % 101;
                        }
                        m_listItems[nIndex] = itemCopy.Clone();
                        break;
                    }
                }
                nIndex++;
            }
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// Switches the view mode and rebuilds the display. Both scroll offsets and slider
        /// positions go back to the start and any edit box is hidden, because positions in one mode
        /// do not match the other.
        /// </summary>
        public void SetDisplayMode(DISPLAY_MODE mode)
        {
            // The offsets are reset before the rebuild so UpdateListDisplay lays out from the
            // top-left.
            m_nHViewOfset = 0;
            m_nVViewOfset = 0;
            m_DorderixHscroll.nCurPos = 0;
            m_DorderixVscroll.nCurPos = 0;
            EditBoxHide();
            m_nDisplayMode = mode;
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                m_nItemHeight = 28;
                if (m_listHead.m_listHeadCells.Count > 0)
                {
                    m_nItemWidth = m_listHead.m_listHeadCells[m_listHead.m_listHeadCells.Count - 1].m_rectHeadCell.X +
                        m_listHead.m_listHeadCells[m_listHead.m_listHeadCells.Count - 1].m_rectHeadCell.Width;
                }
                SetListHead();
            }
            else if (DISPLAY_MODE.MODE_ICON == m_nDisplayMode)
            {
                m_nItemHeight = 64;
                m_nItemWidth = 64;
                SetListHead();
            }
            else if (DISPLAY_MODE.MODE_LARGEICON == m_nDisplayMode)
            {
                m_nItemHeight = 128;
                m_nItemWidth = 128;
                SetListHead();
            }
            // Order: images are invalidated, then the cells are rebuilt for the new mode;
            // alignment needs the rebuilt list cells, and the spinners need the new rectangles.
            SetAllItemImageInvaild();
            UpdateListDisplay();
            // -1 applies the alignment to every row. Outside list mode the call returns without
            // changes.
            SetColoumTextAlignment(-1);
            UpdateRenameCircle();
            UpdateCreateFileCircle();
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// List mode only; nRow -1 means every row. File lists need rows with at least 4 cells and
        /// search lists at least 5, because those cells are indexed directly. Other list modes are
        /// left alone.
        /// </summary>
        public void SetColoumTextAlignment(int nRow = -1)
        {
            if (m_nDisplayMode != DISPLAY_MODE.MODE_LIST)
            {
                return;
            }
            if (m_nListMode == LIST_MODE.LIST_FILE)
            {
                if (nRow == -1)
                {
                    for (int i = 0; i < m_listItems.Count; i++)
                    {
                        m_listItems[i].m_listCell[3].SetColoumStyle(CellStyle.ONLYTXT, TextAlignment.TXT_RIGHT);
                    }
                }
                else
                {
                    m_listItems[nRow].m_listCell[3].SetColoumStyle(CellStyle.ONLYTXT, TextAlignment.TXT_RIGHT);
                }
            }
            else if (m_nListMode == LIST_MODE.LIST_SEARCH)
            {
                if (nRow == -1)
                {
                    for (int i = 0; i < m_listItems.Count; i++)
                    {
                        m_listItems[i].m_listCell[3].SetColoumStyle(CellStyle.ONLYTXT, TextAlignment.TXT_LEFT);
                        m_listItems[i].m_listCell[4].SetColoumStyle(CellStyle.ONLYTXT, TextAlignment.TXT_RIGHT);
                    }
                }
                else
                {
                    m_listItems[nRow].m_listCell[3].SetColoumStyle(CellStyle.ONLYTXT, TextAlignment.TXT_LEFT);
                    m_listItems[nRow].m_listCell[4].SetColoumStyle(CellStyle.ONLYTXT, TextAlignment.TXT_RIGHT);
                }
            }
        }

        /// <summary>
        /// Paint handler. It draws the header (list mode only), the scrollbars, and a light grey
        /// border when boderWidth is not zero. Then it gives each visible row its main image and
        /// passes the current view offsets to the spinners that are showing.
        /// </summary>
        public void OnPaint(Object sender, PaintEventArgs e)
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                DorderixDrawTitleBar(e);
            }
            if (m_bHScroll)
            {
                DrawHScrollBar(e);
            }
            if (m_bVScroll)
            {
                DrawVScrollBar(e);
            }
            // The border is inset by one pixel on the right and bottom so it stays inside the
            // client area.
            if (boderWidth != 0)
            {
                using (Pen pen = new Pen(Color.FromArgb(220, 220, 220)))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
            // A visible index past the end of the list is logged rather than used.
            int[] visibleIndex = GetVisableItemIdx();
            foreach (int nItem in visibleIndex)
            {
                if (nItem < m_listItems.Count)
                {
                    int nImgIndex = m_listItems[nItem].GetMainImageIndex();
                    if (nImgIndex != -1)
                    {
                        m_listItems[nItem].InitMainImage(m_imgList.Images[nImgIndex]);
                    }
                }
                else
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Error, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : ["
                        + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber()
                        + "] Visable List Item Paint Error !");
                }
            }
            // Spinners are child controls, so they are given the scroll offsets here to line up
            // with rows drawn at shifted positions.
            if (loadingCircle.Visible)
            {
                loadingCircle.SetLocationOffSet(m_nHViewOfset, m_nVViewOfset);
            }
            if (createFileLoadingCircle.Visible)
            {
                createFileLoadingCircle.SetLocationOffSet(m_nHViewOfset, m_nVViewOfset);
            }
        }

        /// <summary>
        /// Draws a triangle 8 pixels wide, centred in the header cell near its top edge. Pointing
        /// up it has its apex at top+3 and its base at top+8; pointing down its base is at top+3
        /// and its apex at top+7. It is blue on hover, darker blue while pressed, and grey
        /// otherwise.
        /// </summary>
        private void DrawTitleTriangle(PaintEventArgs e, HeadCell headCell, bool isUpTriangle)
        {
            GraphicsPath path = new GraphicsPath();
            Point[] points = new Point[3];
            int nCenterX = headCell.m_rectHeadCell.X + headCell.m_rectHeadCell.Width / 2;
            int nTop = headCell.m_rectHeadCell.Y;
            if (isUpTriangle)
            {
                points[0] = new Point(nCenterX - 4, nTop + 8);
                points[1] = new Point(nCenterX, nTop + 3);
                points[2] = new Point(nCenterX + 4, nTop + 8);
            }
            else
            {
                points[0] = new Point(nCenterX - 4, nTop + 3);
                points[1] = new Point(nCenterX, nTop + 7);
                points[2] = new Point(nCenterX + 4, nTop + 3);
            }
            path.AddPolygon(points);
            Color fillColor;
            if (headCell.m_bMouseMove && !headCell.m_bMouseDown)
            {
                fillColor = Color.FromArgb(255, 28, 151, 234);
            }
            else if (headCell.m_bMouseDown)
            {
                fillColor = Color.FromArgb(255, 0, 122, 204);
            }
            else
            {
                fillColor = Color.FromArgb(255, 132, 132, 136);
            }
            using (SolidBrush brush = new SolidBrush(fillColor))
            {
                e.Graphics.FillPath(brush, path);
            }
            path.Dispose();
        }

        /// <summary>
        /// Draws the header band, each column's hover or pressed fill and border, its title and a
        /// separator, and then the sort triangle.
        /// </summary>
        private void DorderixDrawTitleBar(PaintEventArgs e)
        {
            Color textColor = Color.FromArgb(255, 76, 96, 122);
            Pen linePen = new Pen(Color.FromArgb(255, 227, 232, 238));
            Font font = new Font("宋体", 9f);
            Color fillColor, borderColor;
            // Drawing uses a clone shifted by the horizontal offset, so the header scrolls with
            // the rows while m_listHead keeps unshifted coordinates.
            ListHead head = m_listHead.Clone();
            head.m_rectHead.X += m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            e.Graphics.FillRectangle(Brushes.White, head.m_rectHead.Left, head.m_rectHead.Top, head.m_rectHead.Width, head.m_rectHead.Height);
            for (int i = 0; i < head.m_listHeadCells.Count; i++)
            {
                HeadCell cell = head.m_listHeadCells[i];
                if (cell.m_bMouseMove && !cell.m_bMouseDown)
                {
                    fillColor = Color.FromArgb(255, 240, 245, 250);
                    borderColor = Color.FromArgb(255, 227, 232, 238);
                }
                else if (cell.m_bMouseDown)
                {
                    fillColor = Color.FromArgb(255, 240, 240, 240);
                    borderColor = Color.FromArgb(255, 192, 203, 217);
                }
                else
                {
                    fillColor = Color.FromArgb(0, 194, 220, 252);
                    borderColor = Color.FromArgb(0, 125, 162, 206);
                }
                using (SolidBrush brush = new SolidBrush(fillColor))
                {
                    e.Graphics.FillRectangle(brush, cell.m_rectHeadCell);
                }
                using (Pen pen = new Pen(borderColor, 1f))
                {
                    e.Graphics.DrawRectangle(pen, cell.m_rectHeadCell);
                }
                // The first title is indented 10 pixels and the others 4; every column but the
                // first starts with a separator line.
                if (i == 0)
                {
                    Rectangle rectText = new Rectangle(cell.m_rectHeadCell.X + 10, cell.m_rectHeadCell.Y, cell.m_rectHeadCell.Width, cell.m_rectHeadCell.Height);
                    TextRenderer.DrawText(e.Graphics, cell.m_strText, font, rectText, textColor, TextFormatFlags.VerticalCenter);
                }
                else
                {
                    Rectangle rectText = new Rectangle(cell.m_rectHeadCell.X + 4, cell.m_rectHeadCell.Y, cell.m_rectHeadCell.Width, cell.m_rectHeadCell.Height);
                    TextRenderer.DrawText(e.Graphics, cell.m_strText, font, rectText, textColor, TextFormatFlags.VerticalCenter);
                    // The separator runs from y 2 to three quarters of the header height, 18
                    // pixels for the 25-pixel header.
                    e.Graphics.DrawLine(linePen, new Point(cell.m_rectHeadCell.X, 2), new Point(cell.m_rectHeadCell.X, head.m_rectHead.Height * 3 / 4));
                }
            }
            // A closing separator marks the right edge of the last column.
            e.Graphics.DrawLine(linePen, new Point(head.m_rectHead.X + head.m_rectHead.Width, 2), new Point(head.m_rectHead.X + head.m_rectHead.Width, head.m_rectHead.Height * 3 / 4));
            // The triangle goes on each header cell with m_bSelect, which OnMouseDown sets on the
            // clicked column.
            if (BeSort)
            {
                for (int i = 0; i < head.m_listHeadCells.Count; i++)
                {
                    if (head.m_listHeadCells[i].m_bSelect)
                    {
                        DrawTitleTriangle(e, head.m_listHeadCells[i], bTriangelForword);
                    }
                }
            }
            linePen.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// Marks a column for resizing when the press is within 5 pixels of its right edge inside
        /// the header band. With a column ending at X 200 and no horizontal scroll, a press at X
        /// 197 gives |197 - 200| = 3 &lt; 5. The test uses shifted coordinates, which are shifted
        /// back before the header is stored.
        /// </summary>
        private void CheckListColoumLineSelect(Point pointLocation)
        {
            ListHead head = m_listHead.Clone();
            head.m_rectHead.X += m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            if (pointLocation.Y < head.m_rectHead.Height)
            {
                for (int i = 0; i < head.m_listHeadCells.Count; i++)
                {
                    // Every column whose edge is within range is marked, so two edges closer than
                    // 10 pixels can both be marked by one press.
                    if (Math.Abs(pointLocation.X - (head.m_listHeadCells[i].m_rectHeadCell.X + head.m_listHeadCells[i].m_rectHeadCell.Width)) < 5)
                    {
                        Cursor.Current = Cursors.VSplit;
                        head.m_listHeadCells[i].m_bDrap = true;
                    }
                }
            }
            // m_listHead must keep unshifted coordinates, because drawing and hit tests add
            // m_nHViewOfset themselves.
            head.m_rectHead.X -= m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            m_listHead = head;
        }

        /// <summary>
        /// Same 5-pixel edge test as CheckListColoumLineSelect, but it only sets the cursor. The
        /// cloned header is dropped, so no column gets marked for dragging.
        /// </summary>
        private void AdjustMouseStyle(Point pointLocation)
        {
            ListHead head = m_listHead.Clone();
            head.m_rectHead.X += m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            if (pointLocation.Y < head.m_rectHead.Height)
            {
                for (int i = 0; i < head.m_listHeadCells.Count; i++)
                {
                    if (Math.Abs(pointLocation.X - (head.m_listHeadCells[i].m_rectHeadCell.X + head.m_listHeadCells[i].m_rectHeadCell.Width)) < 5)
                    {
                        Cursor.Current = Cursors.VSplit;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the dragged column's right edge to the pointer and shifts every later column by
        /// the same amount. Cell X 100 width 200 with the header at X 2 and the pointer at 252:
        /// relative X 250 &gt; 100 + 80, so the offset is 300 - 250 = 50, the width becomes 150 and
        /// later columns move 50 left.
        /// </summary>
        private void AdjustSpacing()
        {
            Point ptMouse = PointToClient(MousePosition);
            ListHead head = m_listHead.Clone();
            head.m_rectHead.X += m_nHViewOfset;
            for (int i = 0; i < head.m_listHeadCells.Count; i++)
            {
                // A column is resized only while the cursor is VSplit and the column was marked by
                // CheckListColoumLineSelect, so AdjustMouseStyle must run first in OnMouseMove.
                if (Cursor.Current == Cursors.VSplit && head.m_listHeadCells[i].m_bDrap)
                {
                    m_nCellOffset = 0;
                    // Below the minimum the edge stays where it is and m_nCellOffset stays 0.
                    if (ptMouse.X - head.m_rectHead.X > head.m_listHeadCells[i].m_rectHeadCell.X + m_nMinimumColoumSpacing)
                    {
                        // The pointer is taken relative to the header's X so the shifted header
                        // and the unshifted cells line up.
                        m_nCellOffset = head.m_listHeadCells[i].m_rectHeadCell.X + head.m_listHeadCells[i].m_rectHeadCell.Width - (ptMouse.X - head.m_rectHead.X);
                        head.m_listHeadCells[i].m_rectHeadCell.Width -= m_nCellOffset;
                        for (int j = i + 1; j < head.m_listHeadCells.Count; j++)
                        {
                            head.m_listHeadCells[j].m_rectHeadCell.X -= m_nCellOffset;
                        }
                        head.m_rectHead.Width -= m_nCellOffset;
                    }
                }
            }
            head.m_rectHead.X -= m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            m_listHead = head;
        }

        /// <summary>
        /// Maps a header title to a sort key; a second click on the same title reverses the
        /// direction through SetSortType. A title that matches no key does nothing.
        /// </summary>
        public void SortItem(string strHeadCellName)
        {
            if (strHeadCellName == "名称")
            {
                SetSortType(SORT_TYPE.NAME_SORT);
            }
            else if (strHeadCellName == "修改日期")
            {
                SetSortType(SORT_TYPE.MODIFY_SORT);
            }
            else if (strHeadCellName == "类型")
            {
                SetSortType(SORT_TYPE.TYPE_SORT);
            }
            else if (strHeadCellName == "大小")
            {
                SetSortType(SORT_TYPE.SIZE_SORT);
            }
        }

        /// <summary>
        /// True when the point lies in either scrollbar's area.
        /// </summary>
        public Boolean ClikScrollArea(MouseEventArgs e)
        {
            return m_DorderixVscroll.GetScrollArea().Contains(e.Location) || m_DorderixHscroll.GetScrollArea().Contains(e.Location);
        }

        /// <summary>
        /// Left or middle press: handles header resize and sort clicks in list mode, then arms a
        /// drag if the press lands on a row that is already selected. Right presses return at once
        /// and are handled in OnMouseUp.
        /// </summary>
        private void OnMouseDown(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                // Order matters: this sets the cursor to VSplit when the press is on a column
                // edge, and the loop below checks that cursor so an edge press does not also sort.
                CheckListColoumLineSelect(e.Location);
            }
            // A header click selects the column, marks it pressed, flips the triangle and sorts by
            // the column's title.
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                ListHead head = m_listHead.Clone();
                head.m_rectHead.X += m_nHViewOfset;
                head.UpdateHeadCellRect(head.m_rectHead);
                for (int i = 0; i < head.m_listHeadCells.Count; i++)
                {
                    HeadCell cell = head.m_listHeadCells[i];
                    if (cell.m_rectHeadCell.Contains(e.Location) && e.Button == MouseButtons.Left && Cursor.Current != Cursors.VSplit)
                    {
                        cell.m_bSelect = true;
                        cell.m_bMouseDown = true;
                        // Every sort click on a header flips the direction of the triangle drawn
                        // by DorderixDrawTitleBar.
                        bTriangelForword = !bTriangelForword;
                        SortItem(cell.m_strText);
                    }
                    else if (cell.m_bSelect && Cursor.Current == Cursors.VSplit)
                    {
                        cell.m_bSelect = true;
                    }
                    else
                    {
                        cell.m_bSelect = false;
                        cell.m_bMouseDown = false;
                    }
                }
                head.m_rectHead.X -= m_nHViewOfset;
                head.UpdateHeadCellRect(head.m_rectHead);
                m_listHead = head;
            }
            // The drag is armed only when the press is inside an already-selected row, with the
            // scroll offsets added to its stored rectangle.
            int[] selectIndex = GetSelectFileIndex();
            m_bPreDragDropOut = false;
            Rectangle rectItem = new Rectangle();
            foreach (int nItem in selectIndex)
            {
                rectItem = m_listItems[nItem].m_rectItem;
                rectItem.X += m_nHViewOfset;
                rectItem.Y += m_nVViewOfset;
                if (rectItem.Contains(e.Location))
                {
                    m_bPreDragDropOut = true;
                    break;
                }
            }
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// Updates header hover and column resizing, may select and arm a row for dragging, starts
        /// the shell drag once the pointer leaves the pressed row, and resolves icons for visible
        /// rows.
        /// </summary>
        private void OnMouseMove(Object sender, MouseEventArgs e)
        {
            ListHead head = m_listHead.Clone();
            head.m_rectHead.X += m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            int[] visibleIndex = GetVisableItemIdx();
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                for (int i = 0; i < head.m_listHeadCells.Count; i++)
                {
                    // Hover flags drive the fill colours in DorderixDrawTitleBar and
                    // DrawTitleTriangle.
                    head.m_listHeadCells[i].m_bMouseMove = head.m_listHeadCells[i].m_rectHeadCell.Contains(e.Location);
                }
            }
            head.m_rectHead.X -= m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            m_listHead = head;
            // During a column drag the widths change on every move, so counts, scrollbars and
            // visible rows' rectangles are recomputed each time.
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                AdjustMouseStyle(e.Location);
                AdjustSpacing();
                CalRowAndCol();
                CorrelateViewScroll();
                UpdateScroll();
                foreach (int nItem in visibleIndex)
                {
                    UpdateItem(nItem);
                }
            }
            // By default the leave test uses the first selected row's rectangle.
            int[] selectIndex = GetSelectFileIndex();
            Rectangle rectItem = new Rectangle();
            if (selectIndex.Length != 0 && selectIndex[0] < m_listItems.Count)
            {
                rectItem = m_listItems[selectIndex[0]].m_rectItem;
            }
            // Pressing on a row that was not selected and moving makes it the only selection and
            // arms the drag.
            if (m_bMouseDown && !m_bPreDragDropOut)
            {
                int[] visibleNow = GetVisableItemIdx();
                foreach (int nItem in visibleNow)
                {
                    rectItem = m_listItems[nItem].m_rectItem;
                    rectItem.X += m_nHViewOfset;
                    rectItem.Y += m_nVViewOfset;
                    // The drag is refused when the pointer is over a scrollbar, the slider is
                    // held, Ctrl is down for multi-select, the right button is used, or the
                    // pointer is on the first cell's text.
                    Boolean bStartDrag = m_listItems[nItem].m_bMouseDown
                        && rectItem.Contains(e.Location)
                        && !m_DorderixVscroll.GetScrollArea().Contains(e.Location)
                        && !m_DorderixHscroll.GetScrollArea().Contains(e.Location)
                        && !m_bSliderMouseDown
                        && (ModifierKeys & Keys.Control) != Keys.Control
                        && !m_listItems[nItem].m_listCell[0].m_rectText.Contains(e.Location)
                        && e.Button != MouseButtons.Right;
                    if (bStartDrag)
                    {
                        ClearSelectedFile(GetSelectFileIndex());
                        m_listItems[nItem].m_bSelect = true;
                        m_bPreDragDropOut = true;
                        // Unshifted again: the offsets are added once more below.
                        rectItem = m_listItems[nItem].m_rectItem;
                        break;
                    }
                }
            }
            rectItem.X += m_nHViewOfset;
            rectItem.Y += m_nVViewOfset;
            // The drag starts only once the pointer has left the pressed row's rectangle, and not
            // while multi-selecting. DoDragDrop blocks until the drag ends, after which the armed
            // state is cleared.
            if (GetSelectFileName() != "" && m_bMouseDown && m_bPreDragDropOut && !rectItem.Contains(e.Location) && !m_bMutiSelect)
            {
                // The data object carries a fixed marker string under FileDrop instead of file
                // paths, with Move as the preferred effect.
                ShellDataObject dataObject = new ShellDataObject();
                dataObject.SetData(DataFormats.FileDrop, "DorderixFileDrop");
                dataObject.SetData("Preferred DropEffect", DragDropEffects.Move);
                dataObject.SetData("InShellDragLoop", 1);
                // Copy and Move are both allowed, so the drop target picks the effect.
                DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move);
                m_bPreDragDropOut = false;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "--------------DoDragDrop");
            }
            // Same icon resolution as OnPaint, with an extra bounds check on the image index.
            foreach (int nItem in visibleIndex)
            {
                if (nItem < m_listItems.Count)
                {
                    int nImgIndex = m_listItems[nItem].GetMainImageIndex();
                    if (nImgIndex != -1 && nImgIndex < m_imgList.Images.Count)
                    {
                        m_listItems[nItem].InitMainImage(m_imgList.Images[nImgIndex]);
                    }
                    else if (nImgIndex >= m_imgList.Images.Count)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Error, "ImageCount Error Move");
                    }
                }
                else
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Error, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : ["
                        + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber()
                        + "] Visable List Item Error !");
                }
            }
            m_bNeedRefresh = true;
        }

        /// <summary>
        /// Clears the pressed and drag flags of the header cells, then handles only right-button
        /// releases by showing a context menu.
        /// </summary>
        private void OnMouseUp(Object sender, MouseEventArgs e)
        {
            ListHead head = m_listHead.Clone();
            head.m_rectHead.X += m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            if (m_nDisplayMode == DISPLAY_MODE.MODE_LIST)
            {
                for (int i = 0; i < head.m_listHeadCells.Count; i++)
                {
                    head.m_listHeadCells[i].m_bMouseDown = false;
                    head.m_listHeadCells[i].m_bDrap = false;
                }
                m_bNeedRefresh = true;
            }
            head.m_rectHead.X -= m_nHViewOfset;
            head.UpdateHeadCellRect(head.m_rectHead);
            m_listHead = head;
            // Only right-button releases go on to show a menu.
            if (MouseButtons.Right != e.Button)
            {
                return;
            }
            int[] selectIndex = GetSelectFileIndex();
            // EnableMenuPoup(false) stops here, so no menu is shown.
            if (!m_bInvaildMenuPoup)
            {
                return;
            }
            // A right-click inside a selected row shows the item menu; anywhere else, or with
            // nothing selected, the background menu is shown.
            if (selectIndex.Length != 0)
            {
                Boolean bOnItem = false;
                for (int i = 0; i < selectIndex.Length; i++)
                {
                    Item item = m_listItems[selectIndex[i]].Clone();
                    item.m_rectItem.Y += m_nVViewOfset;
                    item.m_rectItem.X += m_nHViewOfset;
                    if (item.m_rectItem.Contains(e.Location))
                    {
                        bOnItem = true;
                        m_MenuItemPoup.Show(this, e.Location);
                        break;
                    }
                }
                if (!bOnItem)
                {
                    m_MenuPoup.Show(this, e.Location);
                }
            }
            else
            {
                m_MenuPoup.Show(this, e.Location);
            }
            // Items[4] is the paste entry built by InitMenuStrip. Its enabled state follows the
            // last EnablePaste call.
            if (m_MenuPoup.Items.Count > 4)
            {
                m_MenuPoup.Items[4].Enabled = m_bPaste;
            }
        }

        /// <summary>
        /// Called repeatedly by Windows Forms while DoDragDrop runs. It decides whether the drag is
        /// cancelled, dropped or continued.
        /// </summary>
        private void OnQueryContinueDrag(Object sender, QueryContinueDragEventArgs e)
        {
            if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
            }
            else if (e.KeyState == 0)
            {
                if (ItemDragDropOut != null)
                {
                    ItemDragDropOut(GetSelectFileIndex(), new EventArgs());
                }
                e.Action = DragAction.Drop;
            }
            else
            {
                // KeyState 1 is the left mouse button alone.
                if (e.KeyState == 1)
                {
                    m_nContinueDragCount++;
                    Point ptMouse = PointToClient(MousePosition);
                    MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 0, ptMouse.X, ptMouse.Y, 0);
                    // Every tenth such poll calls the base OnMouseMove with a synthesized
                    // left-button event at the current cursor position.
                    if (m_nContinueDragCount == 10)
                    {
                        base.OnMouseMove(args);
                        m_nContinueDragCount = 0;
                    }
                }
                // ItemContinueDrag fires on every poll that continues, with the first selected
                // name.
                if (ItemContinueDrag != null)
                {
                    ItemContinueDrag(GetSelectFileName(), new EventArgs());
                }
                e.Action = DragAction.Continue;
            }
        }

        private void OnDragDrop(Object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Public entry for handling a drop inside the list. It finds the directory row under the
        /// cursor, then raises ItemFilePreCut with the current selection and ItemFileMoveCopy with
        /// that row's index, so a drop onto a folder is reported as a cut and paste into it.
        /// </summary>
        public void DealDragDrop()
        {
            Point ptMouse = PointToClient(MousePosition);
            Item targetItem = null;
            int nTargetIndex = -1;
            // Only a directory row under the pointer can be a target; the row's stored rectangle
            // is shifted by the view offsets before the test.
            for (int i = 0; i < m_listItems.Count; i++)
            {
                Rectangle rectItem = m_listItems[i].m_rectItem;
                rectItem.X += m_nHViewOfset;
                rectItem.Y += m_nVViewOfset;
                if (rectItem.Contains(ptMouse) && m_listItems[i].m_ItemInfo.ContainsKey("IsDir") && m_listItems[i].m_ItemInfo["IsDir"] == "True")
                {
                    targetItem = m_listItems[i];
                    nTargetIndex = i;
                    break;
                }
            }
            // When the pointer is not over a directory row, no event is raised.
            if (targetItem != null)
            {
                int[] selectIndex = GetSelectFileIndex();
                if (ItemFilePreCut != null)
                {
                    ItemFilePreCut(selectIndex, new EventArgs());
                }
                if (ItemFileMoveCopy != null)
                {
                    ItemFileMoveCopy(nTargetIndex, new EventArgs());
                }
            }
        }

        private void OnMouseClick(Object sender, MouseEventArgs e)
        {
        }

        private void OnDragEnter(Object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Runs the same cut, copy and paste steps as MenuClickHandle, reached through the control
        /// characters the keys produce.
        /// </summary>
        private void OnKeyPress(Object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 24) // Ctrl+X
            {
                RestoreFileImageTransparency();
                SetFileItamCut(GetSelectFileIndex());
            }
            else if (e.KeyChar == 3) // Ctrl+C
            {
                RestoreFileImageTransparency();
                SetFileItamCopy(GetSelectFileIndex());
            }
            else if (e.KeyChar == 22) // Ctrl+V
            {
                RestoreFileImageTransparency();
                if (ItemFileMoveCopy != null)
                {
                    ItemFileMoveCopy(-1, new EventArgs());
                }
            }
        }

        private void OnKeyDown(Object sender, KeyEventArgs e)
        {
        }

        private void OnKeyUp(Object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets BaseList dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates both spinners active and adds them to Controls, sets font-based autoscaling and
        /// double buffering, and wires the control's events to the handlers above. OnLoad hides the
        /// spinners once the control loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.loadingCircle = new LoadingCircle();
            this.createFileLoadingCircle = new LoadingCircle();
            this.SuspendLayout();
            // 
            // loadingCircle
            // 
            this.loadingCircle.Active = true;
            this.loadingCircle.BackColor = Color.Transparent;
            this.loadingCircle.Color = Color.DarkGray;
            this.loadingCircle.InnerCircleRadius = 18;
            this.loadingCircle.Location = new Point(50, 31);
            this.loadingCircle.Name = "loadingCircle";
            this.loadingCircle.NumberSpoke = 18;
            this.loadingCircle.OuterCircleRadius = 24;
            this.loadingCircle.RotationSpeed = 50;
            this.loadingCircle.Size = new Size(75, 62);
            this.loadingCircle.SpokeThickness = 5;
            this.loadingCircle.StylePreset = LoadingCircle.StylePresets.IE7;
            this.loadingCircle.TabIndex = 0;
            this.loadingCircle.Text = "loadingCircle1";
            // 
            // createFileLoadingCircle
            // 
            this.createFileLoadingCircle.Active = true;
            this.createFileLoadingCircle.BackColor = Color.Transparent;
            this.createFileLoadingCircle.Color = Color.DarkGray;
            this.createFileLoadingCircle.InnerCircleRadius = 18;
            this.createFileLoadingCircle.Location = new Point(14, 73);
            this.createFileLoadingCircle.Name = "createFileLoadingCircle";
            this.createFileLoadingCircle.NumberSpoke = 18;
            this.createFileLoadingCircle.OuterCircleRadius = 24;
            this.createFileLoadingCircle.RotationSpeed = 50;
            this.createFileLoadingCircle.Size = new Size(75, 62);
            this.createFileLoadingCircle.SpokeThickness = 5;
            this.createFileLoadingCircle.StylePreset = LoadingCircle.StylePresets.IE7;
            this.createFileLoadingCircle.TabIndex = 1;
            this.createFileLoadingCircle.Text = "loadingCircle1";
            // 
            // DorderixListView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.createFileLoadingCircle);
            this.Controls.Add(this.loadingCircle);
            this.DoubleBuffered = true;
            this.Name = "DorderixListView";
            this.Load += new EventHandler(this.OnLoad);
            this.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.DragEnter += new DragEventHandler(this.OnDragEnter);
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.QueryContinueDrag += new QueryContinueDragEventHandler(this.OnQueryContinueDrag);
            this.KeyDown += new KeyEventHandler(this.OnKeyDown);
            this.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
            this.KeyUp += new KeyEventHandler(this.OnKeyUp);
            this.MouseClick += new MouseEventHandler(this.OnMouseClick);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.MouseUp += new MouseEventHandler(this.OnMouseUp);
            this.Resize += new EventHandler(this.OnSize);
            this.ResumeLayout(false);
        }
    }
}
