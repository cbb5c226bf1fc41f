namespace CyneDor
{
    // SKELETON (owner: device work)
    public enum CmdType { LOGIN, EXPLORER, CONFIG }
    public enum ACTION_TYPE { LOGIN, LOGOUT, SET_ACCOUNT, CHANGE_ACCOUNT, PATHLIST, PATHINFOFILE, PATHINFOFOLDER, MKDIR, PATHRENAME, PATHMOVE, Get_ACCESS_METHOD, GET_DEV_INFO }
    public enum ERR_CODE { OPERATION_FAILED = -1, OPERATION_SUCCESS = 0 }

    public class WorkCmd
    {
        public CmdType cmdType;
        public ACTION_TYPE actionType;
        public string strRet = "";
        public ERR_CODE errType = ERR_CODE.OPERATION_FAILED;
        public int nParsePos = 0;
        public string strParam = "";
    }

    static class RequestManager
    {
        public static void RequestInit(bool b) { }
        public static void RequestAccessMethod() { }
        public static bool RequestDevInfo() { return false; } // TEMP (manual): until the device work lands
        public static string FileUpLoad(int nTaskId, DorderixTask task) { return WinApi.GetTimeStamp(); }
        public static WorkCmd MakeUpLoadZeroFileUrl(string strDir, string strLocal) { return new WorkCmd(); }
        public static bool MakeUpLoadUrl(string strDir, string strName, byte[] data, long lFileLen, long lChunks, long lChunk) { return false; }
    }
}
