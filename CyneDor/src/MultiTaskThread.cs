/*
 * Runs each task in m_task in turn, sleeping 10 ms after each one, and repeats the pass until
 * m_bStop is set. An empty task list idles 100 ms per pass instead of spinning.
 */
using System.Threading;

namespace CyneDor
{
    public class MultiTaskThread : DorderixThread
    {
        protected override void Run()
        {
            if (m_task == null)
            {
                // A null task list ends the thread at once, and m_bTaskDone stays unset.
                m_bStop = true;
                return;   
            }
            while (!m_bStop)
            {
                foreach (DorderixTask task in m_task)
                {
                    task();
                    Thread.Sleep(10);
                }
                //任务数为0时等待
                if (m_task.Count == 0)
                {
                    Thread.Sleep(100);
                }     
            }
            m_bStop = true;
            m_bTaskDone = true; 
        }
    }
}
