using System;
using CyneDor.BaseForms;

namespace CyneDor
{
    // SKELETON (owner: manual input work)
    public class ManualInputFailForm : BaseLoginForm
    {
        public event EventHandler FailFormExperientClick;
        public event EventHandler BtnBackFailClick;
        public event EventHandler BtnCloseFailClick;
        public event EventHandler LANScanClick;
        public event EventHandler QRCodeClick;
    }
}
