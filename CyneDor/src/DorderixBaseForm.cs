using CyneDor.BaseForms;

namespace CyneDor
{
    /// <summary>
    /// 主窗口和自动备份窗口的基类: 用 BaseLoginForm 的自绘标题栏、关闭按钮、拖动和 ReSizable。
    /// </summary>
    public class DorderixBaseForm : BaseLoginForm
    {
    }
}
