namespace CyneDor
{
    // SKELETON: remote route through the orbweb relay (owner: QR work).
    static partial class DataInfo
    {
        public static void SetLoginIp(string strIp) { }
        public static void StartRemoteDevPortConnect(string strUUid) { }
        public static bool IsRemoteDevPortConnect() { return false; }
        public static int LocalDevPort() { return 0; }
        public static void StartOrbWeb(string strUUid) { }
        public static bool IsOrbwebConnect() { return false; }
        public static int LocalHttpPort() { return 0; }
        public static void CloseOrbWeb() { }
    }
}
