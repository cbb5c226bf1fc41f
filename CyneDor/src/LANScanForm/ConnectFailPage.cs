namespace CyneDor.LANScanForm
{
    /// <summary>
    /// 局域网扫描的第 2 页(m_listForms[2]): 约 15 秒内未扫描到已激活设备时显示, 主窗口的"重新尝试"重新扫描。
    /// </summary>
    public class ConnectFailPage : ConnectSuccessPage
    {
        public ConnectFailPage()
        {
            this.labelTitle.Text = "扫描失败";
            this.labelTip.Text = "未在局域网中搜索到设备";
            this.label2.Text = "2.设备是否已经激活";
            this.label3.Text = "3.电脑与设备是否在同一局域网";
            this.Name = "ConnectFailPage";
            this.Text = "ConnectFailPage";
        }
    }
}
