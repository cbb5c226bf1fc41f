/*
 * Lets a user pick an image file holding a QR code, reads its text with ZXing and falls back to a
 * second decoder, then splits the JSON-like text into key/value pairs. A login goes ahead only
 * when Bios, Version, Sn, UUid, Active and UUidType are all present and non-empty and the user
 * confirms. The scanned UUID goes into shared DataInfo state, and the device list captured at load
 * is then searched. A match logs in over that device's local IPv4 address; otherwise a remote
 * connection starts, timer1 polls it every second and timer2 gives up after a minute. Success,
 * timeout and the back button dispose the form and then raise an event, so a host must subscribe
 * for the form to go away.
 */
using CNPOPSOFT.Controls;
using CyneDor;
using CyneDor.BaseForms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using System.Web;

using ThoughtWorks.QRCode;
using ThoughtWorks.QRCode.Codec;
using ThoughtWorks.QRCode.Codec.Data;
using ThoughtWorks.QRCode.Codec.Util;
using System.Drawing.Imaging;
using CyneDor.Controls;

namespace CyneDor
{
    public class QRCodeScanForm : BaseLoginForm
    {
        public QRCodeScanForm()
        {
            InitializeComponent();
        }

        #region//数据成员
        /// <summary>
        /// Result handed out through GetDialogResult; it starts as Cancel and changes only through
        /// SetDialogResult, independently of the Form's own DialogResult property.
        /// </summary>
        DialogResult m_result = DialogResult.Cancel;

        /// <summary>
        /// Device the login uses. CheckSadpSearchRet replaces it with the matching SADP entry;
        /// otherwise it stays this default instance with only the scanned UUID set, and OnTimer
        /// later gives it a loopback address.
        /// </summary>
        public DeviceInfo m_deviceInfo = new DeviceInfo();
        /// <summary>
        /// Key/value pairs from the last parsed QR text; ParseString clears it on every call, so it
        /// reflects only the latest decode.
        /// </summary>
        private Dictionary<string, string> m_QRDeviceInfo = new Dictionary<string, string>();
        #endregion

        #region//事件列表
        /// <summary>
        /// Subscribers to these events get a fresh EventArgs. Back, connect and disconnect are
        /// raised after the form is disposed; BtnCloseClick comes from FormClosed instead.
        /// </summary>
        public delegate void AddDeviceEvent(object sender, EventArgs e);
        public event AddDeviceEvent BtnBackClick = null;
        public event AddDeviceEvent BtnCloseClick = null;
        public event AddDeviceEvent DeviceConnected = null;
        public event AddDeviceEvent DeviceUnConnected = null;
        #endregion

        /// <summary>
        /// The designer creates both timers enabled, so they are switched off here; polling must
        /// not start until a scan has chosen the remote path. The SADP device list is snapshotted
        /// once, at load.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            btnLogin.ForText = "添加设备";

            m_bRemotePass = false;
            timer1.Enabled = false;
            timer2.Enabled = false;
            btnLogin.Enabled = true;
            loadingCircle1.Hide();

            AddSadpSearchedDevice();
        }

        //添加设备
        private void OnAddDeviceClick(object sender, EventArgs e)
        {
            using OpenFileDialog openFile = new OpenFileDialog();
            // The second decoder runs only when ZXing yields an empty string.
            openFile.Title = "请选择二维码文件";
            openFile.Multiselect = false;
            openFile.Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png,*.gif,*.bmp,*.ico) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png;*.gif;*bmp;*ico";
            if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = openFile.FileName;
                string strContent = ZxingReadQRcode(path);
                if(string.IsNullOrEmpty(strContent))
                {
                    strContent = QRCodeDecode(path);
                }
                if (string.IsNullOrEmpty(strContent))
                {
                    DorderixMessageBox.ShowWarningMessageBox("无法识别二维码", "二维码扫描", DorderixMessageBoxButtons.OK);
                }
                else
                {
                    // Parsing replaces m_QRDeviceInfo, so the key checks below see only this
                    // scan's fields.
                    ParseString(strContent);

                    if (m_QRDeviceInfo.ContainsKey("Bios") && m_QRDeviceInfo.ContainsKey("Version")
                        && m_QRDeviceInfo.ContainsKey("Sn") && m_QRDeviceInfo.ContainsKey("UUid")
                        && m_QRDeviceInfo.ContainsKey("Active") && m_QRDeviceInfo.ContainsKey("UUidType"))
                    {
                        // A key can be present with an empty value: "Sn:" parses to Sn = "", which
                        // fails here and shows the no-device-info warning rather than the format
                        // warning.
                        if (!string.IsNullOrEmpty(m_QRDeviceInfo["Bios"]) && !string.IsNullOrEmpty(m_QRDeviceInfo["Version"])
                    && !string.IsNullOrEmpty(m_QRDeviceInfo["Sn"]) && !string.IsNullOrEmpty(m_QRDeviceInfo["UUid"])
                        && !string.IsNullOrEmpty(m_QRDeviceInfo["Active"]) && !string.IsNullOrEmpty(m_QRDeviceInfo["UUidType"]))
                        {
                            if (DorderixDialogResult.OK == DorderixMessageBox.ShowWarningMessageBox("二维码识别成功，是否登录?", "二维码扫描", DorderixMessageBoxButtons.OKCancel))
                            {
                                btnLogin.Enabled = false;
                                loadingCircle1.Show();
                                // Pumps pending messages so the disabled button and the spinner
                                // repaint before the blocking work below runs on the UI thread.
                                Application.DoEvents();
                                DataInfo.GetLoginDevice().m_strUID = m_QRDeviceInfo["UUid"];
                                DataInfo.g_strUUid = m_QRDeviceInfo["UUid"];
                                // CheckSadpSearchRet matches against g_strSn, so it must be
                                // assigned before that call.
                                DataInfo.g_strSn = m_QRDeviceInfo["Sn"];
                                m_deviceInfo.m_strUID = m_QRDeviceInfo["UUid"];
                                // A hit means the device was found on the local network;
                                // m_deviceInfo now holds that entry, and its IPv4 address becomes
                                // the server address.
                                if (CheckSadpSearchRet())
                                {
                                    ServerManage.Instance().m_strServerIP = m_deviceInfo.m_strIPv4Address;
                                    DataInfo.g_IsRemote = false;
                                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote18" + DataInfo.g_IsRemote.ToString());
                                    DataInfo.SetLoginDevice(m_deviceInfo);
                                    // The ini ends up with either a local IP or a remote UUID, and
                                    // the other entry is written empty.
                                    DataInfo.IniWriteIp("Location", "IP", m_deviceInfo.m_strIPv4Address);
                                    DataInfo.IniWriteIp("Remote", "UUID", "");
                                    DataInfo.IniWriteIp("Device", "SN", DataInfo.g_strSn);
                                    if (DeviceConnected != null)
                                    {
                                        // The form is disposed before subscribers are told; with
                                        // no subscriber the form stays open with its button
                                        // disabled.
                                        Dispose();
                                        DeviceConnected(this, new EventArgs());
                                    }
                                }
                                else//远程
                                {
                                    // timer1 polls the remote connection every second. timer2
                                    // fires after 60 seconds and abandons the attempt if OnTimer
                                    // has not set m_bRemotePass by then.
                                    timer1.Enabled = true;
                                    timer2.Enabled = true;

                                    DataInfo.g_IsRemote = true;
                                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote = true7");
                                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote19" + DataInfo.g_IsRemote.ToString());
                                    DataInfo.IniWriteIp("Location", "IP", "");
                                    DataInfo.IniWriteIp("Remote", "UUID", DataInfo.g_strUUid);
                                    DataInfo.IniWriteIp("Device", "SN", DataInfo.g_strSn);
                                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "设备登录6");
                                    // Starts the remote device-port connection for the scanned
                                    // UUID; OnTimer watches IsRemoteDevPortConnect and
                                    // IsOrbwebConnect for the outcome.
                                    DataInfo.StartRemoteDevPortConnect(DataInfo.GetLoginDevice().GetUUID());

                                }
                            }
                        }
                        else
                        {
                            DorderixMessageBox.ShowWarningMessageBox("未识别到设备信息.", "二维码扫描", DorderixMessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        // Reached when the ZXing text lacked one of the six keys: the second
                        // decoder's text is parsed and the same checks run again.
                        strContent = QRCodeDecode(path);

                        ParseString(strContent);

                        if (m_QRDeviceInfo.ContainsKey("Bios") && m_QRDeviceInfo.ContainsKey("Version")
                        && m_QRDeviceInfo.ContainsKey("Sn") && m_QRDeviceInfo.ContainsKey("UUid")
                        && m_QRDeviceInfo.ContainsKey("Active") && m_QRDeviceInfo.ContainsKey("UUidType"))
                        {
                            if (!string.IsNullOrEmpty(m_QRDeviceInfo["Bios"]) && !string.IsNullOrEmpty(m_QRDeviceInfo["Version"])
                        && !string.IsNullOrEmpty(m_QRDeviceInfo["Sn"]) && !string.IsNullOrEmpty(m_QRDeviceInfo["UUid"])
                            && !string.IsNullOrEmpty(m_QRDeviceInfo["Active"]) && !string.IsNullOrEmpty(m_QRDeviceInfo["UUidType"]))
                            {
                                if (DorderixDialogResult.OK == DorderixMessageBox.ShowWarningMessageBox("二维码识别成功，是否登录?", "二维码扫描", DorderixMessageBoxButtons.OKCancel))
                                {
                                    btnLogin.Enabled = false;
                                    loadingCircle1.Show();
                                    Application.DoEvents();
                                    DataInfo.GetLoginDevice().m_strUID = m_QRDeviceInfo["UUid"];
                                    DataInfo.g_strUUid = m_QRDeviceInfo["UUid"];
                                    m_deviceInfo.m_strUID = m_QRDeviceInfo["UUid"];
                                    if (CheckSadpSearchRet())
                                    {
                                        ServerManage.Instance().m_strServerIP = m_deviceInfo.m_strIPv4Address;
                                        DataInfo.g_IsRemote = false;
                                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote20" + DataInfo.g_IsRemote.ToString());
                                        DataInfo.SetLoginDevice(m_deviceInfo);
                                        DataInfo.IniWriteIp("Location", "IP", m_deviceInfo.m_strIPv4Address);
                                        DataInfo.IniWriteIp("Remote", "UUID", "");
                                        DataInfo.IniWriteIp("Device", "SN", m_deviceInfo.m_strSerialNo);
                                        if (DeviceConnected != null)
                                        {
                                            Dispose();
                                            DeviceConnected(this, new EventArgs());
                                        }
                                    }
                                    else//远程
                                    {
                                        timer1.Enabled = true;
                                        timer2.Enabled = true;

                                        DataInfo.g_IsRemote = true;
                                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote = true8");
                                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote21" + DataInfo.g_IsRemote.ToString());
                                        DataInfo.IniWriteIp("Location", "IP", "");
                                        DataInfo.IniWriteIp("Remote", "UUID", DataInfo.g_strUUid);
                                        DataInfo.IniWriteIp("Device", "SN", DataInfo.g_strSn);
                                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "设备登录7");
                                        DataInfo.StartRemoteDevPortConnect(DataInfo.GetLoginDevice().GetUUID());
                                    }
                                }
                            }
                            else
                            {
                                DorderixMessageBox.ShowWarningMessageBox("未识别到设备信息.", "二维码扫描", DorderixMessageBoxButtons.OK);
                            }
                        }
                        else
                        {
                            // Shown when neither decoder's text yields all six keys.
                            DorderixMessageBox.ShowWarningMessageBox("二维码格式不正确!", "二维码扫描", DorderixMessageBoxButtons.OK);
                        }
                    }
                }
            }
        }

        //重新赋值搜索到的设备列表
        public void AddSadpSearchedDevice()
        {
            // Copies the current SADP list into a new list, so devices added to the source
            // afterwards are not seen until this runs again.
            m_listSadpDevice = new List<DeviceInfo>(SadpApi.GetDeviceList());
        }

        //判断该序列号是否搜索到该设备
        public bool CheckSadpSearchRet()
        {
            // Compares g_strSn with each device's UUID, IPv4 address, serial number and
            // "description/serial" form. The loop does not stop at a hit, so with several matches
            // the last one ends up in m_deviceInfo. An empty list returns false and leaves
            // m_deviceInfo untouched.
            bool ret = false;
            string strKey = DataInfo.g_strSn;
            for (int i = 0; i < m_listSadpDevice.Count; i++)
            {
                if (strKey == m_listSadpDevice[i].GetUUID() || strKey == m_listSadpDevice[i].m_strIPv4Address || strKey == m_listSadpDevice[i].m_strSerialNo || strKey == m_listSadpDevice[i].m_strDeviceDesc + "/" + m_listSadpDevice[i].m_strSerialNo)
                {
                    ret = true;
                    m_deviceInfo = m_listSadpDevice[i];
                }
            }

            return ret;
        }

        public void SetDialogResult(DialogResult result)
        {
            m_result = result;
        }

        public DialogResult GetDialogResult()
        {
            return m_result;
        }
        #region//远程登录添加
        //远程登录添加
        List<DeviceInfo> m_listSadpDevice = new List<DeviceInfo>();
        /// <summary>
        /// Step counter for OnTimer's access-method negotiation: 0 to 5 while requesting, 6 to 9
        /// ready to fall back to OrbWeb, and 10 once OrbWeb has been started.
        /// </summary>
        int m_nRequestPortTime = 0;
        /// <summary>
        /// Set when a remote connection completes; timer2_Tick reads it to decide whether to tear
        /// everything down.
        /// </summary>
        bool m_bRemotePass = false;

        //定时器
        private void OnTimer(object sender, EventArgs e)
        {
            // Runs every second while timer1 is enabled. The OrbWeb connection is checked first,
            // so it wins on any tick where both paths are up; its address is the loopback host
            // plus the local HTTP port.
            if (DataInfo.IsOrbwebConnect())
            {
                ServerManage.Instance().m_strServerIP = "127.0.0.1:" + DataInfo.LocalHttpPort();
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "m_strServerIP5" + ServerManage.Instance().m_strServerIP);
                m_deviceInfo.m_strIPv4Address = "127.0.0.1:" + DataInfo.LocalHttpPort();
                DataInfo.SetLoginDevice(m_deviceInfo);
                m_bRemotePass = true;
                DataInfo.g_IsRemoteConnect = true;
                if (DeviceConnected != null)
                {
                    timer1.Enabled = false;
                    Dispose();
                    DeviceConnected(this, new EventArgs());
                }
            }
            else if (DataInfo.IsRemoteDevPortConnect())
            {

                ServerManage.Instance().m_strServerIP = "127.0.0.1:" + DataInfo.LocalDevPort();
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "m_strServerIP4" + ServerManage.Instance().m_strServerIP);
                m_deviceInfo.m_strIPv4Address = "127.0.0.1:" + DataInfo.LocalDevPort();
                // With no public address yet, one access-method request goes out per tick. Trace:
                // ticks at counter 0, 1, 2, 3, 4 and 5 each send a request and leave the counter
                // at 6. If g_IsAccessSend is already set, the counter jumps straight to 6.
                if (string.IsNullOrEmpty(DataInfo.GetAccessMethod().GetPubreaccessAddr()) && m_nRequestPortTime <= 5)
                {
                    if (DataInfo.g_IsAccessSend)
                    {
                        m_nRequestPortTime = 6;
                    }
                    else
                    {
                        RequestManager.RequestAccessMethod();
                        m_nRequestPortTime++;
                    }
                }
                else if (m_nRequestPortTime > 5 && m_nRequestPortTime < 10 && string.IsNullOrEmpty(DataInfo.GetAccessMethod().GetPubreaccessAddr()))
                {
                    // On the first tick after the requests, with still no public address, OrbWeb
                    // is started for the device and the counter is parked at 10.
                    DataInfo.StartOrbWeb(m_deviceInfo.GetUUID());
                    m_nRequestPortTime = 10;
                }
                else if (m_nRequestPortTime == 10)
                {
                    // At 10, every tick returns here, leaving the IsOrbwebConnect branch at the
                    // top to finish the login. Because this test comes before the final else, a
                    // public address that arrives after OrbWeb started is not used.
                    return;
                }
                else
                {
                    // A public address is known. The HTTPS mapped port is used when it is
                    // non-zero, otherwise the HTTP one, and g_bHttps records which. For example, a
                    // mapped HTTPS port of 8443 gives "<address>:8443".
                    if (DataInfo.GetAccessMethod().GetPortMapHttps() != 0)
                    {
                        ServerManage.Instance().m_strServerIP = DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttps();

                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "m_strServerIP2" + ServerManage.Instance().m_strServerIP);
                        DataInfo.SetLoginIp(DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttps());
                        DataInfo.g_bHttps = true;
                    }
                    else
                    {
                        ServerManage.Instance().m_strServerIP = DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttp();
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "m_strServerIP3" + ServerManage.Instance().m_strServerIP);
                        DataInfo.SetLoginIp(DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttp());
                        DataInfo.g_bHttps = false;
                    }
                    DataInfo.g_IsRemote = true;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote = true9");
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote22" + DataInfo.g_IsRemote.ToString());
                    // m_deviceInfo here is the default instance holding the scanned UUID and the
                    // loopback device-port address set above, not the public address.
                    DataInfo.SetLoginDevice(m_deviceInfo);
                    m_bRemotePass = true;
                    if (DeviceConnected != null)
                    {
                        // timer1 stops before Dispose so no later tick repeats the login; it keeps
                        // running when nobody subscribes to DeviceConnected.
                        timer1.Enabled = false;
                        Dispose();
                        DeviceConnected(this, new EventArgs());
                    }

                }

            }

        }


        //定时器
        private void timer2_Tick(object sender, EventArgs e)
        {
            //远程登录超时之后，断开连接
            if (m_bRemotePass == false)
            {
                // If no remote path succeeded by now, both timers stop, the shared remote flags
                // reset and OrbWeb closes before DeviceUnConnected is raised.
                timer1.Enabled = false;
                timer2.Enabled = false;
                DataInfo.g_IsRemoteConnect = false;
                DataInfo.g_IsAccessSend = false;
                DataInfo.CloseOrbWeb();
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "orbweb关闭");
                if (DeviceUnConnected != null)
                {
                    Dispose();
                    DeviceUnConnected(this, new EventArgs());
                }

            }
        }


        //使用Zxing进行解析二维码内容，成功返回二维码文本值，失败返回空
        //这个库支持多种格式的条码和二维码的生成，能帮助识别图片中的二维码和条码，但是该工具会加载整张图片进行判断，无法控制找而且无法指定区域进行识别
        static string ZxingReadQRcode(string filename)
        {
            //1 直接调用下列进行识别        
            ZXing.Result result = null;
            try {
                // The first pass decodes the whole image; a load or decode exception returns an
                // empty string at once, without trying the crop.
                ZXing.IBarcodeReader reader = new ZXing.BarcodeReader();

                using Bitmap img = new Bitmap(filename);
                result = reader.Decode(img);
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.ToString());
                return "";
            }

            if(result == null)
            {
                //2.将识别图片的部分截取后重新识别
                try
                {
                    ZXing.IBarcodeReader reader = new ZXing.BarcodeReader();
                    using Bitmap img = new Bitmap(filename);

                    //判断图片是否预期
                    float width = img.Width;
                    float height = img.Height;
                    // The ratio is height over width, so only portrait images close to 16:9 get
                    // the cropped retry. Example: 1080x1920 gives 1.7778, and the square starts at
                    // (302, 384) with side 475, each value truncated to int.
                    float ratio = height / width;
                    //高宽比以1.77为标准
                    if(ratio > 1.77 && ratio < 1.78 )
                    {
                        //截取边长为44%图宽的正方形区域，
                        //横向开始位置28%图宽,纵向开始位置为20%图高，
                        using Bitmap newImg = WinApi.img_tailor(img, new Rectangle((int)(0.28 * width), (int)(0.20 * height), (int)(0.44 * img.Width), (int)(0.44 * img.Width)));
                        result = reader.Decode(newImg);
                    }                                    
                }
                catch (System.Exception ex)
                {
                    Debug.WriteLine(ex.ToString());
                    return "";
                }
            }

            // An empty string, not null, signals failure, which matches the caller's IsNullOrEmpty
            // checks.
            return result == null ? "" : result.ToString();

        }


        /// <summary>
        /// 自定义扫描二维码程序
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string QRCodeDecode(string filename)
        {
            // Any exception while loading the bitmap is logged and turned into an empty string
            // rather than rethrown.
            String decoderContent = null;
            try
            {
                using Bitmap bitmap = new Bitmap(filename);
                if (bitmap == null) {
                    return null;
                }
                QRCodeDecoder decoder = new QRCodeDecoder();
                QRCodeImage image = new QRCodeBitmapImage(bitmap);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("###二维码扫描异常###: " + ex.Message);
                decoderContent = null;
            }

            return decoderContent == null ? "" : decoderContent.ToString();
        }

        //分离json字符串
        private void ParseString(string strQRContent)
        {
            // Turns JSON-like text into pairs by stripping braces, quotes and CRLF, then splitting
            // on ',' and ':'. Example: {"Sn":"A1","Active":"1"} becomes Sn:A1,Active:1, giving
            // Sn=A1 and Active=1. A segment that does not split into exactly two parts on ':' is
            // skipped, so a value containing ':' is lost. Nested objects are flattened because
            // every brace is removed.
            m_QRDeviceInfo.Clear();

            if (string.IsNullOrEmpty(strQRContent) == false)
            {
                strQRContent = strQRContent.Replace("{", "");
                strQRContent = strQRContent.Replace("}", "");
                strQRContent = strQRContent.Replace("\"", "");
                strQRContent = strQRContent.Replace("\r\n", "");

                string[] SplitString = strQRContent.Split(',');

                if (SplitString != null && SplitString.Length > 0)
                {
                    int i;

                    for (i = 0; i < SplitString.Length; i++)
                    {
                        if (string.IsNullOrEmpty(SplitString[i]))
                            continue;

                        strQRContent = SplitString[i];

                        var SplitSubString = strQRContent.Split(new char[] { ':' });

                        if (SplitSubString.Length != 2)
                            continue;

                        if (string.IsNullOrEmpty(SplitSubString[0]) == false && m_QRDeviceInfo.ContainsKey(SplitSubString[0]) == false)
                        {
                            // Keys and values are trimmed, so spaces around the ':' do not matter;
                            // an exactly repeated key keeps its last value.
                            m_QRDeviceInfo.Add(SplitSubString[0].Trim(), SplitSubString[1].Trim());
                        }
                        else
                        {
                            m_QRDeviceInfo[SplitSubString[0].Trim()] = SplitSubString[1].Trim();
                        }
                    }
                }
            }
        }
        #endregion
        private void QRCodeBackBtn_Click(object sender, EventArgs e)
        {

            // Clearing these shared flags lets a later scan run its remote negotiation without the
            // state left by this one.
            DataInfo.g_IsAccessSend = false;
            DataInfo.g_IsRemoteConnect = false;
            if (BtnBackClick != null)
            {
                Dispose();
                BtnBackClick(this, new EventArgs());
            }
        }
        private void QRCodeScanForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on a normal close. A modal Dispose unsubscribes this handler first, so that
            // path does not also raise BtnCloseClick.
            DataInfo.g_IsAccessSend = false;
            DataInfo.g_IsRemoteConnect = false;
            if (BtnCloseClick != null)
            {
                BtnCloseClick(this, new EventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // mono: 在自己的模态循环中销毁窗口, 该循环只等 WM_QUIT, 之后打开的对话框立即返回;
            // 故模态时改为关闭 (不触发本窗体的 FormClosed 事件, 同 Windows 上的 Dispose)
            if (disposing && Modal)
            {
                // Removing the handler keeps Close from raising BtnCloseClick on top of the event
                // the caller of Dispose is about to raise.
                this.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(this.QRCodeScanForm_FormClosed);
                Close();
                return;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Polls the remote connection every 1000 ms through OnTimer.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private DorderixButton QRCodeBackBtn;
        private System.Windows.Forms.Label label2;
        private DorderixButton btnLogin;
        /// <summary>
        /// Fires every 60000 ms to abandon an unfinished remote login.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        private LoadingCircle loadingCircle1;

        /// <summary>
        /// Wires btnLogin to OnAddDeviceClick, the back button to QRCodeBackBtn_Click, and both
        /// timers to their handlers. The Enabled = true set here on the timers is undone by OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QRCodeScanForm));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.QRCodeBackBtn = new DorderixButton();
            this.label2 = new System.Windows.Forms.Label();
            this.btnLogin = new DorderixButton();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.loadingCircle1 = new LoadingCircle();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.OnTimer);
            // 
            // QRCodeBackBtn
            // 
            this.QRCodeBackBtn.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.QRCodeBackBtn.BorderBackColor = System.Drawing.Color.White;
            this.QRCodeBackBtn.BorderBackColorLeft = System.Drawing.Color.White;
            this.QRCodeBackBtn.BorderMouseDownBackColor = System.Drawing.Color.White;
            this.QRCodeBackBtn.BorderMouseDownBackColorLeft = System.Drawing.Color.White;
            this.QRCodeBackBtn.BorderMouseOverBackColor = System.Drawing.Color.White;
            this.QRCodeBackBtn.BorderMouseOverBackColorLeft = System.Drawing.Color.White;
            this.QRCodeBackBtn.ButtonBackColor = System.Drawing.Color.White;
            this.QRCodeBackBtn.ButtonBackColorLeft = System.Drawing.Color.White;
            this.QRCodeBackBtn.ButtonbackImage = null;
            this.QRCodeBackBtn.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.QRCodeBackBtn.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.QRCodeBackBtn.ButtonMouseDownBackColor = System.Drawing.Color.White;
            this.QRCodeBackBtn.ButtonMouseDownBackColorLeft = System.Drawing.Color.White;
            this.QRCodeBackBtn.ButtonMouseDownImage = null;
            this.QRCodeBackBtn.ButtonMouseOverBackColor = System.Drawing.Color.White;
            this.QRCodeBackBtn.ButtonMouseOverBackColorLeft = System.Drawing.Color.White;
            this.QRCodeBackBtn.ButtonMouseOverImage = null;
            this.QRCodeBackBtn.EnableBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.QRCodeBackBtn.EnableBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.QRCodeBackBtn.EnableBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(155)))), ((int)(((byte)(155)))));
            this.QRCodeBackBtn.EnableBorderColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.QRCodeBackBtn.EnableForColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(155)))), ((int)(((byte)(155)))));
            this.QRCodeBackBtn.EnableImage = null;
            this.QRCodeBackBtn.Font = new System.Drawing.Font("SimSun", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.QRCodeBackBtn.ForBackColor = System.Drawing.Color.Gray;
            this.QRCodeBackBtn.ForMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.QRCodeBackBtn.ForMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.QRCodeBackBtn.ForText = "<";
            this.QRCodeBackBtn.ForTextPosition = new System.Drawing.Point(4, 5);
            this.QRCodeBackBtn.HasBorder = false;
            this.QRCodeBackBtn.Highlight = false;
            this.QRCodeBackBtn.IsChangingColor = false;
            this.QRCodeBackBtn.IsRoundRect = false;
            this.QRCodeBackBtn.Location = new System.Drawing.Point(10, 9);
            this.QRCodeBackBtn.Margin = new System.Windows.Forms.Padding(5);
            this.QRCodeBackBtn.Name = "QRCodeBackBtn";
            this.QRCodeBackBtn.Radius = 3;
            this.QRCodeBackBtn.Size = new System.Drawing.Size(28, 28);
            this.QRCodeBackBtn.TabIndex = 20;
            this.QRCodeBackBtn.Click += new System.EventHandler(this.QRCodeBackBtn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.label2.Location = new System.Drawing.Point(143, 95);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 21);
            this.label2.TabIndex = 21;
            this.label2.Text = "二维码添加";
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnLogin.BorderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLogin.BorderBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLogin.BorderMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLogin.BorderMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLogin.BorderMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLogin.BorderMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLogin.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLogin.ButtonBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLogin.ButtonbackImage = null;
            this.btnLogin.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.btnLogin.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.btnLogin.ButtonMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLogin.ButtonMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLogin.ButtonMouseDownImage = null;
            this.btnLogin.ButtonMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLogin.ButtonMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLogin.ButtonMouseOverImage = null;
            this.btnLogin.EnableBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLogin.EnableBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnLogin.EnableBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLogin.EnableBorderColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLogin.EnableForColor = System.Drawing.Color.White;
            this.btnLogin.EnableImage = null;
            this.btnLogin.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnLogin.ForBackColor = System.Drawing.Color.White;
            this.btnLogin.ForMouseDownBackColor = System.Drawing.Color.White;
            this.btnLogin.ForMouseOverBackColor = System.Drawing.Color.White;
            this.btnLogin.ForText = "添加设备";
            this.btnLogin.ForTextPosition = new System.Drawing.Point(134, 12);
            this.btnLogin.HasBorder = false;
            this.btnLogin.Highlight = false;
            this.btnLogin.IsChangingColor = false;
            this.btnLogin.IsRoundRect = false;
            this.btnLogin.Location = new System.Drawing.Point(20, 236);
            this.btnLogin.Margin = new System.Windows.Forms.Padding(5);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 3;
            this.btnLogin.Size = new System.Drawing.Size(343, 46);
            this.btnLogin.TabIndex = 22;
            this.btnLogin.Click += new System.EventHandler(this.OnAddDeviceClick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 60000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.Active = true;
            this.loadingCircle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.loadingCircle1.Color = System.Drawing.Color.White;
            this.loadingCircle1.ForeColor = System.Drawing.Color.White;
            this.loadingCircle1.InnerCircleRadius = 8;
            this.loadingCircle1.Location = new System.Drawing.Point(93, 246);
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 10;
            this.loadingCircle1.OuterCircleRadius = 10;
            this.loadingCircle1.RotationSpeed = 100;
            this.loadingCircle1.Size = new System.Drawing.Size(33, 25);
            this.loadingCircle1.SpokeThickness = 4;
            this.loadingCircle1.StylePreset = LoadingCircle.StylePresets.MacOSX;
            this.loadingCircle1.TabIndex = 28;
            this.loadingCircle1.Text = "loadingCircle1";
            // 
            // QRCodeScanForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(387, 458);
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.QRCodeBackBtn);
            this.Font = new System.Drawing.Font("Microsoft YaHei", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "QRCodeScanForm";
            this.Padding = new System.Windows.Forms.Padding(73, 95, 34, 32);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.QRCodeScanForm_FormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }

}
