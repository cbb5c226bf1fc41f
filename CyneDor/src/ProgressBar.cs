/*
 * Plain public state for a progress bar: its rectangle, step, speed and a flag for whether one
 * exists, all empty, zero or false at construction.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyneDor
{
    public class ProgressBar
    {
        public Rectangle m_rectProgressBar;
        public int m_nStep;
        public int m_nSpeed;
        public bool m_bHasProBar;

        public ProgressBar()
        {
            m_rectProgressBar = new System.Drawing.Rectangle();
            m_nStep = 0;
            m_nSpeed = 0;
            m_bHasProBar = false;
        }
    }
}
