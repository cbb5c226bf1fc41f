using System.Collections.Generic;
using System.Threading;

namespace CyneDor
{
    /// <summary>
    /// Background threads keyed by id. A finished thread is replaced when its id is added again;
    /// an id whose thread is alive is left as it is.
    /// </summary>
    static class ThreadManager
    {
        private static Dictionary<int, Thread> m_threads = new Dictionary<int, Thread>();
        private static readonly object m_lock = new object();
        public static volatile bool m_bForceStop = false;

        public static void AddNewthread(int nId, DorderixTask task)
        {
            lock (m_lock)
            {
                Thread thread;
                if (m_threads.TryGetValue(nId, out thread) && (thread.IsAlive || (thread.ThreadState & ThreadState.Unstarted) != 0))
                {
                    return;
                }
                thread = new Thread(() => task());
                thread.IsBackground = true;
                m_threads[nId] = thread;
            }
        }

        public static void StartThread(int nId)
        {
            lock (m_lock)
            {
                Thread thread;
                if (m_threads.TryGetValue(nId, out thread) && (thread.ThreadState & ThreadState.Unstarted) != 0)
                {
                    thread.Start();
                }
            }
        }

        /// <summary>结束该 id 的线程</summary>
        public static void CloseThread(int nId)
        {
            Thread thread;
            lock (m_lock)
            {
                if (!m_threads.TryGetValue(nId, out thread))
                {
                    return;
                }
                m_threads.Remove(nId);
            }
            if (thread.IsAlive && thread != Thread.CurrentThread)
            {
                thread.Abort();
            }
        }

        public static void SetThrForceStop(bool bStop)
        {
            m_bForceStop = bStop;
        }

        /// <summary>
        /// Forgets the finished threads; running ones go on, and the manager stays usable.
        /// </summary>
        public static void Dispose()
        {
            lock (m_lock)
            {
                List<int> ids = new List<int>(m_threads.Keys);
                foreach (int id in ids)
                {
                    if (!m_threads[id].IsAlive && (m_threads[id].ThreadState & ThreadState.Unstarted) == 0)
                    {
                        m_threads.Remove(id);
                    }
                }
            }
        }
    }
}
