/*
 * A TextBox for typing file names. It blocks nine characters and shows a tooltip listing them,
 * raises EnterPress on Enter, and hides itself when it loses focus. The tooltip is created on the
 * first blocked key, and disposed on the next ordinary key or when the control is disposed.
 */
using System;
using System.Windows.Forms;

namespace CyneDor
{
    public class DorderixEditBox : System.Windows.Forms.TextBox
    {
        public delegate void EnterHandle(object sender, EventArgs e);
        public event EnterHandle EnterPress;
        private ToolTip m_ToolTip;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if ('\\' == e.KeyChar || '/' == e.KeyChar || ':' == e.KeyChar || '?' == e.KeyChar || '*' == e.KeyChar
                || '"' == e.KeyChar || '<' == e.KeyChar || '>' == e.KeyChar || '|' == e.KeyChar)
            {
                if (null == m_ToolTip)
                {
                    m_ToolTip = new ToolTip();
                    m_ToolTip.AutomaticDelay = 500;
                    m_ToolTip.AutoPopDelay = 2500;
                }
                m_ToolTip.SetToolTip(this, "文件名不能包含下列任何字符:\r\n   \\ / : * ? \" < > |");
                // Marking the key handled keeps the character out of the text; the base handler is
                // skipped on this path.
                e.Handled = true;
            }
            else
            {
                // Enter raises EnterPress and still reaches the base handler, leaving any tooltip
                // in place.
                if ('\r' == e.KeyChar)
                {
                    if (EnterPress != null)
                    {
                        EnterPress(this, new EventArgs());
                    }
                }           
                else
                {
                    // Any other accepted key removes the warning tooltip, so it is rebuilt on the
                    // next blocked key.
                    if (null != m_ToolTip)
                    {
                        m_ToolTip.Dispose();
                        m_ToolTip = null;
                    }
                }
                base.OnKeyPress(e);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DorderixEditBox
            // 
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (null != m_ToolTip))
            {
                m_ToolTip.Dispose();
                m_ToolTip = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // The box hides on every focus loss, so callers must show it again before each edit.
            this.Hide();
            this.Visible = false;
        }
    }
}
