using System;
using CyneDor.BaseForms;

namespace CyneDor
{
    // SKELETON (owner: manual input work)
    public class ManualInputForm : BaseLoginForm
    {
        public event EventHandler ExperientClick;
        public event EventHandler ExperientFailClick;
        public event EventHandler BtnBackClick;
        public event EventHandler BtnCloseClick;
    }
}
