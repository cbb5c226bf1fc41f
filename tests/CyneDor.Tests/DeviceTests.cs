using System;
using System.IO;
using System.Linq;
using System.Net;
using CyneDor;
using Xunit;
using static CyneDor.Tests.TestSupport;

namespace CyneDor.Tests
{
    public class DeviceTests
    {
        private const string IP = "127.0.0.21";

        /// <summary>The device stand-in on 127.0.0.21:80 over a fresh storage folder.</summary>
        private static DeviceStandIn Device()
        {
            return new DeviceStandIn(IP, "--sadp-port 37121 --serial SN202TEST --pub-addr " + IP + " --pub-http-port 8080");
        }

        private static void Reset()
        {
            ServerManage.Dispose();
            ServerManage.Instance().m_strServerIP = IP;
            DataInfo.g_bHttps = false;
            DataInfo.g_IsAccessSend = false;
            DataInfo.reconnectkdfaile = false;
            DataInfo.g_strMyDocumentPath = "";
            DataInfo.SetAccountStatus(ACCOUNT_STATUS.LOGINOUT);
        }

        // 带 /explorer/ 会话 cookie 取令牌
        private static void GetToken()
        {
            CookieContainer cookies = new CookieContainer();
            Get("http://" + IP + "/explorer/", cookies);
            ServerManage.Instance().StartGetToken(cookies.GetCookieHeader(new Uri("http://" + IP + "/")));
        }

        [Fact]
        public void TokenTreeAndFileOperationsChangeTheStorage()
        {
            using (DeviceStandIn device = Device())
            {
                Reset();
                GetToken();
                Assert.NotEmpty(ServerManage.Instance().GetKodToken());
                Assert.Equal(ACCOUNT_STATUS.LOGIN, DataInfo.GetAccountStatus());
                Assert.Equal("/", DataInfo.g_strMyDocumentPath);
                Assert.Equal("/备份/" + Environment.MachineName + "-" + Environment.UserName, DataInfo.g_strBackUpPath);
                Assert.True(DataInfo.ExistIniFile("Config.ini"));

                string dir = DataInfo.g_strBackUpPath + "/docs";
                string local = Path.Combine(device.Storage, dir.TrimStart('/'));
                Assert.False(DataInfo.ExistBackUpDir(dir));
                Assert.True(DataInfo.MkDirPath(dir));
                Assert.True(Directory.Exists(local));

                // 10 MiB + 1 KiB: two chunks as FileUpLoadTask sends them
                byte[] data = new byte[10 * 1024 * 1024 + 1024];
                new Random(1).NextBytes(data);
                Assert.True(RequestManager.MakeUpLoadUrl(dir, "a.bin", data.Take(10 * 1024 * 1024).ToArray(), data.Length, 2, 0));
                Assert.True(RequestManager.MakeUpLoadUrl(dir, "a.bin", data.Skip(10 * 1024 * 1024).ToArray(), data.Length, 2, 1));
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(local, "a.bin")));

                Assert.Equal(new[] { "a.bin" }, DataInfo.GetFileList(dir).Select(f => f.GetFileName()));
                Assert.Equal(data.Length, DataInfo.GetFileList(dir)[0].GetSize());
                Assert.True(DataInfo.ExistBackUpFile(dir + "/a.bin"));
                Assert.InRange(DataInfo.GetFileMTime(dir + "/a.bin") - FileRequest.GetTimeStamp(DateTime.Now), -5, 1);

                DataInfo.RenameFile(dir + "/a.bin", dir + "/a.binbk");
                Assert.True(File.Exists(Path.Combine(local, "a.binbk")));
                Assert.True(DataInfo.MkFile(dir + "/empty.txt"));
                Assert.Equal(0, new FileInfo(Path.Combine(local, "empty.txt")).Length);
                DataInfo.DeleteFile(dir + "/a.binbk");
                Assert.Equal(new[] { "empty.txt" }, Directory.GetFiles(local).Select(Path.GetFileName));
            }
        }

        [Fact]
        public void DeviceInfoAndAccessMethodAreParsed()
        {
            using (DeviceStandIn device = Device())
            {
                Reset();
                DataInfo.g_IsRemote = true;     // 不写 Device.ini
                Assert.True(RequestManager.RequestDevInfo());
                DataInfo.g_IsRemote = false;
                Assert.Equal("SN202TEST", DataInfo.GetDevInfo().GetSerialNum());
                Assert.Equal("UUID-SN202TEST", DataInfo.g_strUUid);
                RequestManager.RequestAccessMethod();
                Assert.True(Pump(() => DataInfo.g_IsAccessSend, 5));
                Assert.Equal(IP, DataInfo.GetAccessMethod().GetPubreaccessAddr());
                Assert.Equal(8080, DataInfo.GetAccessMethod().GetPortMapHttp());
            }
        }

        [Fact]
        public void ChunkedUploadLandsOnlyAfterTheLastChunkInSequence()
        {
            using (DeviceStandIn device = Device())
            {
                Reset();
                GetToken();
                string file = Path.Combine(device.Storage, "b.bin");
                Assert.True(RequestManager.MakeUpLoadUrl("/", "b.bin", new byte[] { 1, 2 }, 6, 3, 0));
                Assert.False(File.Exists(file));
                // a skipped middle chunk: the last one is refused, nothing lands
                Assert.False(RequestManager.MakeUpLoadUrl("/", "b.bin", new byte[] { 5, 6 }, 6, 3, 2));
                Assert.False(File.Exists(file));
            }
        }

        [Fact]
        public void RefusedTokenAndUnreachableDeviceGiveFailureResults()
        {
            using (DeviceStandIn device = Device())
            {
                Reset();
                ServerManage.Instance().StartGetToken("kodUserLanguage=zh-CN; kodUserID=1");
                Assert.True(DataInfo.reconnectkdfaile);
                Assert.Equal(ACCOUNT_STATUS.LOGINOUT, DataInfo.GetAccountStatus());
                Assert.False(DataInfo.MkDirPath("/x"));
                Assert.Null(DataInfo.GetFileList("/"));
                Assert.False(RequestManager.MakeUpLoadUrl("/", "c.bin", new byte[] { 1 }, 1, 1, 0));
                Assert.Empty(Directory.GetFileSystemEntries(device.Storage));
            }

            Reset();
            ServerManage.Instance().StartGetToken("kodUserLanguage=zh-CN; kodUserID=1; KOD_SESSION_ID=1");
            Assert.True(DataInfo.reconnectkdfaile);
            Assert.Equal("", DataInfo.g_strMyDocumentPath);
            Assert.False(RequestManager.RequestDevInfo());
            Assert.False(RequestManager.MakeUpLoadUrl("/", "c.bin", new byte[] { 1 }, 1, 1, 0));
            Assert.False(DataInfo.ExistBackUpFile("/c.bin"));
            Assert.Equal(0, DataInfo.GetFileMTime("/c.bin"));
        }

        /// <summary>Get and GetStream send their query; a Post whose body cannot be sent gives no reply.</summary>
        [Fact]
        public void GetRequestsSendTheirQueryAndAFailedPostGivesNoReply()
        {
            using (DeviceStandIn device = Device())
            {
                Reset();
                // without its query the request goes to "/" and is sent on to the /explorer/ page
                Assert.Equal("{\"code\":false,\"data\":\"\"}", HttpUtility.Get(IP + "/", "user/accessToken"));
                using (StreamReader reader = new StreamReader(HttpUtility.GetStream(IP + "/", "?user/accessToken", false)))
                {
                    Assert.Equal("{\"code\":false,\"data\":\"\"}", reader.ReadToEnd());
                }
            }
            Assert.Null(HttpUtility.Post(IP + ":1/api/login", "{}"));
        }

        /// <summary>
        /// Replies with nested or missing parts: a tree whose children have children, an entry without
        /// children, a file-move reply holding an array, device info without its number fields.
        /// </summary>
        [Fact]
        public void RepliesWithNestedOrMissingPartsAreParsed()
        {
            Reset();
            ParseManager.ParseTreeList("{\"code\":true,\"data\":[{\"name\":\"我的文档\",\"children\":[{\"name\":\"a\",\"children\":[{\"name\":\"b\","
                + "\"children\":[{\"name\":\"c\",\"path\":\"/a/b/c/\"}],\"path\":\"/a/b/\"}],\"path\":\"/a/\"}],\"path\":\"/\"}]}");
            Assert.Equal("/", DataInfo.g_strMyDocumentPath);
            Reset();
            ParseManager.ParseTreeList("{\"code\":true,\"data\":[{\"name\":\"我的文档\",\"type\":\"folder\",\"path\":\"/\"}]}");
            Assert.Equal("/", DataInfo.g_strMyDocumentPath);

            Assert.Equal(ERR_CODE.OPERATION_SUCCESS, ParseManager.ParseFileMoveInfo("{\"code\": 0, \"data\": [\"/a.txt\", \"/b.txt\"]}"));

            DataInfo.g_IsRemote = true;     // 不写 Device.ini
            WorkCmd cmd = new WorkCmd { cmdType = CmdType.CONFIG, actionType = ACTION_TYPE.GET_DEV_INFO,
                strRet = "{\"Bios\":\"V1.0.0\",\"Serial_Number\":\"SN202TEST\",\"Model\":\"M\",\"Version\":\"V2.0.2\",\"uuid\":\"UUID-NOACTIVE\"}" };
            ParseManager.ParseHttpBody(cmd);
            DataInfo.g_IsRemote = false;
            Assert.Equal(ERR_CODE.OPERATION_SUCCESS, cmd.errType);
            Assert.Equal("UUID-NOACTIVE", DataInfo.g_strUUid);
        }
    }
}
