using CyneDor.BaseForms;

namespace CyneDor
{
    // SKELETON (owner: main window work)
    public class DorderixBaseForm : BaseLoginForm
    {
    }
}
