/*
 * Holds one device card for the search page: the picture drawn on the card, the rectangle the page
 * assigns for layout, and a multi-item checkbox control that shows the device's type, serial
 * number and network address. The page builds each card from a slash-separated description string,
 * then sets the rectangle and places the checkbox while painting.
 */
using System;
using System.Drawing;
using CyneDor.Controls;

namespace CyneDor
{
    public class DeviceItem
    {
        public delegate void ItemHandle(object sender, System.EventArgs e); //定义委托
        public event ItemHandle CheckHandle = null;

        //设备信息
        public Rectangle m_rectDeciveItem;
        public System.Drawing.Image m_deviceImage;//设备图片
        /// <summary>
        /// Drawn size of the picture; the default constructor assumes 99 × 99, the other
        /// constructor takes the image's own size.
        /// </summary>
        public Size m_imageSize;

        //checkbox
        public DorderixCheckBoxMultiItem m_deviceCheckBox;
        
        //构造函数
        public DeviceItem()
        {
            m_rectDeciveItem = new Rectangle();
            m_deviceImage = null;
            m_imageSize = new Size(99, 99);
            m_deviceCheckBox = new DorderixCheckBoxMultiItem();
            InitDeviceCheckBox();
        }

        public DeviceItem(System.Drawing.Image image, string deviceName, bool active)
        {
            m_rectDeciveItem = new Rectangle();
            m_deviceImage = image;
            // The image must not be null, since its width and height are read here.
            m_imageSize = new Size(image.Width, image.Height);
            m_deviceCheckBox = new DorderixCheckBoxMultiItem();

            m_deviceCheckBox.ForTextKeyX = "类型";
            m_deviceCheckBox.ForTextKeyY = "序列号";
            m_deviceCheckBox.ForTextKeyZ = "网络地址";
            //已激活
            if (active)
            {
                // The status text color depends only on the active flag passed in: one color for
                // active devices, another for inactive ones.
                m_deviceCheckBox.StateForeColor = Color.FromArgb(101, 146, 255);
            }
            else
            {
                m_deviceCheckBox.StateForeColor = Color.FromArgb(255, 118, 112);
            }
            string[] strInfo = deviceName.Split(new char[] { '/' });
            if (strInfo.Length > 0)
            {              
                if (strInfo.Length == 4)
                {
                    m_deviceCheckBox.ForTextValueX = strInfo[1];
                    m_deviceCheckBox.ForTextValueY = strInfo[0];
                    m_deviceCheckBox.ForTextValueZ = strInfo[2];
                    m_deviceCheckBox.m_textAct = strInfo[3];
                }
                else if (strInfo.Length == 3)
                {
                    m_deviceCheckBox.ForTextValueX = strInfo[1];
                    m_deviceCheckBox.ForTextValueY = strInfo[0];
                    m_deviceCheckBox.ForTextValueZ = strInfo[2];
                }
            }
            InitDeviceCheckBox();
        }
                
        //初始化CheckBox
        public void InitDeviceCheckBox()
        {
            // Both constructors end here, so every card gets the same colors and the fixed 270 ×
            // 190 size; the page centers the checkbox under its card using that 270-pixel width.
            m_deviceCheckBox.RectBackColor = Color.FromArgb(242, 242, 242);//背景色
            m_deviceCheckBox.RectBorderBackColor = Color.FromArgb(111, 176, 253);//边框色
            m_deviceCheckBox.RectBorderMouseDownBackColor = Color.FromArgb(111, 176, 253);
            m_deviceCheckBox.RectBorderMouseOverBackColor = Color.FromArgb(111, 176, 253);
            m_deviceCheckBox.TextForeColor = Color.FromArgb(51, 51, 51);
            m_deviceCheckBox.TextMouseDownColor = Color.FromArgb(111, 176, 253);
            m_deviceCheckBox.TextMouseOverColor = Color.FromArgb(88, 133, 248);
            m_deviceCheckBox.RectMouseDownBackColor = Color.FromArgb(192, 255, 192);
            m_deviceCheckBox.RectMouseOverBackColor = Color.FromArgb(128, 255, 128);
            // The card is laid out for 270 × 190; Mono's font metrics differ from the 6 × 12 the
            // control's font scaling assumes, and scaled cards would overlap their neighbours.
            m_deviceCheckBox.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            m_deviceCheckBox.Size = new Size(270, 190);
            // Alpha 0 makes the control's own background fully transparent.
            m_deviceCheckBox.BackColor = Color.FromArgb(0, 192, 255, 192);

            m_deviceCheckBox.TextValueBackColor = System.Drawing.Color.LightGray;
        }
    }
}
