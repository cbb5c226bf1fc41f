/*
 * Runs a dialog for adding a LAN device as a small state machine over three child pages in one
 * panel, with m_nPageIndex picking the state: 0 for searching and choosing a device, 1 after a
 * login probe fails or times out, and 2 after a scan finds nothing. A refresh timer polls the
 * search page and calls UpdateView, which sets the title, the button text and which links show for
 * the current state. The action button starts a login probe by navigating a hidden browser to the
 * chosen server, retries that probe, or goes back to scanning. The probe ends in
 * OnWebDocumentComplete, which closes the form when it sees a marker cookie, or in the 20-second
 * timer1 timeout. On close the result is reported through LanLoginSuccess or BtnCloseClick, while
 * the two links end the dialog early and raise their own events.
 */
#region 引用命名空间
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyneDor.Controls;
using CyneDor.BaseForms;
using CNPOPSOFT.Controls;
#endregion

namespace CyneDor.LANScanForm
{
    public partial class LANScanMainForm : LanScanBaseForm
    {
        #region 变量声明
        ///子页面对象
        private DeviceSearchPage m_deviceSearchPage;
        private ConnectSuccessPage m_connectSuccessPage;
        private ConnectFailPage m_connectFailPage;
        #endregion
        #region 声明
        /// <summary>
        ///  保存所有子窗体
        /// </summary>
        public List<Form> m_listForms = new List<Form>();
        /// <summary>
        /// Hosts all three pages. m_listForms keeps them in creation order, so a page's list
        /// position is its page index: 0 is the search page, 1 the success page and 2 the fail
        /// page.
        /// </summary>
        private System.Windows.Forms.Panel panelscan;
        /// <summary>
        /// Static, so the device chosen last is shared by every instance; GetCheckedDevice fills it
        /// by ref.
        /// </summary>
        public static DeviceInfo m_checkedDeviceInfo = new DeviceInfo();
        /// <summary>
        /// Per-form copy holding only the IP and serial number, which is passed to
        /// DataInfo.SetLoginDevice.
        /// </summary>
        public DeviceInfo m_deviceInfo = new DeviceInfo();
        private DorderixButton btnLastStep;
        /// <summary>
        /// Set true only by the cookie check, and only when LanLoginSuccess has a subscriber;
        /// timer1_Tick and FormClosed read it to tell success from timeout.
        /// </summary>
        private bool m_bIsSuc = false;
        public delegate void AddDeviceEvent(object sender, EventArgs e);
        public event AddDeviceEvent ManualInputClick = null;
        public event AddDeviceEvent QRCodeClick = null;
        public event AddDeviceEvent BtnCloseClick = null;
        public event AddDeviceEvent LanLoginSuccess = null;

        /// <summary>
        /// Current state, which is both the index into m_listForms and the branch chosen in
        /// OnBtnLastStepClick and UpdateView.
        /// </summary>
        private int m_nPageIndex = 0;
        private bool m_bDirectLogin = false;
        private bool m_bActiveSuccess = false;
        /// <summary>
        /// Passed to the search page at load and to every GetScanDevice poll, so a SetActiveFlag
        /// call after load reaches only the polls.
        /// </summary>
        private bool m_bActive = true;
        private string m_strPassword = "YOUR_PASSWORD"; //输入的密码
        private string m_strAcount = "admin";  //账号
        /// <summary>
        /// Counts timer2 ticks while on the search page, and is reset to 0 each time a scan check
        /// runs.
        /// </summary>
        private int m_nTickCount = 0;
        /// <summary>
        /// Together with m_bManualclick, keeps BtnCloseClick from firing on close when the dialog
        /// was left through a link.
        /// </summary>
        private bool m_bQRclick = false;
        private bool m_bManualclick = false;

        #endregion
        #region 构造函数

        public LANScanMainForm()
        {
            InitializeComponent();
        }
        #endregion

        #region 事件处理函数
        /// <summary>
        /// Resets state and rebuilds the pages on each load. The list is cleared first so that
        /// indices 0 to 2 stay aligned with the new pages.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            m_nPageIndex = 0;
            m_bActiveSuccess = false;
            m_bDirectLogin = false;
            btnLastStep.Enabled = true;
            btnLastStep.Hide();
            loadingCircle1.Hide();

            //创建所有子页面
            m_listForms.Clear();

            m_deviceSearchPage = new DeviceSearchPage();
            // A Form must have TopLevel false before it can be parented into a control. Dock Fill
            // lets each page cover the panel, so pages are switched by showing one and hiding
            // another.
            m_deviceSearchPage.TopLevel = false;
            m_deviceSearchPage.Parent = panelscan;
            m_deviceSearchPage.Dock = DockStyle.Fill;
            m_listForms.Add(m_deviceSearchPage);


            m_connectSuccessPage = new ConnectSuccessPage();
            m_connectSuccessPage.TopLevel = false;
            m_connectSuccessPage.Parent = panelscan;
            m_connectSuccessPage.Dock = DockStyle.Fill;

            m_listForms.Add(m_connectSuccessPage);


            m_connectFailPage = new ConnectFailPage();
            m_connectFailPage.TopLevel = false;
            m_connectFailPage.Parent = panelscan;
            m_connectFailPage.Dock = DockStyle.Fill;

            m_listForms.Add(m_connectFailPage);


            // Only the search page is shown here; the other pages stay hidden until a state change
            // shows them.
            if (null != m_deviceSearchPage)
            {
                m_deviceSearchPage.Show();
                m_deviceSearchPage.SetActiveFlag(m_bActive);
            }
            // The browser only probes for the login cookie, so it stays hidden; suppressing script
            // errors stops script error dialogs from appearing during the probe.
            webTest.Hide();
            webTest.DocumentCompleted += OnWebDocumentComplete;
            webTest.ScriptErrorsSuppressed = true;
        }

        /// <summary>
        /// An empty cookie fails at once: the timeout is stopped, the button re-enabled and state 1
        /// shown. A cookie with the marker counts as a login only if LanLoginSuccess has a
        /// subscriber; Close then runs FormClosed, which raises that event. Any other cookie
        /// changes nothing, so timer1 decides the outcome.
        /// </summary>
        private void OnWebDocumentComplete(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(webTest.Document.Cookie))
            {
                timer1.Enabled = false;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "WEB 无cookie返回");
                m_bIsSuc = false;
                btnLastStep.Enabled = true;
                loadingCircle1.Hide(); 
                m_listForms[0].Hide(); //搜索页隐藏
                m_nPageIndex = 1; //连接失败
                m_listForms[m_nPageIndex].Show();
            }
            else if (webTest.Document.Cookie.Contains("kodUserLanguage"))
            {

                if (null != LanLoginSuccess)
                {
                    m_bIsSuc = true;
                    loadingCircle1.Hide();
                    timer1.Enabled = false;
                    Close();
                }
            }
        }

        /// <summary>
        /// Stores the flag for later scan polls only.
        /// </summary>
        public void SetActiveFlag(bool bActive)
        {
            m_bActive = bActive;
        }
        //后一步按钮
        private void OnBtnLastStepClick(object sender, EventArgs e)
        {
            // Example: with a device found and checked, state 0 starts the probe. State 1 fetches
            // the same URL again, because the server IP set in state 0 is still held in
            // ServerManage. State 2 goes back to scanning.
            switch (m_nPageIndex)
            {
                case 0://搜索页面
                    // If no device is checked, nothing happens and the button stays enabled.
                    if (m_deviceSearchPage.GetCheckedDevice(ref m_checkedDeviceInfo))
                    {
                        // Disabling the button and starting timer1 together stops a second click
                        // from starting a parallel probe, and makes the probe end by timeout if no
                        // document arrives.
                        btnLastStep.Enabled = false;
                        timer1.Enabled = true;
                        loadingCircle1.Show();
                        // This must come before GetKodHomeUrl below, because the URL is built from
                        // ServerManage.
                        ServerManage.Instance().m_strServerIP = m_checkedDeviceInfo.m_strIPv4Address;
                        DataInfo.g_IsRemote = false;
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "添加设备" + ServerManage.Instance().m_strServerIP);
                        

                        m_deviceInfo.m_strIPv4Address = m_checkedDeviceInfo.m_strIPv4Address;
                        m_deviceInfo.m_strSerialNo = m_checkedDeviceInfo.m_strSerialNo;
                        //添加web导航的地址
                        webTest.Navigate(ServerManage.Instance().GetKodHomeUrl());
                        //将登陆设备成功的信息保存到数据中
                        DataInfo.SetLoginDevice(m_deviceInfo);
                        // These values are saved before the asynchronous probe has a result, so a
                        // failed probe still leaves them stored; the remote UUID is cleared.
                        DataInfo.IniWriteIp("Location", "IP", m_deviceInfo.m_strIPv4Address);
                        DataInfo.IniWriteIp("Remote", "UUID", "");
                        DataInfo.IniWriteIp("Device", "SN", m_deviceInfo.m_strSerialNo);

                    }

                    break;

                case 1://失败重试
                    timer1.Enabled = true;
                    btnLastStep.Enabled = false;
                    loadingCircle1.Show();
                    //添加web导航的地址
                    webTest.Navigate(ServerManage.Instance().GetKodHomeUrl());
                    DataInfo.g_IsRemote = false;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "GetKodHomeUrl()" + ServerManage.Instance().GetKodHomeUrl());
                    

                    break;
                case 2:
                    // The state must be 0 before the rescan so that timer2 polls the search page
                    // again; DoEvents lets the page switch paint first.
                    m_nPageIndex = 0;
                    m_listForms[m_nPageIndex].Show();
                    m_listForms[2].Hide();
                    Application.DoEvents();
                    //搜索设备重试
                    if (null != m_deviceSearchPage)
                    {
                        m_deviceSearchPage.ReScanDevice();
                    }
                    break;
            }
            //刷新界面
            UpdateView();
        }

        private void OnEventHandles(object sender, EventArgs e)
        {
        }
        #endregion
        #region 方法定义
        private void MsgResponse()
        {

        }

        //定时刷新
        private void OnTimerRefresh(object sender, EventArgs e)
        {
            // Scans are checked only in state 0, on every 150th tick. At the default WinForms
            // timer interval of 100 ms, that is about every 15 seconds. If GetScanDevice returns
            // false, the fail page replaces the search page in state 2. UpdateView runs on every
            // tick whatever the state.
            m_nTickCount++;

            if (null != m_deviceSearchPage && 0 == m_nPageIndex)
            {
                if ((m_nTickCount % 150) == 0)
                {
                    m_nTickCount = 0;
                    if (!m_deviceSearchPage.GetScanDevice(m_bActive))
                    {
                        m_listForms[m_nPageIndex].Hide();
                        m_nPageIndex = 2;
                        m_listForms[m_nPageIndex].Show();
                    }
                }
            }
            UpdateView();
        }

        /// <summary>
        /// In state 0 the button shows only once the search page counts at least one device; states
        /// 1 and 2 differ only in title. DoEvents and Refresh make the changes paint before
        /// returning.
        /// </summary>
        private void UpdateView()
        {
            switch (m_nPageIndex)
            {
                case 0:
                    if (m_deviceSearchPage != null)
                    {
                        if (m_deviceSearchPage.GetSearchDeviceCount() > 0)
                        {
                            this.Text = "添加设备";
                            btnLastStep.ForText = "添加设备";
                            btnLastStep.Show();
                            ipLinkLabel.Hide();
                            QRCodeLinkLabel.Hide();
                            Application.DoEvents();
                            loadingCircle1.Hide();

                        }
                        else if (m_deviceSearchPage.GetSearchDeviceCount() < 1)
                        {
                            this.Text = "局域网扫描";
                            btnLastStep.Hide();
                            ipLinkLabel.Hide();
                            QRCodeLinkLabel.Hide();
                            Application.DoEvents();
                            loadingCircle1.Hide();
                        }


                    }

                    break;
                case 1:
                    this.Text = "添加失败";
                    btnLastStep.Show();
                    btnLastStep.ForText = "重新尝试";
                    ipLinkLabel.Show();
                    QRCodeLinkLabel.Show();
                    loadingCircle1.Hide();
                    Application.DoEvents();
                    break;
                case 2:
                    this.Text = "扫描失败";
                    btnLastStep.Show();
                    btnLastStep.ForText = "重新尝试";
                    ipLinkLabel.Show();
                    QRCodeLinkLabel.Show();
                    loadingCircle1.Hide();
                    Application.DoEvents();
                    break;



            }
            this.Refresh();
        }

        #region 窗体事件
        /// <summary>
        /// Disposes the pages, then reports the result: LanLoginSuccess after a successful cookie
        /// check, otherwise BtnCloseClick unless a link was used, because those handlers already
        /// raised their own events.
        /// </summary>
        private void LANScanMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (null != m_deviceSearchPage)
            {
                m_deviceSearchPage.Dispose();
                m_deviceSearchPage = null;
            }

            if (null != m_connectSuccessPage)
            {
                m_connectSuccessPage.Dispose();
                m_connectSuccessPage = null;
            }

            if (null != m_connectFailPage)
            {
                m_connectFailPage.Dispose();
                m_connectFailPage = null;
            }
            // No base.Dispose() here: under Mono a modal loop whose form loses its handle inside
            // FormClosed never ends, so ShowDialog would not return and the start screen would stay
            // disabled. The caller of ShowDialog owns the closed form.
            if (m_bIsSuc)
            {
                // No null check is needed here: m_bIsSuc becomes true only when this event had a
                // subscriber.
                LanLoginSuccess(sender, new EventArgs()); 
            }
            else
            {
                if (!m_bQRclick&&!m_bManualclick)
                {
                    if (null != BtnCloseClick)
                    {
                        BtnCloseClick(sender, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the device scan on the search page if that page still exists.
        /// </summary>
        private void refreshDeviceLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (null != m_deviceSearchPage)
            {
                m_deviceSearchPage.ReScanDevice();
            }
        }

        private void QRCodeLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Setting the flag first keeps FormClosed from also raising BtnCloseClick.
            m_bQRclick = true;
            if (null != m_deviceSearchPage)
            {
                m_deviceSearchPage.Dispose();
                m_deviceSearchPage = null;
            }

            if (null != m_connectSuccessPage)
            {
                m_connectSuccessPage.Dispose();
                m_connectSuccessPage = null;
            }

            if (null != m_connectFailPage)
            {
                m_connectFailPage.Dispose();
                m_connectFailPage = null;
            }

            if (null != QRCodeClick)
            {
                // The form is closed only when QRCodeClick has a subscriber. Otherwise the pages
                // are disposed but the form stays open. Ended by DialogResult and hidden, not
                // disposed: under Mono the next dialog does not open from a disposed form, and a
                // dialog only hidden leaves the start screen disabled.
                DialogResult = DialogResult.OK;
                Hide();
                QRCodeClick(sender, new EventArgs());
            }
        }

        private void ipLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Works the same way as the QR handler, for manual IP entry.
            m_bManualclick = true;
            if (null != m_deviceSearchPage)
            {
                m_deviceSearchPage.Dispose();
                m_deviceSearchPage = null;
            }

            if (null != m_connectSuccessPage)
            {
                m_connectSuccessPage.Dispose();
                m_connectSuccessPage = null;
            }

            if (null != m_connectFailPage)
            {
                m_connectFailPage.Dispose();
                m_connectFailPage = null;
            }

            if (null != ManualInputClick)
            {
                // The form is closed only when ManualInputClick has a subscriber (ended, as above).
                DialogResult = DialogResult.OK;
                Hide();
                ManualInputClick(sender, new EventArgs());
            }
        }

       

        /// <summary>
        /// Timeout for the login probe, firing 20 seconds after it starts. If there is no success
        /// by then, it stops itself, re-enables the button and shows state 1. Exceptions are only
        /// logged, so the dialog stays open.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!m_bIsSuc)
                {
                    timer1.Enabled = false;
                    btnLastStep.Enabled = true;
                    loadingCircle1.Hide();
                    m_listForms[0].Hide(); //搜索页隐藏
                    m_nPageIndex = 1; //连接失败
                    m_listForms[m_nPageIndex].Show();
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
            }
        }


        #endregion
        #endregion
    }
}
