using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Windows.Forms;

namespace CyneDor
{
    class orbweb
    {
        private Process m_progOrbweb = null;

        #region 进程间通信
        MemoryMappedViewAccessor viewAccessor = null;
        MemoryMappedFile m_memFile = null;

        string m_strMapName = "";

        #region 进程间通信
        public bool InitMemMap()
        {
            bool bRet = false;
            try
            {
                // The map name comes from Exec, so this only succeeds once Exec has run and
                // created the map.
                using (MemoryMappedFile f = MemoryMappedFile.OpenExisting(this.m_strMapName))
                {
                    // The shared block is 35 four-byte ints (140 bytes). This class reads offset 0
                    // as the stop flag, offset 4 as the connection state and offset 8 as the
                    // mapped local port.
                    viewAccessor = f.CreateViewAccessor(0, 4 * 35);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "viewAccessor" + viewAccessor.ToString());

                    if (viewAccessor != null)
                    {
                        bRet = true;
                    }
                }
            }
            catch (System.Exception e)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "viewAccessor:" + e.ToString());
            }
            
            return bRet;
        }

        public void Stop()
        {
            if (viewAccessor != null)
            {
                try
                {
                    // Writes the int 1 to the stop flag at offset 0, which IsStop reads as
                    // stopped.
                    viewAccessor.Write(0, 1);
                }
                catch(System.Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                }
            }
        }

        //1:关闭 0:开启
        public bool IsStop()
        {
            // With no view, or on a read error, this reports stopped.
            bool bRet = true;
            if (viewAccessor != null)
            {
                try
                {
                    int nRet = viewAccessor.ReadInt32(0);
                    if (nRet == 1)
                    {
                        bRet = true;
                    }
                    else
                    {
                        bRet = false;
                    }
                }
                catch(System.Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                }
            }

            return bRet;
        }

        //获取穿透端口-
        public int LocalMapPort()
        {
            // Returns 0 when there is no view or the read fails.
            int nRet = 0;
            if (viewAccessor != null)
            {
                try
                {
                    nRet = viewAccessor.ReadInt32(8);
                }
                catch (System.Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                }
            }

            return nRet;
        }

        //0:未连接 1：正在连接 2:连接
        public bool IsAlive()
        {
            bool bRet = false;
            if (viewAccessor != null)
            {
                try
                {
                    // Only state 2 counts as connected. States 0 and 1 return false.
                    int nRet = viewAccessor.ReadInt32(4);
                    if (nRet == 2)
                    {
                        bRet = true;
                    }
                }
                catch (System.Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                }
            }

            return bRet;
        }
        //是否连接异常，立即重新连接
        public bool IsReconnect()
        {
            bool bRet = false;
            if (viewAccessor != null)
            {
                try
                {
                    int nRet = viewAccessor.ReadInt32(4);
                    // State 7 in the same field signals a failed connection that should be
                    // redialed at once.
                    if (nRet == 7)
                    {
                        bRet = true;
                    }
                }
                catch (System.Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                }
            }

            return bRet;
        }

        #endregion

        #region 启动进程
        public bool Exec(int nLocalPort, int nRemotePort, string strUID, string strMemMapName = "DorderixMemMap")
        {
            bool bRet = false;
            // The executable name is prefixed with the map name, so each map name runs its own
            // copy of the client.
            string strProcessName = Application.StartupPath + "\\orbweb\\" + strMemMapName + "orbweb.exe";
            this.m_strMapName = strMemMapName;
            
            if (File.Exists(strProcessName))
            {
                // A new client starts only when none was started or the previous one has exited,
                // so repeated calls never start a second instance.
                if (m_progOrbweb == null || m_progOrbweb.HasExited)
                {
                    // Without a UID nothing is started and the result is false.
                    if (!string.IsNullOrEmpty(strUID))
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal,"启动连接" + nLocalPort.ToString() + "  " +strMemMapName);
                        // mono 的命名共享内存不跨进程: 本端按文件建立共享块, 中继进程打开 orbweb\<map>.map
                        // (先删旧文件: mono 的 FileMode.Create 截断后不再扩展)
                        if (m_memFile == null)
                        {
                            string strMapFile = Path.Combine(Application.StartupPath, "orbweb", strMemMapName + ".map");
                            File.Delete(strMapFile);
                            m_memFile = MemoryMappedFile.CreateFromFile(strMapFile, FileMode.OpenOrCreate, strMemMapName, 4 * 35);
                        }
                        m_progOrbweb = new Process();
                        m_progOrbweb.StartInfo.FileName = strProcessName;
                        // The UID and map name are quoted because they are caller-supplied. The
                        // ports are ints and need no quoting.
                        m_progOrbweb.StartInfo.Arguments = "client " + nLocalPort + " " + QuoteArgument(strUID) + " " + nRemotePort + " rdz.orbwebsys.com " + QuoteArgument(strMemMapName);
                        m_progOrbweb.StartInfo.CreateNoWindow = true;
                        m_progOrbweb.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        bRet = m_progOrbweb.Start();
                    }
                }
                else
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "m_progOrbweb.HasExited:" + m_progOrbweb.HasExited.ToString());
                }
            }
            return bRet;
        }

        /// <summary>
        /// Quotes one argument so the child's command-line parser reads it back unchanged.
        /// Arguments that are empty or have no space, tab or quote pass through as they are.
        /// </summary>
        private static string QuoteArgument(string strArg)
        {
            if (string.IsNullOrEmpty(strArg) || strArg.IndexOfAny(new char[] { ' ', '\t', '"' }) < 0)
            {
                return strArg;
            }

            StringBuilder sb = new StringBuilder("\"");
            int nBackslashes = 0;
            foreach (char c in strArg)
            {
                if (c == '\\')
                {
                    nBackslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // Backslashes before a quote are doubled, and one more escapes the quote
                    // itself, so a"b becomes "a\"b".
                    sb.Append('\\', nBackslashes * 2 + 1);
                }
                else
                {
                    // Backslashes not followed by a quote stay literal and are copied once.
                    sb.Append('\\', nBackslashes);
                }
                nBackslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so they don't escape the closing quote; a\b c\
            // becomes "a\b c\\".
            sb.Append('\\', nBackslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
        #endregion

        #region 关闭进程

        public void CheckOrbwebIsAlive(string exename)
        {
            try
            {
                Process[] myProcesses = System.Diagnostics.Process.GetProcesses();
                foreach (Process myProcess in myProcesses)
                using (myProcess)   // 每个进程对象用完即释放
                {
                    // Matches the process name without its extension, ignoring case, and kills
                    // every match, not only the one this instance started.
                    if (myProcess.ProcessName.Equals(exename, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A process that cannot be killed (exited meanwhile, no rights) does not
                        // stop the others.
                        try
                        {
                            myProcess.Kill();
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "关闭进程:" + exename);
                        }
                        catch (Exception ex)
                        {
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "关闭进程异常:" + ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal,"关闭进程异常:"+ ex.ToString());
            }

            // Cleared even if killing failed, so the next Exec starts a fresh client.
            m_progOrbweb = null;

        }


        public void initorbweb()
        {
            m_progOrbweb=null;
        }


        public void closeexe()
        {
            // Nothing to end when no client was started here or it has already exited.
            if (m_progOrbweb != null && !m_progOrbweb.HasExited)
            {
                m_progOrbweb.Kill();
            }
        }
        #endregion

        #endregion
    }
}
