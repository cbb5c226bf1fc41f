/*
 * Shows the devices found by the SADP search as a horizontally paged row of up to three cards, and
 * reports which card the user picked. Loading starts the search; the 50 ms timer polls the device
 * list, and once it is non-empty swaps the spinner for the list controls and builds cards through
 * AddAllDeviceItem, AddDeviceItem and UpdateAllDeviceRect. Painting draws the visible page,
 * attaches and positions those cards' checkboxes and hides the rest. The active flag filters which
 * devices become cards, so it must be set before cards are built. Rescanning or closing stops the
 * search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CefSharp;
using CyneDor.Controls;
using System.Drawing.Drawing2D;
using Size = System.Drawing.Size;
using CyneDor.Properties;

namespace CyneDor
{
    public partial class DeviceSearchPage : System.Windows.Forms.Form
    {
        /// <summary>
        /// Horizontal step between card columns in pixels; set in OnLoad and used by both rectangle
        /// updates.
        /// </summary>
        public int m_nDeviceItemWidth;
        public int m_nDeviceItemHeight;
        /// <summary>
        /// Cards shown per page, 0 to 3; UpdateAllDeviceRect sets it to the card count capped at 3.
        /// </summary>
        public int m_nColoumCount;
        /// <summary>
        /// Index of the first visible card; the arrow handlers move it by one page.
        /// </summary>
        public int m_nCurrentIndex;
        /// <summary>
        /// List position of the card found selected by GetCheckedDevice; -1 until one is found.
        /// </summary>
        private int m_nSelectDevice = -1;
        /// <summary>
        /// Chooses active or inactive devices; read when filtering the search results, when asking
        /// the search for a device by index, and when coloring new cards.
        /// </summary>
        private bool m_bActive = false;
        private bool m_bCheckDevice;

        private System.Collections.Generic.List<DeviceItem> m_listDeviceItems = new List<DeviceItem>();

        public DeviceSearchPage()
        {
            this.DoubleBuffered = true;
            InitializeComponent();
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
            // Resets paging and hides the arrows and list labels so only the spinner shows until
            // the timer finds devices, then starts the search.
            m_nDeviceItemWidth = 270;
            m_nDeviceItemHeight = 390;
            m_nColoumCount = 1;
            m_nCurrentIndex = 0;
            m_bCheckDevice = false;
            btnLeftWard.Hide();
            btnRightWard.Hide();
            label1.Hide();
            label2.Hide();
            refreshDeviceLink.Hide();
            m_listDeviceItems.Clear();
            SadpApi.StartSearch();
        }

        public bool GetCheckedDevice(ref DeviceInfo deviceInfo)
        {
            // Scans all cards; if several are selected the last one wins. The card's list position
            // is passed as the index into the search's device list, so cards must stay in the
            // order they were added from it. When nothing is selected, deviceInfo is left as
            // passed and false is returned.
            bool bRet = false;
            for (int i=0; i<m_listDeviceItems.Count; i++)
            {
                if (m_listDeviceItems[i].m_deviceCheckBox.m_bSelected)
                {
                    bRet = true;
                    deviceInfo = SadpApi.GetActiveDeviceByIndex(i, m_bActive);
                    m_nSelectDevice = i;
                }
            }
            return bRet;
        }

        public bool GetScanDevice(bool bActive)
        {
            // True when the search reports at least one device with the given activation state,
            // whatever cards currently exist.
            bool bRet = false;
            if (SadpApi.GetActiveDeviceList(bActive).Count > 0 )
            {
                bRet = true;
            }
            return bRet;
        }

        public int GetSelectDeviceIndex()
        {
            return m_nSelectDevice;
        }
        public int GetSearchDeviceCount()
        {
            return m_listDeviceItems.Count;
        }
        public void SetActiveFlag(bool bActive)
        {
            m_bActive = bActive;
        }

        public void AddDeviceItem(System.Drawing.Image deviceImage, string deviceName)
        {
            // The checkbox gets a zero-based name, so the first card's is CheckBox0, while the log
            // line counts from 1. The card is neither laid out nor attached here;
            // UpdateAllDeviceRect and painting do that.
            m_listDeviceItems.Add(new DeviceItem(deviceImage, deviceName,m_bActive));
            int nIndex = m_listDeviceItems.Count;
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "扫描加入设备第"+ nIndex +"台" + "########  " + deviceName);
            m_listDeviceItems[nIndex - 1].m_deviceCheckBox.Name = "CheckBox" + (nIndex - 1).ToString();
            m_listDeviceItems[nIndex - 1].m_deviceCheckBox.MouseClick += OnCheckBoxMouseClick;
        }

        //重绘
        private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;      
            // Nothing is drawn while the list is empty, leaving the spinner and label as the only
            // content.
            if (m_listDeviceItems.Count > 0)
            {              
                // Left is enabled once past the first card; right while more than one page remains
                // after the current index.
                if (m_nCurrentIndex > 0)
                {
                    btnLeftWard.Enabled = true;
                }
                else
                {
                    btnLeftWard.Enabled = false;
                }
                if (m_nCurrentIndex < (m_listDeviceItems.Count - m_nColoumCount))
                {
                    btnRightWard.Enabled = true;
                }
                else
                {
                    btnRightWard.Enabled = false;
                }
                e.Graphics.Clear(System.Drawing.Color.White);
                // End of the visible page, clamped to the list. Example with 5 cards and 3
                // columns: index 0 shows cards 0–2, index 3 shows cards 3 and 4.
                int nEndIndex = ((m_listDeviceItems.Count - m_nCurrentIndex) < m_nColoumCount) ? m_listDeviceItems.Count : (m_nColoumCount + m_nCurrentIndex);
                for (int i = m_nCurrentIndex; i < nEndIndex; ++i)
                {
                    DrawDeviceItem(e, m_listDeviceItems[i]);
                    m_listDeviceItems[i].m_deviceCheckBox.Show();
                }
                // Checkboxes are child controls, so those off the current page must be hidden or
                // they would stay on screen.
                for(int i = 0; i < m_listDeviceItems.Count; i++)
                {
                    if (i < m_nCurrentIndex || i >= nEndIndex)
                        m_listDeviceItems[i].m_deviceCheckBox.Hide();
                }
                string scanTip = "共搜索到" + m_listDeviceItems.Count.ToString() + "台设备";
                Font fontDefFont = new Font("微软雅黑", 9f);
                SizeF tipsSize = e.Graphics.MeasureString(scanTip, fontDefFont);
                // The count line is centered horizontally 30 pixels above the bottom edge; its
                // font is built and disposed on each paint.
                TextRenderer.DrawText(e.Graphics, scanTip, fontDefFont, new Point(this.Width / 2 - (int)tipsSize.Width / 2, this.Height - 30), System.Drawing.Color.FromArgb(0xff, 75, 75, 75));
                fontDefFont.Dispose();
            }
        }

        private void DrawDeviceItem(System.Windows.Forms.PaintEventArgs e, DeviceItem deviceItem)
        {
            // The picture is centered in the card rectangle 20 pixels below its top, and the
            // checkbox is centered 30 pixels below the picture. Example: rect X 55 and width 260
            // with a 99-wide picture put the picture at X 136 and the 270-wide checkbox at X 50.
            if (deviceItem.m_deviceImage != null)
            {
                e.Graphics.DrawImage(deviceItem.m_deviceImage, deviceItem.m_rectDeciveItem.X + deviceItem.m_rectDeciveItem.Width / 2 - deviceItem.m_imageSize.Width / 2, deviceItem.m_rectDeciveItem.Y + 20, deviceItem.m_imageSize.Width, deviceItem.m_imageSize.Height);                
            }
            deviceItem.m_deviceCheckBox.Location = new Point(deviceItem.m_rectDeciveItem.X + deviceItem.m_rectDeciveItem.Width / 2 - deviceItem.m_deviceCheckBox.Width / 2, deviceItem.m_rectDeciveItem.Y + deviceItem.m_imageSize.Height + 30);
            // The checkbox is attached while painting, not when the card is created.
            // ClearDeviceItem detaches it again. Mono lays the page out again on every Add, even of a
            // child already there, and the transparent link label repaints the page on layout, so
            // adding on every paint never ends; add only once.
            if (!this.Controls.Contains(deviceItem.m_deviceCheckBox))
            {
                this.Controls.Add(deviceItem.m_deviceCheckBox);
            }
        }

        //清除CheckBox
        private void ClearDeviceItem(DeviceItem deviceItem)
        {
            // Detaching first takes the control out of the page's child list before it is
            // disposed.
            this.Controls.Remove(deviceItem.m_deviceCheckBox);
            // 卡片随列表清除, 其控件不再使用
            deviceItem.m_deviceCheckBox.Dispose();
        }

        //更新设备CheckBox矩形
        private void UpdateAllDeviceRect()
        {
            //计算列数
            if (m_listDeviceItems.Count < 3)
            {
                // With no cards this becomes 0; the loop below then does not run, so the modulus
                // never sees zero.
                m_nColoumCount = m_listDeviceItems.Count;
            }
            else
            {
                m_nColoumCount = 3;
            }            
            // Every card shares Y 96; the height is also derived from the item width, giving 260 ×
            // 268.
            Rectangle deviceRect = new Rectangle(0, 96, m_nDeviceItemWidth - 10, m_nDeviceItemWidth - 2);
            for (int i = 0; i < m_listDeviceItems.Count; i++)
            {
                // Columns repeat every m_nColoumCount cards and the row is centered on the page.
                // Example: width 900 and 3 columns give a margin of (900 - 810) / 2 = 45, so cards
                // 0, 1, 2 sit at X 55, 325, 595 and card 3 reuses X 55 on the next page.
                deviceRect.X = m_nDeviceItemWidth * (i % m_nColoumCount) + 10 + (this.Width - m_nColoumCount * m_nDeviceItemWidth) / 2;
                m_listDeviceItems[i].m_rectDeciveItem = deviceRect;
            }
        }

        //更新新的CheckBox矩形
        private void UpdateDeviceRect(int nIndex)
        {
            // Same formula for one card; m_nColoumCount must be above zero here, since it is used
            // as a modulus.
            Rectangle deviceRect = new Rectangle(0, 96, m_nDeviceItemWidth - 10, m_nDeviceItemWidth - 2);
            deviceRect.X = m_nDeviceItemWidth * (nIndex % m_nColoumCount) + 10 + (this.Width - m_nColoumCount * m_nDeviceItemWidth) / 2;
            m_listDeviceItems[nIndex].m_rectDeciveItem = deviceRect;
        }

        //右切换
        private void OnBtnRightWardMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Advances a whole page while more than a page remains; otherwise jumps to the last
            // card. Example with 5 cards and 3 columns: 0 goes to 3, then 3 goes to 4.
            if (m_nCurrentIndex < (m_listDeviceItems.Count - m_nColoumCount))
            {
                m_nCurrentIndex = m_nCurrentIndex + m_nColoumCount;
            }
            else
            {
                m_nCurrentIndex = m_listDeviceItems.Count - 1;
                btnRightWard.Enabled = false;
            }
            // Refresh repaints at once, so the new page and arrow states show immediately.
            this.Refresh();
        }

        //左切换
        private void OnBtnLeftWardMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Steps back a page, clamping at 0. Example with 3 columns: index 4 goes to 1, index 1
            // goes to 0.
            if (m_nCurrentIndex >= m_nColoumCount)
            {
                m_nCurrentIndex = m_nCurrentIndex - m_nColoumCount;
            }
            else
            {
                m_nCurrentIndex = 0;
            }
            this.Refresh();
        }

        private void OnTickTimer(object sender, System.EventArgs e)
        {
            // Runs every 50 ms while the timer is enabled; each tick with a non-empty device list
            // shows the list controls, builds cards from GetNewDeviceList and repaints.
            if (SadpApi.GetActiveDeviceList(m_bActive).Count > 0)
            {
                searchSpinner.Hide();
                label.Hide();
                label1.Show();
                label2.Show();
                refreshDeviceLink.Show();
                label.Hide();
                btnLeftWard.Show();
                btnRightWard.Show();
                AddAllDeviceItem();
                this.Refresh();
            }
        }

        //重新扫描设备
        public void ReScanDevice()
        {
            //清楚之前的设备列表
            SadpApi.StopSearch();
            // Each checkbox is removed and disposed before the list is emptied, so no old controls
            // stay on the page.
            for (int i = 0; i < m_listDeviceItems.Count; i++)
            {
                ClearDeviceItem(m_listDeviceItems[i]);
            }
            m_listDeviceItems.Clear();
            m_nColoumCount = 1;
            m_nCurrentIndex = 0;
            m_bCheckDevice = false;
            btnLeftWard.Hide();
            btnRightWard.Hide();
            // Painting with an empty list draws nothing, clearing the old cards before the spinner
            // returns.
            this.Refresh();
            
            searchSpinner.Show();
            label.Show();
            label1.Hide();
            label2.Hide();
            refreshDeviceLink.Hide();
            // Only a successful restart is logged; on failure the spinner stays visible.
            if (SadpApi.StartSearch())
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "重启SADP成功########  ");
            }
        }

        //扫描结束后显示设备列表
        public void AddAllDeviceItem()
        {
            List<DeviceInfo> deviceList = new List<DeviceInfo>();
            deviceList = SadpApi.GetNewDeviceList();
            for (int i = 0; i < deviceList.Count; i++)
            {
                // Only devices whose activation state matches m_bActive become cards.
                if (m_bActive == deviceList[i].m_bActived)
                {
                    // Built in the serial/type/address/activation order that the DeviceItem
                    // constructor splits on slashes.
                    string strDeviceName = deviceList[i].m_strSerialNo + "/" + deviceList[i].m_strDeviceDesc
                    + "/" + deviceList[i].m_strIPv4Address + "/" + GetActiveStr(deviceList[i]);
                    System.Drawing.Image imDeviceImage;
                    // The picture is chosen by activation state, then by substrings of the
                    // description, with a default for any other description.
                    if (deviceList[i].m_bActived)
                    {
                        if (deviceList[i].m_strDeviceDesc.Contains("304"))
                        {
                            imDeviceImage = global::CyneDor.Properties.Resources.d_bl_hov;
                        }
                        else if (deviceList[i].m_strDeviceDesc.Contains("202"))
                        {
                            imDeviceImage = global::CyneDor.Properties.Resources.d_bl_hov1;
                        }
                        else imDeviceImage = global::CyneDor.Properties.Resources.d_bl_hov;
                    }
                    else
                    {
                        if (deviceList[i].m_strDeviceDesc.Contains("304"))
                        {
                            imDeviceImage = global::CyneDor.Properties.Resources.d_re_hov;
                        }
                        else if (deviceList[i].m_strDeviceDesc.Contains("202"))
                        {
                            imDeviceImage = global::CyneDor.Properties.Resources.d_re_hov1;
                        }
                        else imDeviceImage = global::CyneDor.Properties.Resources.d_re_hov;
                    }
                    AddDeviceItem(imDeviceImage, strDeviceName);
                }
            }
            // Columns and rectangles are recomputed for the whole list, so earlier cards move when
            // the count grows from 1 or 2.
            UpdateAllDeviceRect();
        }

        public string GetActiveStr(DeviceInfo dev)
        {
            // A null device gives an empty string.
            if (dev != null)
            {
                if (dev.m_bActived)
                {
                    return "已激活";
                }
                else
                {
                    return "未激活";
                }
            }
            return "";            
        }

        //单项选择CheckBox的选中
        public void OnCheckBoxMouseClick(object sender, System.EventArgs e)
        {
            DorderixCheckBoxMultiItem checkBoxMulti = sender as DorderixCheckBoxMultiItem;
            if (checkBoxMulti != null)
            {
                string strName = checkBoxMulti.Name;
                // When the clicked box reports selected, the others are left alone; otherwise
                // every card, the clicked one included, is cleared before repainting.
                if (checkBoxMulti.m_bSelected)
                {

                }
                else
                {
                    //只允许单项选择
                    for (int i = 0; i < m_listDeviceItems.Count; i++)
                    {
                        m_listDeviceItems[i].m_deviceCheckBox.m_bSelected = false;
                    }
                }
            }
            this.Refresh();
        }
        
        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        //关闭SADP
        private void OnClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Stops the search when the page closes, pairing with the start in OnLoad.
            SadpApi.StopSearch();
        }

        private void refreshDeviceLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            ReScanDevice();
        }
    }
} 
