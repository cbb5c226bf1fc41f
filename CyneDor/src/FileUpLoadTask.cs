/*
 * Uploads one local file to a backup destination as a task, keeping the task status and the
 * UploadFile's status in step at every change. InitFile binds an UploadFile and copies its source
 * path, destination, size and timestamp into the inherited task fields. FileTaskStart checks that
 * the source still exists, marks the task active and passes FileTaskRun to
 * RequestManager.FileUpLoad under the task ID. FileTaskRun sends the file in 10 MB chunks through
 * RequestManager.MakeUpLoadUrl, updating transmitted length, progress and speed after each one.
 * TransFileLenthZero sends a single POST request with nothing written to its body. In both paths a
 * logout ends the task as done, and failures go through Pause(true).
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography;

namespace CyneDor
{
    class FileUpLoadTask : FileTask
    {
        /// <summary>
        /// Stays null until InitFile is given an UploadFile. Pause, CheckFileReady and both upload
        /// paths read it without a null check, so InitFile must run first.
        /// </summary>
        private UploadFile m_file = null;

        public FileUpLoadTask()
        {
        }

        /// <summary>
        /// Returns false when file is not an UploadFile (the "as" cast gives null), when Invaild()
        /// is false, or when anything throws. In those cases the task fields are left unset. On
        /// success the task is in TASK_INIT and the file is in TRANS_INIT.
        /// </summary>
        public override Boolean InitFile(Int32 nTaskID, baseFile file)
        {

            Boolean bRet = false;
            try
            {
                m_file = file as UploadFile;
                if (m_file != null && m_file.Invaild())
                {
                    m_nTaskID = nTaskID;
                    m_file.SetTaskID(nTaskID);

                    m_taskStatus = TaskStatus.TASK_INIT;
                    m_strPath = m_file.FileFullPath();
                    m_strPathDest = m_file.GetDestPath();
                    m_fileStream = null;
                    m_nTotalSize = m_file.Size();
                    //获取时间戳
                    
                    m_strTimeStamp = m_file.GetTimeStamp();
                    m_bRecord = m_file.IsRecorded();
                    // Only when the file carries a timestamp is the task's current transmitted
                    // length pushed into the file's record. Otherwise the file's transmit length
                    // is not touched here.
                    if (!string.IsNullOrEmpty(m_strTimeStamp))
                    {
                        m_file.SetTransmitLength(m_nTransmitLen);
                    }
                    m_file.SetFileStatus(FileStatus.TRANS_INIT);
                    bRet = true;

                    return bRet;
                }
                else
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "File Not Exists! --- " + m_strPath);
                }
                bRet = false;
                return bRet;
            }
            catch (Exception e)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodInfo.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + MethodInfo.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + "Init Upload Exception " + e.Message);
                return bRet;
            }
        }

        /// <summary>
        /// Pause(true) is also the failure path used by the transfer loops. A task not yet
        /// started (INIT) or finished (DONE) is left as it is, and only a paused task resumes, so
        /// a resume never makes a RUNNING task that has no worker.
        /// </summary>
        public void Pause(Boolean bPause)
        {
            if (bPause)
            {
                if (m_taskStatus != TaskStatus.TASK_INIT && m_taskStatus != TaskStatus.TASK_DONE)
                {
                    m_taskStatus = TaskStatus.TASK_PAUSE;
                    m_file.SetFileStatus(FileStatus.TRANS_PAUSE);
                }
            }
            else
            {
                if (m_taskStatus == TaskStatus.TASK_PAUSE)
                {
                    m_taskStatus = TaskStatus.TASK_RUNNING;
                    m_file.SetFileStatus(FileStatus.TRANS_RUNNING);
                }
            }
        }

        public string GetFileName()
        {
            return Path.GetFileName(m_strPath);
        }

        /// <summary>
        /// Delegates to the bound UploadFile, so calling it before a successful InitFile
        /// dereferences a null field.
        /// </summary>
        public bool CheckFileReady()
        {
            return m_file.CheckFileReady();
        }

        /// <summary>
        /// Does nothing when no file is bound. Exceptions are only logged, so the task status stays
        /// as it was before the call.
        /// </summary>
        public override void FileTaskStart()
        {
            if (m_file != null)
            {
                try
                {
                    //判断文件是否存在
                    if (!File.Exists(m_strPath))
                    {
                        // The source is gone, so the task is closed as done rather than failed,
                        // and no upload is queued.
                        m_taskStatus = TaskStatus.TASK_DONE;
                        m_file.SetFileStatus(FileStatus.TRANS_DONE);
                        return;
                    }
                    FileInfo file=new FileInfo(m_strPath);
                   long fileSize=file.Length;
                   
                    //开始上传文件
                    m_taskStatus = TaskStatus.TASK_ACTIVE;
                    // The task goes to TASK_ACTIVE while the file returns to TRANS_INIT.
                    // FileTaskRun moves both to running once it actually starts.
                    m_file.SetFileStatus(FileStatus.TRANS_INIT);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "重新启动上传线程FileTaskRun");
                    // FileTaskRun is wrapped in a DorderixTask and handed over keyed by m_nTaskID.
                    // RequestManager decides when it runs.
                    RequestManager.FileUpLoad(m_nTaskID, new DorderixTask(FileTaskRun));

                }
                catch (Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodInfo.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + MethodInfo.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + e.Message);
                }
            }
        }

        /// <summary>
        /// Logs the same start message as FileTaskRun. A logged-out account ends the task as done
        /// before any request is built.
        /// </summary>
        public void TransFileLenthZero()
        {

            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "FileTaskRun启动");
            if (DataInfo.GetAccountStatus() != ACCOUNT_STATUS.LOGINOUT)
            {
                m_taskStatus = TaskStatus.TASK_RUNNING;
                m_file.SetFileStatus(FileStatus.TRANS_RUNNING);
                m_file.SetCheckState(false);
            }
            else
            {
                m_taskStatus = TaskStatus.TASK_DONE;
                m_file.SetFileStatus(FileStatus.TRANS_DONE);
                return;
            }
            // Any existing copy at the destination is deleted first, the same step FileTaskRun
            // takes.
            if (DataInfo.ExistBackUpFile(m_file.GetDestPath()))//备份文件夹文件已存在则先删除文件
            {
                DataInfo.DeleteFile(m_file.GetDestPath());
            }
            // Only the destination's directory, with backslashes turned into forward slashes, is
            // sent to build the URL. The file name comes from m_strPath.
            string lpDestPathFile = Path.GetDirectoryName(m_file.GetDestPath()).Replace("\\", "/");
            WorkCmd task = RequestManager.MakeUpLoadZeroFileUrl(lpDestPathFile, m_strPath);

            String strPath = task.strParam;

            FileInfo file = new FileInfo(m_strPath);
            long lFileLen = file.Length;


            HttpWebRequest request = null;
            HttpUtility.RequestMaker(ref request, strPath, false);

            // ContentLength is set to the local file's length, but the request stream below is
            // closed without writing any bytes. Write buffering is off, and the request times out
            // after 30 seconds.
            request.ContentLength = lFileLen;
            request.AllowWriteStreamBuffering = false;
            request.Timeout = 30000;
            request.Method = "POST";
            request.ContentType = "multipart/form-data;";
            try
            {
                // A failure to open the request stream pauses the task and returns before any
                // response is read.
                Stream oStream = request.GetRequestStream();
                oStream.Close();
            }
            catch (Exception e)
            {
                Pause(true);
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                return;
            }
            Int64 lTransLen = 0;          //上传长度
            Int64 lPacketLen = (1024 * 1024); //partition最大值
            // Login is checked again because time has passed since the first check. A logout now
            // closes the task as done without reading a response.
            if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
            {
                m_taskStatus = TaskStatus.TASK_DONE;
                m_file.SetFileStatus(FileStatus.TRANS_DONE);
            }
            else
            {
                // lTransLen starts at 0, so lRemain is the whole file length. The full length is
                // recorded as transmitted before the server has answered.
                Int64 lRemain = lFileLen - lTransLen;

                lTransLen += lRemain;
                m_nTransmitLen = lTransLen;              //传输长度记录
                m_file.SetTransmitLength(m_nTransmitLen);

                //从response中取出响应数据
                HttpWebResponse response = null;
                try
                {
                    // Any exception leaves response null. The cleanup below closes the inherited
                    // streams and aborts the request, then the null check pauses the task.
                    response = request.GetResponse() as HttpWebResponse;
                }
                catch (Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                    if (m_fileStream != null)
                    {
                        m_fileStream.Close();
                        m_fileStream = null;
                    }
                    if (m_HttpStream != null)
                    {
                        m_HttpStream.Close();
                        m_HttpStream = null;
                    }
                    if (request != null)
                    {
                        request.Abort();
                        request = null;
                    }
                }
                if (response == null)
                {
                    Pause(true);
                }
                else
                {
                    string strResult = String.Empty;
                    StreamReader reader = null;
                    reader = new StreamReader(response.GetResponseStream());
                    string ReString = reader.ReadToEnd();
                    reader.Close();
                    response.Close();

                    if (m_fileStream != null)
                    {
                        m_fileStream.Close();
                        m_fileStream = null;
                    }
                    if (m_HttpStream != null)
                    {
                        m_HttpStream.Close();
                        m_HttpStream = null;
                    }
                    if (request != null)
                    {
                        request.Abort();
                        request = null;
                    }
                    GC.Collect();

                    // The reply body is searched for the quoted "code" key. The comparisons below
                    // match the text "true" and "false" exactly.
                    string strCode = ParseManager.ParseKeyValue("\"code\"", ReString);

                    // The outcome is logged. Only a "true" code marks the task done; a failure or
                    // an unexpected reply leaves it paused, as a failed request does.
                    if (strCode == "true")//上传成功
                    {
                        string strInfo = ParseManager.ParseKeyValue("\"info\"", ReString);
                        System.Diagnostics.Debug.WriteLine("文件：" + strInfo);
                    }
                    else if (strCode == "false")
                    {
                        string info = ParseManager.ParseKeyValue("\"data\"", ReString);
                        System.Diagnostics.Debug.WriteLine("info:" + info);
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine("ERROR");
                    }
                    if (strCode != "true")
                    {
                        Pause(true);
                        return;
                    }

                    // Reached only when the code is "true".
                    m_taskStatus = TaskStatus.TASK_DONE;
                    m_file.SetFileStatus(FileStatus.TRANS_DONE);
                }
            }
        }


        //通过备份接口上传文件
        public override void FileTaskRun()
        {

            // Account state is checked once at start and again before every chunk, so a logout at
            // any point ends the task as done instead of paused.
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "FileTaskRun启动");
            if (DataInfo.GetAccountStatus() != ACCOUNT_STATUS.LOGINOUT)
            {
                m_taskStatus = TaskStatus.TASK_RUNNING;
                m_file.SetFileStatus(FileStatus.TRANS_RUNNING);
                m_file.SetCheckState(false);
            }
            else
            {
                m_taskStatus = TaskStatus.TASK_DONE;
                m_file.SetFileStatus(FileStatus.TRANS_DONE);
                return;
            }
            // Any existing copy at the destination is removed before the first chunk is sent.
            if (DataInfo.ExistBackUpFile(m_file.GetDestPath()))//备份文件夹文件已存在则先删除文件
            {
                DataInfo.DeleteFile(m_file.GetDestPath());
            }
            Int64 lChunks = 0;
            Int64 lChunk = 0;
            //系统路径

            string lpDestPath = m_file.GetDestPath();

            string lpDestPathFile = "";

            // A destination of 260 characters or more is logged and the task is marked done
            // without sending anything. The directory computed in that branch is not used
            // afterwards.
            if (lpDestPath.Length < 260)
            {
                lpDestPathFile = Path.GetDirectoryName(m_file.GetDestPath()).Replace("\\", "/");
            }
            else
            {
                int index = lpDestPath.LastIndexOf("/");
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "文件名太长，无法备份成功！DestPath：" + lpDestPath);
                if (index > 1)
                {
                    lpDestPathFile=lpDestPath.Substring(0, index - 1).Replace("\\", "/");
                }
                m_taskStatus = TaskStatus.TASK_DONE;
                return;
            }

            //文件名 
            String strFileName = string.Empty;
            // The existence check runs only for a non-empty path. A missing source closes the task
            // as done, as in FileTaskStart.
            if (!string.IsNullOrEmpty(m_strPath))
            {
                if (!File.Exists(m_strPath))
                {
                    m_taskStatus = TaskStatus.TASK_DONE;
                    m_file.SetFileStatus(FileStatus.TRANS_DONE);
                    return;
                }
            }
            strFileName = Path.GetFileName(m_strPath);

            FileInfo file = new FileInfo(m_strPath);
            long lFileLen = file.Length;
            // An empty file is created remotely with DataInfo.MkFile instead of being sent in
            // chunks. If that fails, the destination is deleted and the task is paused.
            if (lFileLen == 0)
            {
                if (DataInfo.MkFile(lpDestPathFile + "/" + strFileName))
                {
                    m_nProgress = 100;
                    m_taskStatus = TaskStatus.TASK_DONE;
                    m_file.SetFileStatus(FileStatus.TRANS_DONE);
                }
                else
                {
                    DataInfo.DeleteFile(m_file.GetDestPath());
                    Pause(true);
                }
                return;
            }

            FileStream fs = null;
            try
            {
                // The source is opened for reading only, so a read-only file or one another process
                // holds open for reading still uploads; a file locked against reading fails here
                // and the task pauses.
                fs = new FileStream(m_strPath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                Pause(true);
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                return;
            }

            Int64 lTransLen = 0;          //上传长度
            // Chunk size is 10 MB here, against the 1 MB declared in TransFileLenthZero.
            Int64 lPacketLen = (10 * 1024 * 1024); //partition最大值
            // Ceiling division. For a 25 MB file this gives (25 + 10 − 1) / 10 = 3 chunks of 10,
            // 10 and 5 MB. For exactly 20 MB it gives 2.
            lChunks = (lFileLen + lPacketLen - 1) / lPacketLen;
            Stopwatch watch = Stopwatch.StartNew();     //计算平均速度
            // Each pass sends one chunk, with its index in lChunk running from 0 to lChunks − 1.
            // lTransLen only grows after a chunk is accepted.
            while (lTransLen < lFileLen)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "正在上传 已传输lTransLen=" + lTransLen.ToString() + ",lFileLen=" + lFileLen.ToString());

                // The open FileStream is closed before returning, because no later step in this
                // method would close it.
                if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
                {
                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                    }
                    m_taskStatus = TaskStatus.TASK_DONE;
                    m_file.SetFileStatus(FileStatus.TRANS_DONE);
                    return;
                }

                // While paused, the loop keeps the stream and its read position and polls every
                // 100 ms. After Pause(false) sets RUNNING, it continues with the next unsent
                // chunk.
                if (m_taskStatus == TaskStatus.TASK_PAUSE)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "备份暂停 已传输lTransLen=" + lTransLen.ToString());
                    Thread.Sleep(100);
                    continue;
                }
                Int64 lRemain = lFileLen - lTransLen;
                // The comparison is strict, so a final piece of exactly 10 MB goes to the
                // last-chunk branch. With 20 MB, the first chunk goes here and the second goes
                // below.
                if (lRemain > lPacketLen)       //正常文件块
                {

                    //打包文件内部信息
                    byte[] resultData = new Byte[lPacketLen];

                    fs.Read(resultData, 0, (int)lPacketLen);

                    int exception_count = 0;
                    // The chunk is tried up to four times. The counter reaches 3 after three
                    // failures with 100 ms sleeps between them, and a fourth failure pauses the
                    // task.
                    while (!RequestManager.MakeUpLoadUrl(lpDestPathFile, strFileName, resultData, lFileLen, lChunks, lChunk))
                    {//多次尝试
                        if (exception_count == 3)
                        {
                            if (fs != null)
                            {
                                fs.Close();
                                fs = null;
                            }
                            Pause(true);
                            return;
                        }
                        exception_count++;
                        Thread.Sleep(100);
                    }
                    lChunk++;          //块编号
                    lTransLen += lPacketLen;    //传输长度
                    m_nTransmitLen = lTransLen;              //传输长度记录
                    m_file.SetTransmitLength(m_nTransmitLen);
                    // Progress is an integer percentage. After the first 10 MB chunk of a 25 MB
                    // file it reads 10 * 100 / 25 = 40.
                    m_nProgress = (int)(lTransLen * 100 / lFileLen);
                    // Bytes per second since the stopwatch started. Math.Max keeps the divisor at
                    // least 1 ms, so a very fast first chunk cannot divide by zero.
                    m_nSpeed = (int)(lTransLen * 1000 / Math.Max(1, watch.ElapsedMilliseconds));
                }
                else                        //文件块不是标准块的情况
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "正在上传最后一个分片 已传输lTransLen=" + lTransLen.ToString() + ",lFileLen=" + lFileLen.ToString());
                    // The buffer is sized to the remaining bytes, so the final chunk carries no
                    // padding.
                    byte[] resultData = new Byte[lRemain];

                    fs.Read(resultData, 0, (int)lRemain);

                    int exception_count = 0;
                    while (!RequestManager.MakeUpLoadUrl(lpDestPathFile, strFileName, resultData, lFileLen, lChunks, lChunk))
                    {//多次尝试

                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "正在上传中间分片 已传输lTransLen=lFileLen=" + lFileLen.ToString() + ",lChunks=" + lChunks.ToString() + ",lChunk=" + lChunk.ToString());

                        if (exception_count == 3)
                        {
                            if (fs != null)
                            {
                                fs.Close();
                                fs = null;
                            }
                            // A failed last chunk is left paused like a failed middle chunk, so
                            // the upload is not reported as done.
                            Pause(true);
                            return;
                        }
                        exception_count++;
                        Thread.Sleep(100);
                    }
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "正在上传中间分片1 已传输lTransLen=lFileLen=" + lFileLen.ToString() + ",lChunks=" + lChunks.ToString() + ",lChunk=" + lChunk.ToString());
                    lChunk++;          //块编号
                    // Adding lRemain makes lTransLen equal lFileLen, which ends the while loop and
                    // puts progress at 100.
                    lTransLen += lRemain;//分块长度          //传输长度
                    m_nTransmitLen = lTransLen;             //传输长度记录
                    m_file.SetTransmitLength(m_nTransmitLen);
                    m_nProgress = (int)(lTransLen * 100 / lFileLen);
                    m_nSpeed = (int)(lTransLen * 1000 / Math.Max(1, watch.ElapsedMilliseconds));
                }
            }
            // Reached only when every chunk has been accepted. The early returns above close the
            // stream themselves.
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
           

            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "分片传输完成lTransLen=" + lTransLen.ToString() + ",lFileLen=" + lFileLen.ToString());
            // Marks the task done on the client side only after the last chunk is accepted. No
            // further server confirmation is requested here.
            m_taskStatus = TaskStatus.TASK_DONE;
            m_file.SetFileStatus(FileStatus.TRANS_DONE);
        }

    }
}
