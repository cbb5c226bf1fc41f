/*
 * Represents one row of a list: its rectangle, selection and mouse flags, a list of Cells for its
 * columns, and a dictionary of named string values. AddInfo gives each new key in m_ItemInfo its
 * insertion position in m_CellMap. SetCellValue and SetCellImage then use that position as a
 * column index into m_listCell, so keys must be added in the same order as the cells.
 * UpdateCellRect places the cells left to right from the row rectangle and moves the rename
 * spinner along with cell 0's image. SetRenameLoadingCircle shows or removes a LoadingCircle over
 * cell 0's image, disabling the item and dimming that image while it is shown.
 */
using CNPOPSOFT.Controls;
using CyneDor.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CyneDor
{
    public class Item
    {
        public int m_nID;                      //Resource Index
        public Rectangle m_rectItem;
        public bool m_bSelect;                 // whether item is selected
        public bool m_bMouseMove;
        public bool m_bMouseDown;
        public bool m_bMousePreserve;
        /// <summary>
        /// Named values. GetCellValue(int) walks this dictionary by enumeration position.
        /// </summary>
        public Dictionary<string, string> m_ItemInfo;
        public Dictionary<string, int> m_CellMap;//return columnar value by  column key
        public List<Cell> m_listCell;            //column list

        /// <summary>
        /// An array of ten slots, all null as constructed. HasButton and GetButtonInstance read it.
        /// </summary>
        public DorderixButton[] m_listDorderixButton;

        /// <summary>
        /// Created on demand by InitLoadingCircle, and disposed and set to null by
        /// LoadingCircleDispose.
        /// </summary>
        public CNPOPSOFT.Controls.LoadingCircle reNameLoadingCircle;        
        public bool m_bVisable = false;         //show  in screen
        public bool m_bMainIconRefresh = false;
        /// <summary>
        /// -1 means no pending main image index. AddCell with an int image sets it, and
        /// GetMainImageIndex resets it.
        /// </summary>
        public int m_nMainImage = -1;           //mainpic index
        public bool m_bEnable = true;
        public bool m_bCreate = false;
        public bool m_bRename = false;
        public bool bEditName;


        public Item()
        {
            this.m_nID = 0;
            this.m_rectItem = new Rectangle();
            this.m_bSelect = false;
            this.m_bMouseMove = false;
            this.m_bMouseDown = false;
            this.m_bMousePreserve = false;
            bEditName = false;
            m_ItemInfo = new Dictionary<string, string>();
            m_CellMap = new Dictionary<string, int>();
            m_listCell = new List<Cell>();
            this.m_listDorderixButton = new DorderixButton[10];
            m_bEnable = true;
            m_bRename = false;
            m_bCreate = false;
        }


        /// <summary>
        /// Sets up the same initial state as the default constructor except for the ID. The cell
        /// list starts empty.
        /// </summary>
        public Item(int id,int SumClolum)
        {
            this.m_nID = id;
            this.m_rectItem = new Rectangle();
            this.m_bSelect = false;
            this.m_bMouseMove = false;
            this.m_bMouseDown = false;
            this.m_bMousePreserve = false;
            bEditName = false;
            m_ItemInfo = new Dictionary<string, string>();
            m_CellMap = new Dictionary<string, int>();
            m_listCell = new List<Cell>();
            this.m_listDorderixButton = new DorderixButton[10];
            m_bEnable = true;
            m_bRename = false;
            m_bCreate = false;
        }


        public void InitLoadingCircle()
        {

            // Does nothing if a spinner already exists. A new spinner is set Active but starts
            // hidden.
            if (reNameLoadingCircle == null)
            {
                reNameLoadingCircle = new LoadingCircle();
                // 
                // reNameLoadingCircle
                // 
                reNameLoadingCircle.Active = true;
                reNameLoadingCircle.BackColor = System.Drawing.Color.Transparent;
                reNameLoadingCircle.Color = System.Drawing.Color.DarkGray;
                reNameLoadingCircle.InnerCircleRadius = 18;
                reNameLoadingCircle.Name = "reNameLoadingCircle";
                reNameLoadingCircle.NumberSpoke = 18;
                reNameLoadingCircle.OuterCircleRadius = 24;
                reNameLoadingCircle.RotationSpeed = 50;
                reNameLoadingCircle.Size = new System.Drawing.Size(75, 62);
                reNameLoadingCircle.SpokeThickness = 5;
                reNameLoadingCircle.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.IE7;
                reNameLoadingCircle.Text = "reNameLoadingCircle";
                reNameLoadingCircle.Hide();
            }
        }


        public void LoadingCircleDispose()
        {
            if (reNameLoadingCircle != null)
            {
                reNameLoadingCircle.Dispose();
                reNameLoadingCircle = null;
            }
        }

        public void SetRenameLoadingCircle(int numberSpoke, int spokeThickness, int innerCircleRadius, int outerCircleRadius, bool bShow=true)
        {
            // When asked to hide and no spinner exists, returns at once, so hiding never creates
            // one.
            if (!bShow && reNameLoadingCircle == null)
            {
                return;
            }
            InitLoadingCircle();
            if (m_listCell.Count > 0)
            {
                // Sizes and places the spinner over cell 0's image rectangle, but only if there is
                // at least one cell.
                reNameLoadingCircle.SetLocation(new Point(m_listCell[0].m_rectImage.Location.X, m_listCell[0].m_rectImage.Location.Y));
                reNameLoadingCircle.Width = m_listCell[0].m_rectImage.Width;
                reNameLoadingCircle.Height = m_listCell[0].m_rectImage.Height;
                reNameLoadingCircle.SetCircleAppearance(numberSpoke, spokeThickness, innerCircleRadius, outerCircleRadius);
            }
            
            if (bShow)
            {
                
                // Showing disables the item, marks it as renaming and halves cell 0's opacity.
                reNameLoadingCircle.Show();
                m_bEnable = false;
                m_bRename = true;
                SetCellImageTransparency(0, 0.5f);
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, " reNameLoadingCircle.Show(); -----------");
            }
            else
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, " LoadingCircleDispose(); -----------");
                // Hiding restores the item and full opacity, then disposes the spinner, so the
                // next show builds a new one.
                reNameLoadingCircle.Hide();
                m_bEnable = true;
                m_bRename = false;
                SetCellImageTransparency(0, 1.0f);
                LoadingCircleDispose();
            }

        }

        /// <summary>
        ///  update  cellwidth
        /// </summary>
        /// <param name="rectItem"></param>
        public void UpdateCellRect(Rectangle rectItem)
        {
            if (m_listCell == null)
            {
                return;
            }
            if (m_listCell.Count > 0)
            {
                // Each cell keeps its own width and height, and only its position changes.
                // Example: a row at X 10 with cells 100 and 50 wide places them at X 10 and X 110,
                // both at the row's Y. The row's width and height are not applied.
                Rectangle rect = new Rectangle(rectItem.X, rectItem.Y, rectItem.Width, rectItem.Height);
                foreach (Cell cell in m_listCell)
                {
                    cell.m_rectCell = new Rectangle(rect.X, rect.Y, cell.m_rectCell.Width, cell.m_rectCell.Height);
                    cell.InitCellRect(cell.m_style);
                    rect.X = rect.X + cell.m_rectCell.Width;
                }
                // Runs after the loop because it reads cell 0's newly derived image rectangle.
                updateReNameLoadingCircle();
            }
        }

        public void updateReNameLoadingCircle()
        {
            if(reNameLoadingCircle!=null)
            {
                if (m_listCell.Count > 0)
                {
                    reNameLoadingCircle.SetLocation(new Point(m_listCell[0].m_rectImage.Location.X, m_listCell[0].m_rectImage.Location.Y));
                }
            }
        }

        public void updateCellbutton()
        {

        }

        public void SetCellButtonImage(int nCellIndex, int nBtnIndex, Image image)
        {
            // An invalid cell index is ignored. The button index is checked by
            // Cell.SetCellButtonImage.
            if (nCellIndex < 0 || nCellIndex >= m_listCell.Count)
                return;
            m_listCell[nCellIndex].SetCellButtonImage(nBtnIndex, image);
        }




        #region item
        public void SetVisableFlag(bool bVisable)
        {
            m_bVisable = bVisable;
            if( !bVisable)
            {
            }
        }

        public bool ItemVisable()
        {
            return m_bVisable;
        }

        public bool ItemMainIconRefresh()
        {
            return m_bMainIconRefresh;
        }

        public void ItemMainIconInvaild()
        {
            m_bMainIconRefresh = false;
        }

        #endregion item

        #region Cell 操作


        /// <summary>
        /// Tests only the array length, not whether any slot holds a button. With the ten-slot
        /// array from either constructor it returns true.
        /// </summary>
        public bool HasButton()
        {
            bool bRet = false;
            if (m_listDorderixButton.Length != 0)
                bRet = true;
            return bRet;
        }

        public void SetCellImageTransparency(int nCol, float tran)
        {
            // Indexes at or past the cell count are ignored, but a negative index throws.
            if (nCol < m_listCell.Count)
            {
                m_listCell[nCol].SetTransparency(tran);
            }
        }


        /// <summary>
        /// True as soon as any cell holds at least one button.
        /// </summary>
        public bool CellHasButton()
        {
            bool bRet = false;
            foreach(var cell in m_listCell)
            {
                if(cell.GetCellBtnCount()>0)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Returns a new, unattached button when the cell index is past the end or that cell has no
        /// buttons. A negative cell index throws.
        /// </summary>
        public DorderixButton GetCellButtonInstance(int nCellIndex,int nBtnIndex)
        {
            DorderixButton cellbtn = new DorderixButton();
            if (nCellIndex < m_listCell.Count)
            {
                if (m_listCell[nCellIndex].GetCellBtnCount() > 0)
                {
                    cellbtn= m_listCell[nCellIndex].GetCellButtonInstance(nBtnIndex);                    
                }
            }
            return cellbtn;
        }


        #endregion cell

        #region  item hikbutton

        /// <summary>
        /// An index past the array returns a new button. An in-range slot is returned as it is,
        /// which can be null for a slot never filled.
        /// </summary>
        public DorderixButton GetButtonInstance(int n)
        {
            DorderixButton btn = new DorderixButton();
            if (n < m_listDorderixButton.Length)
            {
                btn = m_listDorderixButton[n];
            }

            return btn;
        }
        #endregion item hikbutton

        #region item
        /// <summary>
        /// Cells are cloned through Cell.Clone and the info and cell-map dictionaries are copied.
        /// m_listDorderixButton and the spinner stay shared with the original.
        /// </summary>
        public Item Clone()
        {
            // Without the fresh collections below, both items would share and change the same
            // cells and dictionaries.
            Item itemcell = (Item)this.MemberwiseClone();
            itemcell.m_listCell = new List<Cell>();

            foreach(var cell in this.m_listCell)
            {
                itemcell.m_listCell.Add(cell.Clone());
            }

            itemcell.m_ItemInfo = new Dictionary<string, string>();
            foreach (var info in this.m_ItemInfo)
            {
                itemcell.m_ItemInfo.Add(info.Key, info.Value);
            }
            itemcell.m_CellMap = new Dictionary<string, int>(this.m_CellMap);

            return itemcell;
        }

        public void AddCell(String strText, Image image, Rectangle rectCell, CellStyle style, TextAlignment alignment)
        {
            if (m_listCell == null)
            {
                m_listCell = new List<Cell>();
            }
            this.m_listCell.Add(new Cell(strText, image, rectCell, style, alignment));
        }

        /// <summary>
        /// Records nImage as the pending main image index and adds a cell with no image.
        /// </summary>
        public void AddCell(String strText, int nImage, Rectangle rectCell, CellStyle style, TextAlignment alignment)
        {
            if (m_listCell == null)
            {
                m_listCell = new List<Cell>();
            }
            m_nMainImage = nImage;

            this.m_listCell.Add(new Cell(strText, null, rectCell, style, alignment));
        }

        public void AddCell(String strText, Rectangle rectCell, CellStyle style, TextAlignment alignment)
        {
            if (m_listCell == null)
            {
                m_listCell = new List<Cell>();
            }
            this.m_listCell.Add(new Cell(strText, rectCell, style, alignment));
        }

        public void AddCell(String strText, Rectangle rectCell, CellStyle style, TextAlignment alignment, DorderixButton[] arryHikbutton)
        {
            if (m_listCell == null)
            {
                m_listCell = new List<Cell>();
            }
            this.m_listCell.Add(new Cell(strText, rectCell, style, alignment, arryHikbutton));
        }


        public void AddInfo(String strIndex, String strValue)
        {
            if (m_ItemInfo == null)
            {
                m_ItemInfo = new Dictionary<string, string>();
            }
            // Updating an existing key leaves m_CellMap unchanged. A new key maps to its position,
            // so the third key added maps to column 2.
            if (m_ItemInfo.ContainsKey(strIndex))
            {
                m_ItemInfo[strIndex] = strValue;
            }
            else
            {
                m_ItemInfo.Add(strIndex, strValue);
                m_CellMap.Add(strIndex, m_ItemInfo.Count - 1);
            }
        }

        /// <summary>
        /// Returns an empty string for a missing key instead of throwing.
        /// </summary>
        public string GetCellValue(String strIndex)
        {
            string strRet = "";
            if (m_ItemInfo == null)
            {
                m_ItemInfo = new Dictionary<string, string>();
            }
            if (m_ItemInfo.ContainsKey(strIndex))
            {
                strRet = m_ItemInfo[strIndex];
            }
            return strRet;
        }

        /// <summary>
        /// Walks to the entry at position nIndex. An index at or past the count gives an empty
        /// string, and so does a negative index, since no position matches it.
        /// </summary>
        public string GetCellValue(int nIndex)
        {
            string strRet = "";
            if (m_ItemInfo == null)
            {
                m_ItemInfo = new Dictionary<string, string>();
            }

            if (nIndex < m_ItemInfo.Count)
            {
                int i = 0;
                foreach(var info in m_ItemInfo)
                {
                    if(i==nIndex)
                    {
                        strRet = info.Value;
                        break;
                    }
                    i++;
                }
            }

            return strRet;
        }

        /// <summary>
        /// Reads the value without clearing it, unlike GetMainImageIndex.
        /// </summary>
        public int GetMainImage()
        {
            return m_nMainImage;
        }

        /// <summary>
        /// Only changes keys already added through AddInfo whose mapped column exists, updating the
        /// cell text and the stored value together. Unknown keys are ignored.
        /// </summary>
        public void SetCellValue(String strIndex, String strValue)
        {
            if (m_ItemInfo == null)
            {
                m_ItemInfo = new Dictionary<string, string>();
            }
            if (m_ItemInfo.ContainsKey(strIndex))
            {
                if (m_CellMap[strIndex] < m_listCell.Count)
                {
                    m_listCell[m_CellMap[strIndex]].SetText(strValue);
                    m_ItemInfo[strIndex] = strValue;
                }
            }
        }

        /// <summary>
        /// Changes only the cell text and leaves m_ItemInfo as it was. A negative index throws.
        /// </summary>
        public void SetCellValue(int nIdx, String strValue)
        {
            if (nIdx < m_listCell.Count)
            {
                m_listCell[nIdx].SetText(strValue);        
            }
        }


        public void SetCellImage(string strIndex, Image img)
        {
            if (m_ItemInfo == null)
            {
                m_ItemInfo = new Dictionary<string, string>();
            }
            if (m_ItemInfo.ContainsKey(strIndex))
            {
                if (m_CellMap[strIndex] < m_listCell.Count)
                {
                    m_listCell[m_CellMap[strIndex]].SetImage(img);
                }
            }
            // The main-icon flag is raised whenever the key maps to column 0, even if no cell 0
            // exists yet.
            if (m_CellMap.ContainsKey(strIndex) && m_CellMap[strIndex] == 0)
            {
                m_bMainIconRefresh = true;
            }
        }

        /// <summary>
        /// Returns the pending index and resets it to -1, so a second call returns -1 until AddCell
        /// sets it again.
        /// </summary>
        public int GetMainImageIndex()
        {
            int i = m_nMainImage;
            m_nMainImage = -1;
            return i;

        }


        /// <summary>
        /// Fills cell 0 only while no main-icon refresh is pending, so an image already set for
        /// column 0 through SetCellImage is not replaced. At least one cell must exist.
        /// </summary>
        public void InitMainImage(Image image)
        {
            if(!m_bMainIconRefresh)
                m_listCell[0].SetImage(image);
        }

        public void SetCellImage(int nIndex, Image img)
        {
            if (nIndex < m_listCell.Count)
            {
                // Skips SetImage when the cell already holds this exact Image object.
                if (m_listCell[nIndex].GetImage() != img)
                {
                    m_listCell[nIndex].SetImage(img);
                }
            }
            // Column 0 always raises the main-icon flag, even when the image was skipped or there
            // are no cells.
            if (nIndex == 0)
            {
                m_bMainIconRefresh = true;
            }
        }

        public void SetCellButton(int nIndex,DorderixButton[] cellButtons)
        {
            // Out-of-range columns and empty arrays are ignored. Buttons are appended, not
            // replaced.
            if (nIndex < m_listCell.Count)
            {
                if (cellButtons.Count() > 0)
                {
                    m_listCell[nIndex].SetButton(cellButtons);
                }
            }
        }

  
        /// <summary>
        /// Changes only the stored value, not the cell text. Returns false for an unknown key
        /// without adding it.
        /// </summary>
        public bool ModifyInfoValue(String strIndex, String strValue)
        {
            bool bRet = false;

            if (m_ItemInfo.ContainsKey(strIndex))
            {
                m_ItemInfo[strIndex] = strValue;
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Has no bounds check, so an invalid nCol throws.
        /// </summary>
        public void SetCellStyle(int nCol, CellStyle style, TextAlignment alignment)
        {
            m_listCell[nCol].SetCellStyle(style, alignment);
        }
        #endregion item  

    }
}
