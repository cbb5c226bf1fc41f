/*
 * Models a scroll bar as a value type: it lays out the buttons, track and thumb inside a window
 * and converts between thumb pixels and a 0–1 scroll ratio. bHScrollBar chooses the axis for every
 * method. The vertical bar docks to the right edge and the horizontal one to the bottom. Call
 * UpdateBtn first, after the bar's thickness is set, because the thumb-size setters scale
 * rectSliderArea. The shared state is nCurPos: dragging, button clicks and SetCurPos all pass it
 * through CheckPos before copying it into rectSlider.
 */
using System;
using System.Drawing;
using System.Linq;

namespace CyneDor
{
    public struct DorderixScrollBar
    {
        public Point pointPos;
        public int nWidth;
        public int nHeight;
        public Rectangle rectScrollArea;
        public int nSliderWidth;
        public int nSliderHeight;
        /// <summary>
        /// Thumb offset in pixels from the start of rectSliderArea along the active axis. CheckPos
        /// keeps it between 0 and the track length minus the thumb length.
        /// </summary>
        public int nCurPos;
        public Rectangle rectUpBtn;
        public Rectangle rectDownBtn;
        public Rectangle rectSlider;
        public Rectangle rectSliderArea;
        public Boolean bMouseHover;
        public Boolean bMouseDown;
        public Boolean bUpBtnHover;
        public Boolean bUpBtnDown;
        public Boolean bDownBtnHover;
        public Boolean bDownBtnDown;
        /// <summary>
        /// True lays the bar out horizontally along the bottom edge; false lays it out vertically
        /// along the right edge.
        /// </summary>
        public Boolean bHScrollBar;
        /// <summary>
        /// Last mouse point seen while dragging; UpdateSliderPos measures movement from here.
        /// </summary>
        public Point pointDown;
        //更新按钮位置
        public void UpdateBtn(int nWinWidth,int nWinHeight)
        {
            if (!bHScrollBar)
            {
                // Vertical layout, worked for a 200x300 window with nWidth 15 and nSliderWidth 9:
                // both buttons sit at x 187, the up button at y 1 and the down button at y 282.
                // The track is at x 189, y 17, and is 6 wide and 264 tall.
                nHeight = nWinHeight;
                pointPos = new Point(nWinWidth - nWidth, 1);
                rectUpBtn = new Rectangle(nWinWidth - (nWidth + nSliderWidth) / 2 - 1, 1, nSliderWidth, 16);
                rectDownBtn = new Rectangle(nWinWidth - (nWidth + nSliderWidth) / 2 - 1, nHeight - 16 - 2, nSliderWidth, 16);

                rectSliderArea = new Rectangle(nWinWidth - nWidth + 4, 17, nWidth - 9, nHeight - 34 - 2);
                // The thumb is placed from the stored nCurPos, so an existing offset survives a
                // resize. It is not clamped here; LimitSliderPos or a size setter does that.
                rectSlider = new Rectangle(rectSliderArea.X, rectSliderArea.Y + nCurPos, rectSliderArea.Width, nSliderHeight);
            }
            else
            {
                // Horizontal mirror: the bar spans the full window width with 16 px buttons at
                // both ends, and the track starts at x 17 and is 36 px shorter than the bar.
                nWidth = nWinWidth;
                pointPos = new Point(1, nWinHeight - nHeight);
                rectUpBtn = new Rectangle(1,nWinHeight - (nHeight + nSliderHeight) / 2 - 1, 16, nSliderHeight);
                rectDownBtn = new Rectangle(nWidth - 16 - 2, nWinHeight - (nHeight + nSliderHeight) / 2 - 1, 16, nSliderHeight);

                rectSliderArea = new Rectangle(17, nWinHeight - nHeight + 4, nWidth - 34 - 2, nHeight - 9);
                rectSlider = new Rectangle(rectSliderArea.X + nCurPos, rectSliderArea.Y, nSliderWidth, rectSliderArea.Height);
            }
        }
        //设置点击中的点
        public void SetPointDown(Point pDown)
        {
            pointDown = pDown;
        }
        //获取滚动条区域
        public Rectangle GetScrollArea()
        {
            return new Rectangle(pointPos.X,pointPos.Y,nWidth,nHeight);
        }
        //获取滑块值上下的区域
        public Rectangle GetUpOrLeftScrollArea()
        {
            if (!bHScrollBar)
            {
                // Strip between the bottom of the up button and the top of the thumb. For example,
                // a button ending at y 17 and a thumb at y 124 give a height of 107. The height is
                // 0 when the thumb is at the top.
                return new Rectangle(rectUpBtn.X, rectUpBtn.Y + rectUpBtn.Height, nWidth, rectSlider.Y - (rectUpBtn.Y + rectUpBtn.Height));
            }
            else
            {
                return new Rectangle(rectUpBtn.X+rectUpBtn.Width, rectUpBtn.Y, rectSlider.X - (rectUpBtn.X + rectUpBtn.Width), nHeight);
            }
        }
        public Rectangle GetDownOrRightScrollArea()
        {
            if (!bHScrollBar)
            {
                // Strip between the thumb's far edge and the down button, measured the same way
                // from the other side.
                return new Rectangle(rectUpBtn.X, rectSlider.Y + rectSlider.Height, nWidth, rectDownBtn.Y - (rectSlider.Y + rectSlider.Height));
            }
            else
            {
                return new Rectangle(rectSlider.X + rectSlider.Width, rectUpBtn.Y, rectDownBtn.X - (rectSlider.X + rectSlider.Width), nHeight);
            }
        }
        //设置滑块的高度
        public void SetSliderHeight(Single fRatio)
        {
            // fRatio is the visible fraction of the content. The thumb is never shorter than 10 px,
            // so it stays grabbable when that fraction is tiny.
            nSliderHeight = (int)(fRatio*rectSliderArea.Height);
            if (nSliderHeight < 10)
            {
                nSliderHeight = 10;
            }
            rectSlider = new Rectangle(rectSliderArea.X, rectSliderArea.Y + nCurPos, rectSliderArea.Width, nSliderHeight);
            // A taller thumb may now run past the track end, so the offset is clamped again.
            LimitSliderPos();
        }
        //设置滑块的宽度
        public void SetSliderWidth(Single fRatio)
        {
            // Width is the ratio times the track width with no lower limit; for example, 0.25 of a
            // 200 px track gives 50.
            nSliderWidth = (int)(fRatio * rectSliderArea.Width);
            rectSlider = new Rectangle(rectSliderArea.X + nCurPos, rectSliderArea.Y, nSliderWidth, rectSliderArea.Height);
            LimitSliderPos();
        }
        //更新滑动的位置
        public void UpdateSliderPos(Point pointDetla)
        {
            if (!bHScrollBar)
            {
                // Adds the movement since the previous point, clamps it, then makes this point the
                // new reference so the next call adds only further movement. SetPointDown must run
                // at mouse-down first. For example, pointDown.Y 100, mouse at 112 and nCurPos 30
                // give 42.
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
        public void LimitSliderPos()
        {
            if (!bHScrollBar)
            {
                nCurPos = CheckPos(nCurPos);
                rectSlider.Y = rectSliderArea.Y + nCurPos;                
            }
            else
            {
                nCurPos = CheckPos(nCurPos);
                rectSlider.X = rectSliderArea.X + nCurPos;                
            }
        }
        //获取滑块目前位置占[0,1]的比值
        public Single GetCurrentPos()
        {
            if (!bHScrollBar)
            {
                // The thumb exactly fills the track, so there is no travel to divide by.
                if ((rectSliderArea.Height - nSliderHeight) == 0)
                {
                    return 0.0f;
                }
                // For example, a thumb 107 px into a 264 px track with a 50 px thumb gives 107 /
                // 214 = 0.5.
                return (Single)(rectSlider.Y - rectSliderArea.Y) / (Single)(rectSliderArea.Height - nSliderHeight);
            }
            else
            {
                if ((rectSliderArea.Width - nSliderWidth) == 0)
                {
                    return 0.0f;
                }
                return (Single)(rectSlider.X - rectSliderArea.X) / (Single)(rectSliderArea.Width - nSliderWidth);
            }
        }
        //设置当前位置占[0,1]的比值
        public void SetCurPos(Single fRatio)
        {
            if (!bHScrollBar)
            {
                // fRatio is multiplied by the full track length, and CheckPos then pulls the
                // result back so the thumb's end stays inside the track.
                nCurPos = CheckPos((int)(rectSliderArea.Height * fRatio));
                rectSlider.Y = rectSliderArea.Y + nCurPos;
            }
            else
            {
                nCurPos = CheckPos((int)(rectSliderArea.Width * fRatio));
                rectSlider.X = rectSliderArea.X + nCurPos;
            }
        }
        //检索点位置
        public int CheckPos(int nPos)
        {
            if (!bHScrollBar)
            {
                // The upper bound is tested first. For example, with track Y 17, height 264
                // (Bottom 281) and a 50 px thumb, nPos 240 ends at 307 and is pulled back to 214.
                if (rectSliderArea.Y + nPos + nSliderHeight > rectSliderArea.Bottom)
                {
                    nPos = rectSliderArea.Bottom - rectSliderArea.Y - nSliderHeight;
                }
                else if (rectSliderArea.Y + nPos < rectSliderArea.Top)
                {
                    // Top equals Y, so the lower bound always comes out as offset 0.
                    nPos = rectSliderArea.Top - rectSliderArea.Y;
                }
            }
            else
            {
                if (rectSliderArea.X + nPos + nSliderWidth > rectSliderArea.Right)
                {
                    nPos = rectSliderArea.Right - rectSliderArea.X - nSliderWidth;
                }
                else if (rectSliderArea.X + nPos < rectSliderArea.Left)
                {
                    nPos = rectSliderArea.Left - rectSliderArea.X;
                }
            }
            return nPos;
        }
        //滚动条上的悬停
        public void BtnHovCheck(Point hovPoint)
        {
            // Both flags are recomputed on every call, so moving off a button clears its flag.
            if (rectUpBtn.Contains(hovPoint))
            {
                bUpBtnHover = true;
            }
            else
            {
                bUpBtnHover = false;
            }

            if (rectDownBtn.Contains(hovPoint))
            {
                bDownBtnHover = true;
            }
            else
            {
                bDownBtnHover = false;
            }
        }
        //滚动条上的按下
        public void BtnClkCheck(Point clkPoint)
        {            
            // Each hit moves the thumb 2 px toward the start. The up and down buttons are tested
            // independently, and their flags record which one was hit.
            if (rectUpBtn.Contains(clkPoint))
            {
                if (!bHScrollBar)
                {
                    nCurPos = CheckPos(nCurPos - 2);
                    rectSlider.Y = rectSliderArea.Y + nCurPos;
                }
                else
                {
                    nCurPos = CheckPos(nCurPos - 2);
                    rectSlider.X = rectSliderArea.X + nCurPos;
                }
                bUpBtnDown = true;
            }
            else
            {
                bUpBtnDown = false;
            }
            if (rectDownBtn.Contains(clkPoint))
            {
                if (!bHScrollBar)
                {
                    // Same 2 px step toward the end of the track, clamped by CheckPos.
                    nCurPos = CheckPos(nCurPos + 2);
                    rectSlider.Y = rectSliderArea.Y + nCurPos;
                }
                else
                {
                    nCurPos = CheckPos(nCurPos + 2);
                    rectSlider.X = rectSliderArea.X + nCurPos;
                }
                bDownBtnDown = true;
            }
            else
            {
                bDownBtnDown = false;
            }
        }
        //获取状态
        public Boolean GetBtnUpHov()
        {
            return bUpBtnHover;
        }
        public Boolean GetBtnDownHov()
        {
            return bDownBtnHover;
        }
        /// <summary>
        /// These report the result of the last BtnClkCheck; a flag stays true until a later call
        /// with a point outside that button.
        /// </summary>
        public Boolean GetBtnUpClk()
        {
            return bUpBtnDown;
        }
        public Boolean GetBtnDownClk()
        {
            return bDownBtnDown;
        }        
    }
}
