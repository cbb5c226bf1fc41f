using CyneDor.BaseForms;

namespace CyneDor.LANScanForm
{
    /// <summary>
    /// 局域网扫描窗口的基类: 与登录窗口相同的自绘标题栏(图标、标题、×关闭), ReSizable 控制右下角能否拖动改变大小。
    /// </summary>
    public class LanScanBaseForm : BaseLoginForm
    {
    }
}
