using System.Collections.Generic;
using System.Threading;

namespace CyneDor
{
    public delegate void DorderixTask();

    /// <summary>
    /// Owns one background thread that runs Run; subclasses loop over m_task until m_bStop.
    /// </summary>
    public class DorderixThread
    {
        protected List<DorderixTask> m_task = new List<DorderixTask>();
        protected volatile bool m_bStop = false;
        protected volatile bool m_bTaskDone = false;
        private Thread m_thread = null;

        public void AddTask(DorderixTask task)
        {
            m_task.Add(task);
        }

        public void Start()
        {
            m_bStop = false;
            m_bTaskDone = false;
            m_thread = new Thread(Run);
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        /// <summary>停止并等待线程结束</summary>
        public void Stop()
        {
            m_bStop = true;
            if (m_thread != null && m_thread != Thread.CurrentThread)
            {
                m_thread.Join(5000);
            }
        }

        protected virtual void Run()
        {
        }
    }
}
