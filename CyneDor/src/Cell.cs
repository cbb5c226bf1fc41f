/*
 * Holds one column of a list row: text, an optional image, a thin progress bar and a list of
 * DorderixButton controls, together with the rectangles where each is drawn. A constructor,
 * SetCellStyle or SetColoumStyle stores the outer rectangle and style, and then InitCellRect
 * derives the image, text and progress-bar rectangles from it. Code that moves a cell must run
 * InitCellRect again. Buttons come from the constructor or SetButton and are spread across the
 * cell by updateCellButtonPos, which ShowButton calls after making them visible. CellBtn is a
 * Button that records a state when a point falls inside its own rectangle.
 */
using CNPOPSOFT.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyneDor.Controls;

namespace CyneDor
{
    /// <summary>
    /// Button that carries its own hit rectangle, a state value and a name.
    /// </summary>
    public class CellBtn:Button
    {
        public Rectangle m_rect;
        public BtnState m_state;
        public string m_btnName;
        /// <summary>
        /// Sets m_state only when p lies inside m_rect, where Rectangle.Contains includes the left
        /// and top edges but not the right and bottom ones. The return value is false whether or
        /// not the point matched, so a caller can learn of a hit only through m_state.
        /// </summary>
        public bool CheckBtnState(Point p, BtnState state)
        {
            if (m_rect.Contains(p))
            {
                m_state = state;
            }
            return false;
        }

    }



    public class Cell
    {
        public String m_strText;
        public Image m_image;
        /// <summary>
        /// Buttons laid out side by side across m_rectCell by updateCellButtonPos. Clone shares
        /// these same instances.
        /// </summary>
        public List<DorderixButton> m_listBtn;
        /// <summary>
        /// Only its m_rectProgressBar is set here, and only for the IMAGETOP_TXTBOTTOM style.
        /// </summary>
        public ProgressBar m_progBar;
        public int m_nOffset;
        public bool m_bMouseDown;
        public bool m_haveAddedButton = false;
        /// <summary>
        /// Opacity used for the image, 1.0 by default. Item lowers it to 0.5 on cell 0 while a
        /// rename is in progress.
        /// </summary>
        public float m_fTransparency = 1.0f;
        /// <summary>
        /// Outer bounds of the cell. InitCellRect derives m_rectText, m_rectImage and the
        /// progress-bar rectangle from it.
        /// </summary>
        public Rectangle m_rectCell;
        public Rectangle m_rectText;
        public Rectangle m_rectImage;
        public CellStyle m_style;
        public TextAlignment m_alignment;



        /// <summary>
        /// Leaves m_style at its default enum value and does not call InitCellRect, so the derived
        /// rectangles stay empty until a style is set.
        /// </summary>
        public Cell()
        {
            m_strText = "";
            m_bMouseDown = false;
            m_image = null;
            m_nOffset = 0;
            m_progBar=new ProgressBar();
            m_listBtn = new List<DorderixButton>();
            m_rectText = new Rectangle();
            m_rectCell = new Rectangle();
            m_rectImage = new Rectangle();
        }

        /// <summary>
        /// m_progBar has to exist before InitCellRect runs, because the top-image style writes into
        /// its rectangle.
        /// </summary>
        public Cell(String strText, Image image, Rectangle rectCell, CellStyle style, TextAlignment alignment)
        {
            this.m_strText = strText;
            this.m_image = image;
            this.m_bMouseDown = false;
            this.m_nOffset = 0;
            m_progBar = new ProgressBar();
            m_listBtn = new List<DorderixButton>();
            this.m_rectCell = rectCell;
            this.m_style = style;
            this.m_alignment = alignment;
            this.InitCellRect(m_style);
        }

        public Cell(string strText, Rectangle rectCell, CellStyle style, TextAlignment alignment)
        {
            this.m_strText = strText;
            this.m_image = null;
            this.m_bMouseDown = false;
            this.m_nOffset = 0;
            m_progBar = new ProgressBar();
            m_listBtn = new List<DorderixButton>();
            this.m_rectCell = rectCell;
            this.m_style = style;
            this.m_alignment = alignment;
            this.InitCellRect(m_style);
        }



        /// <summary>
        /// arryHikbutton must not be null. Null entries inside it are skipped, and m_image stays
        /// null.
        /// </summary>
        public Cell(String strText, Rectangle rectCell, CellStyle style, TextAlignment alignment, DorderixButton[] arryHikbutton)
        {
            this.m_strText = strText;

            this.m_bMouseDown = false;
            this.m_nOffset = 0;
            m_progBar = new ProgressBar();
            this.m_rectCell = rectCell;
            this.m_style = style;
            this.m_alignment = alignment;
            m_listBtn = new List<DorderixButton>();

            if (arryHikbutton.Count() > 0)
            {
                for(int i=0;i<arryHikbutton.Count();i++)
                {
                    if (arryHikbutton[i] != null)
                    {
                        this.m_listBtn.Add(arryHikbutton[i]);
                    }
                }
            }
            this.InitCellRect(m_style);
        }

        /// <summary>
        /// The button list is a new list, but it holds the same DorderixButton instances, so
        /// showing, moving or disposing a button affects both cells. The image, progress bar and
        /// rectangles are shared or copied exactly as MemberwiseClone leaves them.
        /// </summary>
        public Cell Clone()
        {
            // MemberwiseClone copies references, so without the new list both cells would add to
            // and remove from one shared list.
            Cell itemCell = (Cell)this.MemberwiseClone();
            itemCell.m_listBtn = new List<DorderixButton>();

            foreach (var btn in this.m_listBtn)
            {
                itemCell.m_listBtn.Add(btn);
            }

            return itemCell;
        }


        public void SetTransparency(float tran)
        {
            m_fTransparency = tran;
        }

        public float GetTransparency()
        {
            return m_fTransparency;
        }

 

        public void ShowButton()
        {
            for (int i =0;i< m_listBtn.Count;i++ )
            {
                m_listBtn[i].Show();
            }
            // Positions are recomputed after showing, so the buttons follow the current
            // m_rectCell.
            updateCellButtonPos();
        }
        public void HideButton()
        {
            for (int i = 0; i < m_listBtn.Count; i++)
            {
                m_listBtn[i].Hide();
            }
        }

        public int GetCellBtnCount()
        {
            return m_listBtn.Count;
        }



        /// <summary>
        /// An index past the end yields a fresh, unattached DorderixButton rather than null, so
        /// callers always get an object; a negative index throws.
        /// </summary>
        public DorderixButton  GetCellButtonInstance(int n)
        {
            DorderixButton cellbutton = new DorderixButton();
            if (n < m_listBtn.Count)
            {
                cellbutton = m_listBtn[n];
            }

            return cellbutton;
        }

        #region 
        /// <summary>
        /// Does the same as SetCellStyle: it stores the style and alignment and rebuilds the
        /// layout.
        /// </summary>
        public void SetColoumStyle(CellStyle style, TextAlignment alignment)
        {
            this.m_style = style;
            this.m_alignment = alignment;
            this.InitCellRect(m_style);
        }

        public void InitCellRect(CellStyle style)
        {
            // Both width and height must exceed 80 to get the large layout. Example: a 120x130
            // cell at (0,0) gets image (24,5,80,80), text (0,90,118,38) and progress bar at Y 70,
            // X 5, width 110, height 2. A 120x80 cell falls into the small layout.
            if (style == CellStyle.IMAGETOP_TXTBOTTOM)
            {
                //Image are on the top  
                if (m_rectCell.Width > 80 && m_rectCell.Height > 80)
                {
                    m_rectImage = new Rectangle(m_rectCell.Left + 24, m_rectCell.Top + 5, 80, 80);
                    m_rectText = new Rectangle(m_rectCell.Left, m_rectCell.Top + 90, m_rectCell.Width - 2, 38);
                    m_progBar.m_rectProgressBar.Y = m_rectCell.Y + 70;
                }
                else
                {
                    m_rectImage = new Rectangle(m_rectCell.Left + 16, m_rectCell.Top + 2, 32, 32);
                    m_rectText = new Rectangle(m_rectCell.Left, m_rectCell.Top + 40, m_rectCell.Width - 2, 22);
                    m_progBar.m_rectProgressBar.Y = m_rectCell.Y + 30;
                }
                m_progBar.m_rectProgressBar.X = m_rectCell.X+5;
                m_progBar.m_rectProgressBar.Width = m_rectCell.Width-10;
                m_progBar.m_rectProgressBar.Height = 2;
            }
            else if (CellStyle.IMAGELEFT_TXTRIGHT == style)
            {
                m_rectImage = new Rectangle(m_rectCell.X+10, m_rectCell.Y + m_rectCell.Height / 2 - 8, 16, 16);
                m_rectText = new Rectangle(m_rectCell.X + m_rectImage.Width + 15, m_rectCell.Y, m_rectCell.Width - m_rectImage.Width-10, m_rectCell.Height);
            }
            else if (CellStyle.ONLYTXT == style)
            {
                m_rectText = m_rectCell;
            }
            else if (CellStyle.BUTTONS == style)
            {
                //Position of Buttons                                
                for (int i = 0; i < m_listBtn.Count; i++)
                {
                }
            }
        }

        public void updateCellButtonPos()
        {

            if (m_listBtn.Count > 0)
            {
                for (int i = 0; i < m_listBtn.Count; i++)
                {                   
                    // The cell width is split into equal slots. Because i*Width is computed before
                    // the division, rounding happens once per slot. Example: a cell at X 100 that
                    // is 300 wide with 3 buttons puts button 1 at X 100+300/3+5=205 and makes it
                    // 90 wide. Each button is 10 px narrower than its slot and 6 px shorter than
                    // the cell.
                    m_listBtn[i].Location = new Point(m_rectCell.X + i * m_rectCell.Width / m_listBtn.Count + 5, m_rectCell.Y + 3);
                    m_listBtn[i].Size = new Size(m_rectCell.Width / m_listBtn.Count - 10, m_rectCell.Height - 6);
                }
                
            }
        }


        public void SetCellStyle(CellStyle style, TextAlignment alignment)
        {
            this.m_style = style;
            this.m_alignment = alignment;
            this.InitCellRect(style);
        }

        public void SetText(String strText)
        {
            m_strText = strText;
        }

        /// <summary>
        /// img must not be null. The image held before is disposed, and a clone of img is stored,
        /// so the cell owns its own copy while the caller keeps img.
        /// </summary>
        public void SetImage(Image img)
        {
            int radidus = 80;
            int scaleSquare = 80;
            if (m_image != null)
                m_image.Dispose();

            if (img.Width > radidus && img.Width >= img.Height)
            {
                scaleSquare = (int)(img.Height / ((float)img.Width / (float)radidus));
                if (scaleSquare == 0)
                    scaleSquare = 1;
            }
            else if (img.Height > scaleSquare && img.Height > img.Width)
            {
                radidus = (int)(img.Width / ((float)img.Height / (float)scaleSquare));
                if (radidus == 0)
                    radidus = 1;

            }
            else if (img.Height < scaleSquare && img.Width < radidus)
            {
                scaleSquare = img.Height;
                radidus = img.Width;
            }


            m_image = (Image)img.Clone();
        }


        public void SetCellButtonImage(int nIndex,Image image)
        {
            // Out-of-range indexes are ignored, and so is a null image.
            if (nIndex < 0 || nIndex >=m_listBtn.Count)
                return;

            if (image != null)
            {
                // The same image is used for the normal, hover and pressed looks.
                m_listBtn[nIndex].ButtonMouseOverImage = image;
                m_listBtn[nIndex].ButtonbackImage = image;
                m_listBtn[nIndex].ButtonMouseDownImage = image;
            }

        }

        /// <summary>
        /// Non-null buttons are appended without clearing the list, so passing the same array twice
        /// adds duplicates. Positions are not recomputed until updateCellButtonPos runs.
        /// </summary>
        public void SetButton(DorderixButton[] cellButtons)
        {
            if (cellButtons.Count() > 0)
            {
                for (int i = 0; i < cellButtons.Count(); i++)
                {
                    if (cellButtons[i] != null)
                    {
                        this.m_listBtn.Add(cellButtons[i]);
                    }                                       
                }                
            }
        }
        #endregion

        public Image GetImage()
        {
            return m_image;
        }
    }
}
