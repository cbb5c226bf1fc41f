/*
 * Holds one file list entry: its name, dates, size, icon index, selection and transfer progress,
 * plus the rectangles where each part is drawn. InitItemRect derives the text, icon and
 * progress-bar rectangles from rect, so rect must be set first; CalColItemOfst and GetColoumCount
 * use the detail-mode column cells, which must be assigned before use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyneDor
{
    public class LIST_ITEM
    {
        public string strFileName;
        public string strCreateDate;
        public string strModifyDate;
        public int nImgIdx;
        public Boolean bIsDir;
        public long nSize;
        public Boolean bSelected;
        public Rectangle rect;
        public Rectangle rectText;
        public Rectangle rectImage;
        public Boolean bEditName;       // 文件名称修改框
        // 数据传输相关信息
        public Boolean bProgressBar;    // 进度条显示
        public int nStep;
        public int nSpeed;
        public long nTransmitLen;
        // 数据传输信息按扭框
        public Rectangle rectBtnPriority;
        public Rectangle rectPause;
        public Rectangle rectStop;
        public Rectangle rectFile;
        public Rectangle rectProgressBar;

        public List<Rectangle> listRectColItem; // 详细列表模式下，所有列单元格矩形

        public LIST_ITEM()
        {
        }

        /// <summary>
        /// A shallow copy: the Rectangle fields are structs and are copied, but the clone shares
        /// the same listRectColItem list as the original.
        /// </summary>
        public LIST_ITEM Clone()
        {
            return (LIST_ITEM)this.MemberwiseClone();
        }

        /// <summary>
        /// Reads only rect and overwrites the derived rectangles. For TXT_BOTTOM with rect
        /// (0,0,64,64): text (0,40,62,22), progress bar (5,30,54,2), image (16,2,32,32).
        /// TXT_DETIALLIST leaves rectProgressBar as it was.
        /// </summary>
        public void InitItemRect(ItemTxtPos txtPos = ItemTxtPos.TXT_BOTTOM)
        {
            if (txtPos == ItemTxtPos.TXT_BOTTOM)        // 文件名在下方，图标在中部
            {
                this.rectText = new Rectangle(this.rect.Left, this.rect.Top + 40, 62, 22);

                this.rectProgressBar.X = this.rect.X + 5;
                this.rectProgressBar.Y = this.rect.Y + 30;
                this.rectProgressBar.Width = this.rect.Width - 10;
                this.rectProgressBar.Height = 2;

                this.rectImage = new Rectangle(this.rect.Left + 16, this.rect.Top + 2, 32, 32);
            }
            else if (txtPos == ItemTxtPos.TXT_LEFT)     // 文件名在右侧，图标在左侧
            {
                this.rectText = new Rectangle(this.rect.Left + 56, this.rect.Top + 16, this.rect.Width / 2, 128);

                // Integer division runs before the multiply: a width of 95 gives 95/10*6 = 54, not
                // 57.
                this.rectProgressBar.X = this.rect.X + this.rect.Width / 10 * 6;
                this.rectProgressBar.Y = this.rect.Y + this.rect.Height / 7 * 3;
                this.rectProgressBar.Width = this.rect.Width / 5;
                this.rectProgressBar.Height = 3;

                this.rectImage = new Rectangle(this.rect.Left + 8, this.rect.Top + 16, 32, 32);
            }
            else if (txtPos == ItemTxtPos.TXT_DETIALLIST)     // 详细列表模式下
            {
                this.rectText = new Rectangle(this.rect.Left + 31, this.rect.Y + this.rect.Height / 3, 100, 28);

                this.rectImage = new Rectangle(this.rect.Left + 10, this.rect.Y + + this.rect.Height / 3 - 2, 16, 16);
            }
        }

        public void CalColItemOfst(int nOffset, int nIdx)
        {
            // An index at or past Count is silently ignored.
            if (nIdx < this.listRectColItem.Count)
            {
                // Rectangle is a struct, so the copy is shifted and written back to the list.
                Rectangle rtmp = this.listRectColItem[nIdx];
                rtmp.X += nOffset;
                this.listRectColItem[nIdx] = rtmp;
            }
        }

        public int GetColoumCount()
        {
            return this.listRectColItem.Count;
        }
    }
}
