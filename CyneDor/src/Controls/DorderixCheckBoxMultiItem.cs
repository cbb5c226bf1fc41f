/*
 * Draws a custom check box: a small tick square near the top centre of the control and, below it,
 * up to four label and value rows painted as filled boxes. All drawing happens in OnPaint. It
 * reads shared fields (the mouse flags, the selected flag, the strings and the colours) that the
 * mouse handlers, SetCheck and the designer properties update before calling Refresh or
 * Invalidate. A press inside the tick square or the type box sets the pressed colours, and every
 * mouse-up flips m_bSelected. InitializeComponent wires the handlers, and OnLoad sizes the tick
 * square from the control width.
 */
namespace CyneDor.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class DorderixCheckBoxMultiItem : UserControl
	{
		/// <summary>
		/// Four placements of text against the tick square, numbered 0 to 3. In SetRectPosion only
		/// RectAboveText yields a square with a size.
		/// </summary>
		public enum TextAndRectRelation
		{
			RectAboveText=0,
			TextAboveRect=1,
			RectBeforeText=2,
			TextBeforeRect=3,
		}
        /// <summary>
        /// Stores the relation and queues a repaint. The placement itself is computed by
        /// SetRectPosion, which takes the relation as an argument.
        /// </summary>
        [System.ComponentModel.Category("文字的位置")]
        public TextAndRectRelation TextRectRelation
        {
            get
            {
                return m_textAndRectRelation;
            }
            set
            {
                this.m_textAndRectRelation = value;
                this.Invalidate();
            }
        }
		private CheckState m_checkState;
		public Rectangle m_rect;
		/// <summary>
		/// Tick square. The mouse handlers hit-test it and OnPaint outlines it; it stays empty
		/// until OnLoad or SetRectPosion sets it.
		/// </summary>
		public Rectangle m_rectSelect;
		/// <summary>
		/// The four value boxes are rebuilt on each paint that draws rows. m_rectTextType is also a
		/// mouse hit area, and Drawtext uses its Y as the top of its text.
		/// </summary>
		public Rectangle m_rectTextType;
		public Rectangle m_rectTextNo;
        public Rectangle m_rectTextIp ;
        public Rectangle m_rectTextAct;
        public TextAndRectRelation m_textAndRectRelation;
		/// <summary>
		/// The m_text* strings are values drawn inside the boxes, and the m_item* strings are
		/// labels drawn to the left of the boxes. The pairs are Type for X, No for Y, Ip for Z, and
		/// Act for the status row.
		/// </summary>
		public string m_textType = "";
		public string m_textNo = "";
        public string m_textIp = "";
        public string m_textAct = "";
		public string m_itemType = "";
		public string m_itemNo = "";
        public string m_itemIp = "";
        public string m_itemAct = "";
		/// <summary>
		/// Side of the tick square in pixels. It also sets the top of the first row at 2 * 13 = 26.
		/// </summary>
		public int m_nRectWidth = 13;
		/// <summary>
		/// Width in pixels past which Drawtext wraps text onto more lines.
		/// </summary>
		int m_nTextMaxWidth = 120;
		int m_nTextHeight = 0;
		/// <summary>
		/// Written by Drawtext: the measured width of a single line, or 120 once the text wraps.
		/// </summary>
		int m_nTextWidth = 0;
		/// <summary>
		/// True while the pointer is over the tick square or the type box.
		/// </summary>
		public bool m_bMouseMove = false;
		public bool m_bMouseDown = false;
		public bool m_bSelected = false;

        /// <summary>
        /// Label of the fourth row, whose box top is 2 * 13 + 96 = 122.
        /// </summary>
        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字单元键")]
        public string ForTextKeyX
        {
            get
            {
                return m_itemType;
            }
            set
            {
                this.m_itemType = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Value of the fourth row. Its box is also a hit area for hover and press.
        /// </summary>
        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字单元值")]
        public string ForTextValueX
        {
            get
            {
                return m_textType;
            }
            set
            {
                this.m_textType = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Label of the first row. Unless both this label and ForTextValueY are non-empty, OnPaint
        /// draws none of the four rows.
        /// </summary>
        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字单元键")]
        public string ForTextKeyY
        {
            get
            {
                return m_itemNo;
            }
            set
            {
                this.m_itemNo = value;
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字单元值")]
        public string ForTextValueY
        {
            get
            {
                return m_textNo;
            }
            set
            {
                this.m_textNo = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Label of the third row, at offset 64. The second row is the status row, whose label
        /// OnLoad sets.
        /// </summary>
        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字单元键")]
        public string ForTextKeyZ
        {
            get
            {
                return m_itemIp;
            }
            set
            {
                this.m_itemIp = value;
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字单元值")]
        public string ForTextValueZ
        {
            get
            {
                return m_textIp;
            }
            set
            {
                this.m_textIp = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Fill colour shared by all four value boxes.
        /// </summary>
        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字单元值的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "LightGray")]
        public Color TextValueBackColor
        {
            get { return _textBackColor; }
            set { _textBackColor = value; this.Invalidate(); }
        }
        /// <summary>
        /// Colour for every label and for the Type and Ip values. OnPaint swaps it for gray when
        /// the control is disabled.
        /// </summary>
        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字的颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "DimGray")]
        public Color TextForeColor
        {
            get { return _textForeColor; }
            set { _textForeColor = value; this.Invalidate(); }
        }
        /// <summary>
        /// Used only for the status row's value text, m_textAct.
        /// </summary>
        [System.ComponentModel.Category("文字")]
        [System.ComponentModel.Description("获得或设置文字的颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#4B4B4B")]
        public Color StateForeColor
        {
            get { return _stateForeColor; }
            set { _stateForeColor = value; this.Invalidate(); }
        }
        [System.ComponentModel.Category("边框背景颜色")]
        [System.ComponentModel.Description("获得或设置当鼠标经过控件时控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#4B4B4B")]
        public Color TextMouseDownColor
        {
            get { return _textMouseDownColor; }
            set { _textMouseDownColor = value; this.Invalidate(); }
        }
        [System.ComponentModel.Category("边框背景颜色")]
        [System.ComponentModel.Description("获得或设置当鼠标经过控件时控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#4B4B4B")]
        public Color TextMouseOverColor
        {
            get { return _textMouseOverColor; }
            set { _textMouseOverColor = value; this.Invalidate(); }
        }
        /// <summary>
        /// The hex defaults in the DefaultValue attributes match these initializers: #4B4B4B is
        /// 75,75,75, #6FB0FD is 111,176,253 and #1F6FBE is 31,111,190. This lets the designer skip
        /// serializing unchanged colours.
        /// </summary>
        private Color _rectBorderBackColor = Color.FromArgb(75, 75, 75);
        private Color _rectBorderMouseDownBackColor = Color.FromArgb(111, 176, 253);
        private Color _rectBorderMouseOverBackColor = Color.FromArgb(111, 176, 253);
        /// <summary>
        /// Outline of the tick square when the pointer is not over a hit area.
        /// </summary>
        [System.ComponentModel.Category("边框背景颜色")]
        [System.ComponentModel.Description("获得或设置控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#4B4B4B")]
        public Color RectBorderBackColor
        {
            get { return _rectBorderBackColor; }
            set { _rectBorderBackColor = value; this.Invalidate(); }
        }
        /// <summary>
        /// Outline used while the pointer is over a hit area with no button held.
        /// </summary>
        [System.ComponentModel.Category("边框背景颜色")]
        [System.ComponentModel.Description("获得或设置当鼠标经过控件时控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#6FB0FD")]
        public Color RectBorderMouseOverBackColor
        {
            get { return _rectBorderMouseOverBackColor; }
            set { _rectBorderMouseOverBackColor = value; this.Invalidate(); }
        }
        [System.ComponentModel.Category("边框背景颜色")]
        [System.ComponentModel.Description("获得或设置当鼠标经过控件时控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#6FB0FD")]
        public Color RectBorderMouseDownBackColor
        {
            get { return _rectBorderMouseDownBackColor; }
            set { _rectBorderMouseDownBackColor = value; this.Invalidate(); }
        }
        private Color _rectBackColor = Color.FromArgb(75, 75, 75);
        private Color _rectMouseDownBackColor = Color.FromArgb(31, 111, 190);
        private Color _rectMouseOverBackColor = Color.FromArgb(31, 111, 190);
        private Color _textForeColor = Color.DimGray;
        private Color _stateForeColor = Color.FromArgb(75,75,75);
        private Color _textMouseDownColor = Color.FromArgb(75,75,75);
        private Color _textMouseOverColor = Color.FromArgb(75,75,75);
        private Color _textBackColor = Color.LightGray;
        [System.ComponentModel.Category("方框背景颜色")]
        [System.ComponentModel.Description("获得或设置控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#4B4B4B")]
        public Color RectBackColor
        {
            get { return _rectBackColor; }
            set { _rectBackColor = value; this.Invalidate(); }
        }
        [System.ComponentModel.Category("方框背景颜色")]
        [System.ComponentModel.Description("获得或设置当鼠标经过控件时控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#1F6FBE")]
        public Color RectMouseOverBackColor
        {
            get { return _rectMouseOverBackColor; }
            set { _rectMouseOverBackColor = value; this.Invalidate(); }
        }
        [System.ComponentModel.Category("方框背景颜色")]
        [System.ComponentModel.Description("获得或设置当鼠标经过控件时控件的背景颜色")]
        [System.ComponentModel.DefaultValue(typeof(Color), "#1F6FBE")]
        public Color RectMouseDownBackColor
        {
            get { return _rectMouseDownBackColor; }
            set { _rectMouseDownBackColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Stays null unless something assigns it, in which case Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public DorderixCheckBoxMultiItem()
		{
			// UserPaint lets the Paint handler draw the control. OptimizedDoubleBuffer draws into
			// an off-screen buffer, so the Refresh on every mouse move does not flicker.
			// ResizeRedraw repaints after a resize.
			this.SetStyle(ControlStyles.UserPaint |
						  ControlStyles.ResizeRedraw |
						  ControlStyles.AllPaintingInWmPaint |
						  ControlStyles.OptimizedDoubleBuffer,
						  true);
			// Sets the default size and subscribes every handler. Without it, OnLoad and OnPaint
			// never run.
			InitializeComponent();
		}
		//文字与方框的位置
        public void SetRectPosion(TextAndRectRelation textRectRelation,int textWidth,int textHeight)
		{
			// Example of the centred square: for width 126, x = 126/2 - 13/2 = 63 - 6 = 57 and y =
			// 3. The other relations reset the square and the type box to empty rectangles, which
			// Contains never matches, so hover and press stop reacting until OnPaint rebuilds the
			// type box.
			if(textRectRelation==TextAndRectRelation.RectAboveText)
			{
				m_rectSelect = new Rectangle(this.Width/2-m_nRectWidth/2, 3, m_nRectWidth, m_nRectWidth);

			}
			else if(textRectRelation==TextAndRectRelation.TextAboveRect)
			{
				m_rectSelect = new Rectangle();
                m_rectTextType = new Rectangle();

			}
			else if(textRectRelation==TextAndRectRelation.TextBeforeRect)
			{
				m_rectSelect = new Rectangle();
                m_rectTextType = new Rectangle();
			}
			else if(textRectRelation==TextAndRectRelation.RectBeforeText)
			{
				m_rectSelect = new Rectangle();
                m_rectTextType = new Rectangle();
			}
           
		}

		/// <summary>
		/// Runs once on Load. It positions the tick square from the width at that moment, and a
		/// later resize does not move the square.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
            
			// The shown and read check state is m_bSelected; SetCheck and GetCheckState go through it.
			m_checkState = CheckState.Unchecked;
			m_rectSelect = new Rectangle(this.Width/2-m_nRectWidth/2, 3, m_nRectWidth, m_nRectWidth);
            // The status row's label is fixed here. Its value has no property and is set through
            // the public field m_textAct.
            m_itemAct = "状态";

		}



		private void OnPaint(object sender,System.Windows.Forms.PaintEventArgs e)
		{
			// The states are tried in order: hover without press, hover with press, disabled, and
			// otherwise normal. A press that drags off the hit areas (m_bMouseMove false,
			// m_bMouseDown true) falls through to the normal colours.
			Color borderBackcolor,backcolor,textForeColor,textVBackcolor; 
           Color rectFore = Color.FromArgb(255,255,255);
            textForeColor=TextForeColor;
            textVBackcolor = TextValueBackColor;
			// Both fonts are created on every paint and disposed at the end of the method.
			Font itemFont = new Font("微软雅黑",9);
			Font textFont = new Font("微软雅黑",9);
     
			if(m_bMouseMove && !m_bMouseDown&&this.Enabled)
			{
                borderBackcolor = RectBorderMouseOverBackColor;
                backcolor = RectMouseOverBackColor;
			}
			else if(m_bMouseMove && m_bMouseDown && this.Enabled)
			{
                borderBackcolor = RectBorderMouseDownBackColor;
                backcolor = RectMouseDownBackColor;
			}
            else if (!this.Enabled)
            {
                borderBackcolor = Color.Gray;
                backcolor = Color.Gray;
                textForeColor = Color.Gray;
            }
			else
			{
				borderBackcolor = RectBorderBackColor;
                backcolor = RectBackColor;
                textForeColor = TextForeColor;
			}
           
                // When the rows are skipped, the m_rectText* boxes keep the values from the last
                // paint that drew them, or stay empty.
                if (!string.IsNullOrEmpty(m_textNo) && !string.IsNullOrEmpty(m_itemNo))
                {
                    SizeF sizeno = TextRenderer.MeasureText(m_textNo, itemFont);
                    SizeF sizenoitem = TextRenderer.MeasureText(m_itemNo, itemFont);
                    int width = (int)sizeno.Width;
                    int height = (int)sizeno.Height;
                    int widthNo = (int)sizenoitem.Width;
                    int valueBoxWidth = 124;
                    int valueBoxHeight = 24;
                    // All four boxes share this x, taken from the No label width, so the boxes
                    // line up. For example, with Width 300 and a 40 px label: 150 + 20 - 62 + 5 =
                    // 113.
                    int valueBoxX = this.Width / 2 + widthNo / 2 - valueBoxWidth / 2+5;
                    m_rectTextNo = new Rectangle(valueBoxX, 2 * m_nRectWidth, valueBoxWidth, valueBoxHeight);
                    e.Graphics.FillRectangle(new SolidBrush(textVBackcolor), m_rectTextNo);
                    // Each label is right-aligned to end 10 px before its box (113 - 10 - 40 = 63
                    // in the example above). Each value starts 20 px inside the box, and both are
                    // 5 px below the box top.
                    e.Graphics.DrawString(m_itemNo, itemFont, new SolidBrush(textForeColor), new Point(valueBoxX-10-widthNo, 2 * m_nRectWidth + 5));
                    e.Graphics.DrawString(m_textNo, textFont, new SolidBrush(Color.FromArgb(101, 146, 255)), new Point(valueBoxX+20, 2 * m_nRectWidth + 5));

                    SizeF sizeAct = TextRenderer.MeasureText(m_itemAct, itemFont);
                    int widthAct = (int)sizeAct.Width;
                    // Rows are 32 px apart, a 24 px box plus an 8 px gap. They are drawn No, Act,
                    // Type, Ip, but the offsets 0, 32, 96 and 64 put Ip above Type on screen.
                    m_rectTextAct = new Rectangle(valueBoxX, 2 * m_nRectWidth+32, valueBoxWidth, valueBoxHeight);
                    e.Graphics.FillRectangle(new SolidBrush(textVBackcolor), m_rectTextAct);
                    e.Graphics.DrawString(m_itemAct, itemFont, new SolidBrush(textForeColor), new Point(valueBoxX - 10 - widthAct, 2 * m_nRectWidth + 32+5));
                    e.Graphics.DrawString(m_textAct, textFont, new SolidBrush(StateForeColor), new Point(valueBoxX + 20, 2 * m_nRectWidth + 32+5));

                    SizeF sizeType = TextRenderer.MeasureText(m_itemType, itemFont);
                    int widthType = (int)sizeType.Width;
                    // This box is also hit-tested by OnMouseMove and OnMouseDown.
                    m_rectTextType = new Rectangle(valueBoxX, 2 * m_nRectWidth + 96, valueBoxWidth, valueBoxHeight);
                    e.Graphics.FillRectangle(new SolidBrush(textVBackcolor), m_rectTextType);
                    e.Graphics.DrawString(m_itemType, itemFont, new SolidBrush(textForeColor), new Point(valueBoxX - 10 - widthType, 2 * m_nRectWidth + 96 + 5));
                    e.Graphics.DrawString(m_textType, textFont, new SolidBrush(textForeColor), new Point(valueBoxX+20, 2 * m_nRectWidth + 96+5));

                    SizeF sizeIp = TextRenderer.MeasureText(m_itemIp, itemFont);
                    int widthIp = (int)sizeIp.Width;
                    m_rectTextIp = new Rectangle(valueBoxX, 2 * m_nRectWidth + 64, valueBoxWidth, valueBoxHeight);
                    e.Graphics.FillRectangle(new SolidBrush(textVBackcolor), m_rectTextIp);
                    e.Graphics.DrawString(m_itemIp, itemFont, new SolidBrush(textForeColor), new Point(valueBoxX - 10 - widthIp, 2 * m_nRectWidth + 64 + 5));
                    e.Graphics.DrawString(m_textIp, textFont, new SolidBrush(textForeColor), new Point(valueBoxX+20, 2 * m_nRectWidth + 64+5));

                }




			// Antialiasing is set only here, so the rows above are drawn without it and the square
			// and tick are drawn with it.
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			e.Graphics.DrawRectangle(new Pen(borderBackcolor), m_rectSelect);

			// Two three-point polylines form the tick. With the square at (57,3,13,13), the points
			// are (60,9), (63,12) and (67,6), using integer division: 13*3/4 = 9.
			Point[] tickPoints = new Point[6];
			tickPoints[0]=new Point(m_rectSelect.X+3,m_rectSelect.Y+m_rectSelect.Height/2);
			tickPoints[1]=new Point(m_rectSelect.X+m_rectSelect.Width/2,m_rectSelect.Y+m_rectSelect.Height*3/4);
			tickPoints[2]=new Point(m_rectSelect.X+m_rectSelect.Width-3,m_rectSelect.Y+m_rectSelect.Height/4);

			// The second polyline is one pixel lower at its middle and right points, which
			// thickens the tick to two pixels.
			tickPoints[3]=new Point(m_rectSelect.X+3,m_rectSelect.Y+m_rectSelect.Height/2);
			tickPoints[4]=new Point(m_rectSelect.X+m_rectSelect.Width/2,m_rectSelect.Y+m_rectSelect.Height*3/4+1);
			tickPoints[5]=new Point(m_rectSelect.X+m_rectSelect.Width-3,m_rectSelect.Y+m_rectSelect.Height/4+1);
			// When selected, the square is filled with a fixed blue and the tick is drawn in
			// white. Otherwise the tick is drawn in the control's BackColor so that it blends into
			// the background.
			if(m_bSelected)
			{
                e.Graphics.DrawRectangle(new Pen(borderBackcolor), m_rectSelect);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(111, 176, 253)),m_rectSelect);
				e.Graphics.DrawLine(new Pen(rectFore),tickPoints[0],tickPoints[1]);
				e.Graphics.DrawLine(new Pen(rectFore),tickPoints[1],tickPoints[2]);

				e.Graphics.DrawLine(new Pen(rectFore),tickPoints[3],tickPoints[4]);
				e.Graphics.DrawLine(new Pen(rectFore),tickPoints[4],tickPoints[5]);
			}
			else
			{
				e.Graphics.DrawLine(new Pen(this.BackColor),tickPoints[0],tickPoints[1]);
				e.Graphics.DrawLine(new Pen(this.BackColor),tickPoints[1],tickPoints[2]);

				e.Graphics.DrawLine(new Pen(this.BackColor),tickPoints[3],tickPoints[4]);
				e.Graphics.DrawLine(new Pen(this.BackColor),tickPoints[4],tickPoints[5]);
			}
			itemFont.Dispose();
			textFont.Dispose();
		}

		/// <summary>
		/// Does nothing. The toggle happens in OnMouseUp.
		/// </summary>
		private void OnClick(object sender, EventArgs e)
		{



		}

		/// <summary>
		/// Refresh repaints at once on every move, even when the flag has not changed.
		/// </summary>
		private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(m_rectTextType.Contains(e.Location)||m_rectSelect.Contains(e.Location))
			{
				m_bMouseMove = true;
			}
			else
			{
				m_bMouseMove = false;
			}
			this.Refresh();
		}

		/// <summary>
		/// The pressed flag only selects colours in OnPaint and does not decide the toggle.
		/// </summary>
		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(m_rectTextType.Contains(e.Location)||m_rectSelect.Contains(e.Location))
			{
				m_bMouseDown = true;
			}
			else
			{
				m_bMouseDown = false;
			}
			this.Refresh();
		}

		/// <summary>
		/// Flips m_bSelected on each mouse-up the control receives, then repaints at once.
		/// </summary>
		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_bMouseDown = false;
			m_bSelected = !m_bSelected;
				
			this.Refresh();
		}



		/// <summary>
		/// 绘制文字
		/// </summary>
		/// <param name="e"></param>
		/// <param name="strText"></param>
		/// <returns>文字高度</returns>
		private int Drawtext(PaintEventArgs e,string strText,Color foreColor,bool bDraw)
		{
			// The method returns the summed line height. nUperHeigh holds the height of the last
			// full line drawn.
			int nRow = 0;
			int nUperHeigh = 0;
			int nLowerHeigh = 0;
			Font drawFont = new Font("微软雅黑",9);
					SizeF textSize = TextRenderer.MeasureText(strText,drawFont);
			string strTemp = strText;
			string tempdraw = "";
			int index = 0;
			// Text narrower than 120 px is drawn on one line, centred horizontally at the type
			// box's Y.
			if(textSize.Width<m_nTextMaxWidth)
			{
				if(bDraw)
				{
					e.Graphics.DrawString(strTemp,drawFont,new SolidBrush(foreColor),new Point(this.Width/2-(int)textSize.Width/2,m_rectTextType.Y));
				}
				nLowerHeigh = (int)(textSize.Height);
                m_nTextWidth = (int)textSize.Width;
			}
			else
			{
				// Each pass grows a line one character at a time until it measures at least 120
				// px.
				while(textSize.Width > m_nTextMaxWidth)
				{
					textSize = e.Graphics.MeasureString(tempdraw,drawFont);
					while(textSize.Width<m_nTextMaxWidth)
					{
						tempdraw = tempdraw+strText[index].ToString();
						textSize = e.Graphics.MeasureString(tempdraw,drawFont);
						index++;
					}
					// Remove(index-1) drops the character that pushed the line past the limit. If
					// the 11th character crosses 120 px, the line keeps the first 10.
					tempdraw = tempdraw.Remove(index-1);
					textSize = e.Graphics.MeasureString(tempdraw,drawFont);
					if(bDraw)
					{
						e.Graphics.DrawString(tempdraw,drawFont,new SolidBrush(foreColor),new Point(this.Width/2-(int)textSize.Width/2,m_rectTextType.Y+nLowerHeigh));
					}
					nUperHeigh = (int)(textSize.Height);
					// Replace strips the drawn piece from the remaining text, which is then
					// measured again for the loop test.
					strText = strText.Replace(tempdraw,"");
					textSize = e.Graphics.MeasureString(strText,drawFont);
					tempdraw = "";
					index = 0;
					nRow++;
					nLowerHeigh = nLowerHeigh+nUperHeigh;

				}
				if(bDraw)
				{
					// The remainder that fits goes below the lines already drawn.
					e.Graphics.DrawString(strText,drawFont,new SolidBrush(foreColor),new Point(this.Width/2-(int)textSize.Width/2,m_rectTextType.Y+nLowerHeigh));
				}
				// Adds the last full line's height again to account for the remainder's line.
				nLowerHeigh = nLowerHeigh+nUperHeigh;
                m_nTextWidth = m_nTextMaxWidth;
			}
			return nLowerHeigh;
		}

		/// <summary>
		/// Clears both flags so that the idle colours return once the pointer leaves.
		/// </summary>
		private void OnMouseLeave(object sender, System.EventArgs e)
		{
			m_bMouseDown = false;
			m_bMouseMove = false;
			this.Refresh();
		}

		/// <summary>
		/// Returns the previous state and repaints. Indeterminate shows as ticked.
		/// </summary>
		public CheckState SetCheck(CheckState sta)
		{
			// The previous state is read before the change, so it reflects m_bSelected and not
			// m_checkState.
			CheckState previousState = GetCheckState();
			this.m_checkState=sta;
			// Checked and Indeterminate both set the tick; only Unchecked clears it.
			this.m_bSelected = sta != CheckState.Unchecked;
			// Invalidate queues the repaint, whereas the mouse handlers repaint at once with
			// Refresh.
			this.Invalidate();
			return previousState;
		}

		/// <summary>
		/// Never returns Indeterminate: SetCheck(Indeterminate) is followed by a read of Checked.
		/// </summary>
		public CheckState GetCheckState()
		{
			// 点击和页面只改 m_bSelected, 状态由它得出
			return this.m_bSelected ? CheckState.Checked : CheckState.Unchecked;
		}

		/// <summary>
		/// Releases the container when disposing, then lets the base control release its handle.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the default size to 126 by 87 and hooks Load, Click, Paint and the mouse events to
		/// the private handlers, which run only through these subscriptions.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DorderixCheckBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DorderixCheckBox";
			this.Size = new System.Drawing.Size(126, 87);
			this.Load += new System.EventHandler(this.OnLoad);
			this.Click += new System.EventHandler(this.OnClick);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.ResumeLayout(false);

		}
	}
}
