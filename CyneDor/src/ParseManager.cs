/*
 * Turns HTTP response text into the program's status codes and data objects by plain string
 * searching, with no JSON library. ParseHttpBody routes a WorkCmd by its command and action type
 * to a Parse* method, which writes an error code back into the command. Those methods read fields
 * with ParseKeyValue, cut out a bracketed list with ParseKeySection and split it into
 * brace-delimited objects with ParseSection. They then fill FolderList, FileList, PathInfoFile,
 * PathInfoFolder, UserList, Dev_Info or AccessMethod objects and mostly hand them to DataInfo's
 * static setters and globals. Many parse failures are caught and logged to RuntimeLog, and the
 * partly filled object is still passed on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyneDor
{
    /// <summary>
    /// The class has only static methods and no fields, so any state that outlives a call leaves
    /// through the WorkCmd passed in or through DataInfo.
    /// </summary>
    public class ParseManager
    {
        // 解析关键字section
        public static string ParseKeySection(string strKey, string strHttpResult)
        {
            // Returns the text from the first '[' after the first occurrence of strKey up to its
            // matching ']', without that ']'. The key may occur anywhere, even inside a value, and
            // the '[' need not follow it directly. For `"fileList": [{"a":1}]` the result is
            // `[{"a":1}`, and an empty list `[]` gives just `[`, which ParseSection turns into no
            // sections. An empty string comes back when the key or a '[' after it is missing.
            string strRet = string.Empty;

            if (strHttpResult.Contains(strKey))
            {
                int nKeyIndex = strHttpResult.IndexOf(strKey, 0);
                int nStart = strHttpResult.IndexOf("[", nKeyIndex);
                if (-1 == nStart) return strRet;

                // 查找截取起始点
                nStart = strHttpResult.IndexOf("[", nKeyIndex);
                if (-1 == nStart) return strRet;

                // 查找截取终止点
                int nOver = strHttpResult.IndexOf("]", nStart + 1);
                // 查找多重目录情景
                int nIndex = strHttpResult.IndexOf("[", nStart + 1);
                // Each nested '[' found before the current ']' means an inner list. The end then
                // moves to the next ']' and the search to the next '[', until no '[' comes before
                // the end. For "[ [a], [[b]] ]" the end lands on the outer ']'.
                while (nIndex != -1 && nIndex < nOver)
                {
                    nIndex = strHttpResult.IndexOf("[", nIndex + 1);
                    nOver = strHttpResult.IndexOf("]", nOver + 1);
                }
                // If no closing ']' is found, nOver is -1 and Substring throws
                // ArgumentOutOfRangeException. Both callers in this file make the call inside a
                // try/catch.
                strRet = strHttpResult.Substring(nStart, nOver - nStart);
            }
            return strRet;
        }

        // 解析section
        public static string[] ParseSection(string strSections)
        {
            // Splits text holding a run of objects into one string per outer '{...}' group, each
            // starting with its '{' and ending just before its matching '}'. Traced on
            // `[{a},{b{c}}]`: the first section is `{a`. The second starts at index 5, and its end
            // moves from the '}' at 9 to the one at 10 because of the inner '{' at 7, giving
            // `{b{c}`. Text with no '{' gives an empty array.
            List<string> lists = new List<string>();
            string strSection = string.Empty;

            int nStart = 0;
            int nOver = strSections.IndexOf(@"{", nStart);
            int nIndexEnd = nOver;
            // nIndexEnd starts as the first '{' index, or -1. The loop ends at the text end, or
            // through the break when no further '{' is found.
            while (nIndexEnd < strSections.Length)
            {
                if (-1 != nOver)
                {
                    nIndexEnd = strSections.IndexOf("}", nOver + 1); // 以右括号为作为结束
                    int nIndex = strSections.IndexOf("{", nOver + 1);
                    // Same nesting rule as ParseKeySection, with braces. Each inner '{' pushes the
                    // end to the next '}', so an object holding child objects, at any depth, stays
                    // one section.
                    while (nIndex != -1 && nIndex < nIndexEnd)
                    {
                        nIndex = strSections.IndexOf("{", nIndex + 1);
                        nIndexEnd = strSections.IndexOf("}", nIndexEnd + 1);
                    }
                    // The closing '}' is left out, so the last field of a section has no ',' or
                    // '}' after it. This is why ParseKeyValue's number mode falls back to a space
                    // or the string end. A missing '}' leaves nIndexEnd at -1 and makes Substring
                    // throw.
                    strSection = strSections.Substring(nOver, nIndexEnd - nOver);
                    lists.Add(strSection);
                }
                else
                {
                    break;
                }
                // Searching from just past this section's '}' skips the ',' between objects, and
                // the next group begins at the next '{'.
                nOver = strSections.IndexOf("{", nIndexEnd + 1);
            }
            return lists.ToArray();
        }

        // json 解析关键字对应数据
        public static string ParseKeyValue(string strKey, string strHttpResult, bool bString = true)
        {
            // Reads the value after the first occurrence of strKey. The key text is matched
            // anywhere, so a short key such as "path" hits the first place that text appears,
            // which may be inside a longer key or a value. Null comes back for an empty argument,
            // an absent key, a missing closing delimiter, or an exception, which is logged.
            string strRet = null;
            if (string.IsNullOrEmpty(strKey) || string.IsNullOrEmpty(strHttpResult))
            {
                return strRet;
            }

            if (strHttpResult.Contains(strKey))
            {
                int nIndexStart = strHttpResult.IndexOf(strKey);

                try
                {
                    if (nIndexStart > -1)
                    {
                        // 查找决定类型为字符串
                        if (bString)
                        {
                            // String mode takes one of two forms. A braced object is used when its
                            // '{' sits at most two characters past the ':'. Otherwise the value is
                            // the text between the next two double quotes. A missing ':' makes the
                            // next IndexOf get start -1 and throw, which the catch logs before
                            // null is returned.
                            nIndexStart = strHttpResult.IndexOf(':', nIndexStart + strKey.Length);
                            int nStart = strHttpResult.IndexOf('{', nIndexStart);
                            // The distance limit keeps a '{' from a later object from being taken
                            // for this value. With `"a": {` the '{' is two past the ':' and is
                            // accepted. With no '{' at all the difference is negative, so nStart
                            // stays -1 and the quoted form is used.
                            if ((nStart - nIndexStart) > 2)
                            {
                                nStart = -1;
                            }

                            int nOver;
                            if (nStart == -1)
                            {
                                nStart = strHttpResult.IndexOf('"', nIndexStart);
                                nOver = strHttpResult.IndexOf('"', nStart + 1);
                            }
                            else
                            {
                                // An object value ends at the first '}' after its '{', so a nested
                                // object is cut at its inner close.
                                nOver = strHttpResult.IndexOf('}', nStart + 1);
                            }

                            if (nOver == -1)
                            {
                                strRet = null;
                            }
                            else
                            {
                                // Skips the opening delimiter and stops before the closing one, so
                                // `"abc"` yields abc and `{x}` yields x.
                                strRet = strHttpResult.Substring(nStart + 1, nOver - nStart - 1);
                            }
                        }
                        else
                        {
                            // Number mode starts the value right after the ':' and ends it at the
                            // first ',' after that. Failing a comma, it ends at the first '}',
                            // then at a space, then at the end of the text. For `"size": 42}`
                            // there is no comma, the '}' ends it, and the substring ` 42` loses
                            // its space to give 42.
                            nIndexStart = strHttpResult.IndexOf(':', nIndexStart + strKey.Length) + 1;
                            int nOver = strHttpResult.IndexOf(',', nIndexStart + 1);
                            if (-1 == nOver)
                            {
                                nOver = strHttpResult.IndexOf('}', nIndexStart + 1);
                                if (-1 == nOver)
                                {
                                    nOver = strHttpResult.IndexOf(' ', nIndexStart + 1);
                                    if (-1 == nOver)
                                    {
                                        nOver = strHttpResult.Length;
                                    }
                                }
                            }

                            if (-1 == nOver)
                            {
                                strRet = null;
                            }
                            else
                            {
                                strRet = strHttpResult.Substring(nIndexStart, nOver - nIndexStart);
                                // Removing '}' and spaces cleans values that were cut at a space
                                // or at the text end, as happens for the last field of a section
                                // from ParseSection.
                                strRet = strRet.Replace("}", "");
                                strRet = strRet.Replace(" ", "");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }
            return strRet;
        }

        /*
        * 在Http url中获取指定参数的值
        */
        private static string ParseGetHttpUrlParam(string strUrl, string strParam)
        {
            // Splits a query string on '&' and each piece on '=', returning the value of the first
            // piece whose name equals strParam exactly. For `a=1&b=2` and `b` it returns 2. A
            // value that holds '=' keeps only the text before it, and an empty string comes back
            // when nothing matches or strUrl is empty.
            string strRet = "";
            if (!string.IsNullOrEmpty(strUrl))
            {
                char cFrag = '&';
                string[] strParams = strUrl.Split(cFrag);
                foreach (string str in strParams)
                {
                    char cEqul = '=';
                    string[] strVal = str.Split(cEqul);
                    // Pieces without '=' have no value and are skipped.
                    if (strVal.Length < 2)
                    {
                        continue;
                    }
                    if (strVal[0] == strParam)
                    {
                        strRet = strVal[1];
                        break;
                    }
                }
            }
            return strRet;
        }

        /// <summary>
        /// Routes a finished request to its parser by cmdType and actionType and stores the outcome
        /// in cmd.errType. An empty cmd.strRet leaves errType unchanged, and a command or action
        /// not listed here is ignored. The int results of the code parsers are cast straight to
        /// ERR_CODE, so their numbers must match that enum's values.
        /// </summary>
        public static void ParseHttpBody(WorkCmd cmd)
        {
            if (cmd == null)
            {
                return;
            }

            switch (cmd.cmdType)
            {
                // 登录或注销
                case CmdType.LOGIN:
                    {
                        // Login, logout, set-account and change-account replies all go through
                        // ParseLoginInfo. That method also updates DataInfo's session values from
                        // whatever fields the reply holds.
                        if (ACTION_TYPE.LOGIN == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseLoginInfo(cmd);
                            }
                        }
                        else if (ACTION_TYPE.LOGOUT == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseLoginInfo(cmd);
                            }
                        }
                        else if (ACTION_TYPE.SET_ACCOUNT == cmd.actionType)//设置账户
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseLoginInfo(cmd);
                            }
                        }
                        else if (ACTION_TYPE.CHANGE_ACCOUNT == cmd.actionType)//修改账户
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseLoginInfo(cmd);
                            }
                        }
                    }
                    break;

                // 获取文件夹文件列表
                case CmdType.EXPLORER:
                    {
                        // The path list and path info parsers return ERR_CODE themselves and store
                        // their objects in DataInfo. Mkdir, rename and move only report the
                        // reply's code through ParseCodeInfo.
                        if (ACTION_TYPE.PATHLIST == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = ParsePathList(cmd.strRet);
                            }
                        }
                        else if (ACTION_TYPE.PATHINFOFILE == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = ParsePathInfoFile(cmd.strRet);
                            }
                        }
                        else if (ACTION_TYPE.PATHINFOFOLDER == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = ParsePathInfoFolder(cmd.strRet);
                            }
                        }
                        else if (ACTION_TYPE.MKDIR == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseCodeInfo(cmd);
                            }
                        }
                        else if (ACTION_TYPE.PATHRENAME == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseCodeInfo(cmd);
                            }
                        }
                        else if (ACTION_TYPE.PATHMOVE == cmd.actionType)
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseCodeInfo(cmd);
                            }
                        }
                    }
                    break;

                // 获取配置
                case CmdType.CONFIG:
                    {
                        if (ACTION_TYPE.Get_ACCESS_METHOD == cmd.actionType)//获取访问方式
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseAccessMethod(cmd.strRet);
                            }
                        }

                        if (ACTION_TYPE.GET_DEV_INFO == cmd.actionType)//获取设备信息
                        {
                            if (!string.IsNullOrEmpty(cmd.strRet))
                            {
                                cmd.errType = (ERR_CODE)ParseDevinfo(cmd.strRet);
                                // On success the device is marked online and its uuid is copied
                                // into DataInfo's globals. In the local branch the serial number
                                // is also copied, and both are written through IniWriteIp. The
                                // remote branch takes the uuid only.
                                if (cmd.errType == ERR_CODE.OPERATION_SUCCESS)
                                {
                                    if (!DataInfo.g_IsRemote)
                                    {
                                        DataInfo.g_DevIsOnline = true;
                                        DataInfo.g_strUUid = DataInfo.GetDevInfo().GetUUid();
                                        DataInfo.g_strSn = DataInfo.GetDevInfo().GetSerialNum();
                                        // 缓存uuid, sn
                                        DataInfo.IniWriteIp("Location", "UUID", DataInfo.g_strUUid);
                                        DataInfo.IniWriteIp("Device", "SN", DataInfo.g_strSn);
                                    }
                                    else
                                    {
                                        DataInfo.g_DevIsOnline = true;
                                        DataInfo.g_strUUid = DataInfo.GetDevInfo().GetUUid();
                                    }
                                }
                                else
                                {
                                    // A failed device-info parse marks the device offline.
                                    DataInfo.g_DevIsOnline = false;
                                }
                            }

                        }

                    }
                    break;

                default:
                    break;
            }
        }

        // 解析目录信息
        public static int ParseDirInfo(WorkCmd cmd)
        {
            // Reads a directory summary by splitting the raw reply on ',' and then ':', without
            // first removing quotes or spaces. The keys are therefore matched with their leading
            // space and quotes, such as ` "path"`. Removing '{' lets the first key `{ "path"`
            // match as well, and a value holding ':' is cut at it.
            int nRet = -1;
            string strPath = cmd.strRet;
            string strName = "";
            long longSize = 0;

            if (string.IsNullOrEmpty(strPath))
                return -1;

            char split = ',';
            string[] strArr = strPath.Split(split);
            foreach (string strInfo in strArr)
            {
                char cEqu = ':';
                string[] strVal = strInfo.Split(cEqu);
                if (strVal.Length < 2)
                {
                    continue;
                }

                strVal[0] = strVal[0].Replace("{", "");
                switch (strVal[0])
                {
                    case " \"path\"":
                        {
                            // The escaped `\/` becomes a backslash and the quotes are dropped, and
                            // GetFileName then keeps the last segment. So ` "a\/b"` becomes ` a\b`
                            // and then `b`.
                            strVal[1] = strVal[1].Replace("\\/", "\\");
                            strVal[1] = strVal[1].Replace("\"", "");

                            strName = System.IO.Path.GetFileName(strVal[1]);
                        }
                        break;

                    case " \"dir_count\"":
                        break;

                    case " \"file_count\"":
                        break;

                    case " \"total_size\"":
                        {
                            strVal[1] = strVal[1].Replace(" ", "");
                            strVal[1] = strVal[1].Replace("}", "");

                            // long.Parse throws FormatException on a non-numeric size, and this
                            // method has no catch. Reading total_size also sets nParsePos to the
                            // full reply length.
                            longSize = long.Parse(strVal[1]);
                            cmd.nParsePos = cmd.strRet.Length;
                        }
                        break;
                }

            }

            return nRet;
        }

        // 解析client_resp 内容
        private static int ParseLoginInfo(WorkCmd cmd)
        {
            // Parses a login-type reply and returns its numeric code, or -1 if there is none.
            // Along the way it pushes the access code, login time, remaining time, user id and
            // role into DataInfo.
            int nRet = -1;
            string strJson = cmd.strRet;
            if (string.IsNullOrEmpty(strJson))
            {
                return nRet;
            }

            // 解析userid
            string strUserID = ParseKeyValue("user_id", strJson, false);

            //解析对应登录角色
            string strRole;      // 登录时获取角色信息
            // role is read before the quotes are stripped below, because ParseKeyValue's string
            // mode needs the quotes to bound a value.
            strRole = ParseKeyValue("role", strJson);

            // 以逗号为分隔符，获取所有数据
            strJson = strJson.Replace("\"", "");
            // After stripping, `{"code": 0, "time": "t"}` becomes `code:0,time:t`, so each comma
            // piece splits into a name and a value. A value that holds ':' keeps only its first
            // part, and a value that holds ',' is broken across pieces.
            strJson = strJson.Replace("{", "");
            strJson = strJson.Replace("}", "");
            strJson = strJson.Replace(" ", "");


            char split = ',';
            string[] strArr = strJson.Split(split);
            foreach (string strInfo in strArr)
            {
                char cEqu = ':';
                string[] strVal = strInfo.Split(cEqu);
                if (strVal.Length < 2)
                {
                    continue;
                }

                if (strVal[0] == "access_tokencode")
                {
                    DataInfo.SetAccessCode(strVal[1]);
                }
                else if (strVal[0] == "time")
                {
                    DataInfo.SetLoginTime(strVal[1]);
                }
                else if (strVal[0] == "code")
                {
                    // int.Parse throws on a non-numeric code, and with no catch here the exception
                    // reaches the caller.
                    nRet = int.Parse(strVal[1]);
                    cmd.nParsePos = cmd.strRet.Length;
                }
                else if (strVal[0] == "remaining_time")
                {
                    DataInfo.SetAccountRemainingTime(int.Parse(strVal[1]));
                }
            }
            // User id and role are stored only when a user_id was found. The role may still be
            // null if the reply had none.
            if (!string.IsNullOrEmpty(strUserID))
            {
                DataInfo.SetUserID(strUserID);
                DataInfo.SetRole(strRole);//获取用户角色
            }
            // Only code 0 leads to the LOGIN account status and the "Login" log line. Any other
            // code leaves the account status as it was.
            if (nRet == 0)
            {
                DataInfo.MakeMD5Code();
                DataInfo.SetAccountStatus(ACCOUNT_STATUS.LOGIN);
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "Login");
            }
            return nRet;
        }

        // 解析通用code 信息
        public static int ParseCodeInfo(WorkCmd cmd)
        {
            // Returns 0 when any name containing "code" has a value containing "true", else -1.
            // For `{"code": true}` the stripped text is `code:true`, which gives 0. `{"code": 0}`
            // gives -1, since only the word true counts.
            int nRet = -1;
            string strJson = cmd.strRet;
            if (string.IsNullOrEmpty(strJson))
            {
                return nRet;
            }

            // 以逗号为分隔符，获取所有数据
            strJson = strJson.Replace("\"", "");
            strJson = strJson.Replace("{", "");
            strJson = strJson.Replace("}", "");
            strJson = strJson.Replace(" ", "");


            char split = ',';
            string[] strArr = strJson.Split(split);
            // A reply made only of quotes, braces and spaces strips to nothing and returns -1.
            if (strJson.Length == 0)
            {
                return nRet;//获取出来的值为空
            }
            foreach (string strInfo in strArr)
            {
                char cEqu = ':';
                string[] strVal = strInfo.Split(cEqu);
                if (strVal.Length < 2)
                {
                    continue;
                }
                // Contains is used rather than equality, so a name such as errcode also matches.
                // Once 0 is set, no later pair resets it.
                if (strVal[0].Contains("code"))
                {
                    if (strVal[1].Contains("true"))
                    {
                        nRet = 0;
                    }
                    cmd.nParsePos = cmd.strRet.Length;
                }
            }

            return nRet;
        }

        // 获取文件夹文件信息
        public static int ParseGetDirFileInfo(WorkCmd cmd)
        {
            // Walks the stripped name:value pairs of one file or folder entry and collects the
            // path, times, flags and backup status into locals. When the writeable field is seen,
            // it sets nParsePos to the reply length.
            int nRet = -1;
            string strJson = cmd.strRet;
            if (string.IsNullOrEmpty(strJson))
            {
                return nRet;
            }

            string strPath = "";
            string strCtime = "";
            string strMtime = "";
            bool bDir = false;
            bool bWriteable = false;
            long longSize = 0;
            int nStatus = 0;

            if (string.IsNullOrEmpty(strJson))
                return -1;

            // 以逗号为分隔符，获取所有数据
            strJson = strJson.Replace("\"", "");
            strJson = strJson.Replace("{", "");
            strJson = strJson.Replace("}", "");
            strJson = strJson.Replace(" ", "");


            char split = ',';
            string[] strArr = strJson.Split(split);
            foreach (string strInfo in strArr)
            {
                char cEqu = ':';
                string[] strVal = strInfo.Split(cEqu);
                if (strVal.Length < 2)
                {
                    continue;
                }

                switch (strVal[0])
                {
                    case "path":
                        {
                            // The encoded separator `%2f` becomes a backslash. Only the lower-case
                            // form is replaced.
                            strVal[1] = strVal[1].Replace("%2f", "\\");
                            strPath = strVal[1];
                        }
                        break;

                    case "ctime":
                        {
                            strCtime = strVal[1];
                        }
                        break;

                    case "mtime":
                        {
                            strMtime = strVal[1];
                        }
                        break;

                    case "isdir":
                        {
                            // isdir and writeable accept only 1 or 0. Any other value leaves the
                            // earlier setting.
                            if (strVal[1] == "1")
                            {
                                bDir = true;
                            }
                            else if (strVal[1] == "0")
                            {
                                bDir = false;
                            }
                        }
                        break;

                    case "size":
                        {
                            longSize = 0;
                        }
                        break;

                    case "double_backup_status":
                        {
                            // This int.Parse is not inside a try, so a non-numeric status throws
                            // to the caller.
                            nStatus = int.Parse(strVal[1]);
                        }
                        break;

                    case "writeable":
                        {
                            if (strVal[1] == "1")
                            {
                                bWriteable = true;
                            }
                            else if (strVal[1] == "0")
                            {
                                bWriteable = false;
                            }

                            cmd.nParsePos = cmd.strRet.Length;
                        }
                        break;
                }
            }
            return nRet;
        }

        //解析移动文件返回值
        public static ERR_CODE ParseFileMoveInfo(string strRet)
        {
            // Returns OPERATION_SUCCESS only when a "code" field's value, after dropping its first
            // character, is exactly 0. Anything else, including an empty reply, gives
            // OPERATION_FAILED.
            ERR_CODE nRet = ERR_CODE.OPERATION_FAILED;
            if (string.IsNullOrEmpty(strRet))
            {
                return nRet;
            }

            //移除首部多余数据
            while (strRet.Length > 0 && strRet.ElementAt(0) != '{')
            {
                strRet = strRet.Remove(0, 1);
            }

            // json 数组解析
            string[] jsonElement = strRet.Split(',');
            // Text before the first '{' has already been dropped. Splitting on ',' and then ':'
            // gives pieces such as `{"code"` and ` 0`.
            foreach (string str in jsonElement)
            {
                string[] values = str.Split(':');

                int nStart = 0;
                int nOver = 0;

                // A piece without ':' (part of an array or of a value with a comma) is skipped.
                if (values.Length < 2)
                {
                    continue;
                }
                // Pieces past the second are joined back with ':', so a value such as `12:30:00`
                // stays whole. A comma inside a value still splits it.
                if (values.Length > 2)
                { //防止参数中有:情况
                    for (int i = 2; i < values.Length; i++)
                    {
                        values[1] += ":" + values[i];
                    }
                }

                //去除名字首部多余数据
                while (values[0].Length > 0 && values[0].ElementAt(0) != '"')
                {
                    // Characters before the key's opening quote, such as '{' or a space, are
                    // dropped so the switch can compare against the quoted name.
                    values[0] = values[0].Remove(0, 1);
                }

                //获取对应值
                nStart = values[1].IndexOf("\"", 0);
                nOver = values[1].IndexOf("\"", nStart + 1);

                switch (values[0])
                {
                    case "\"code\"":
                        {
                            //移除首部无用数据
                            values[1] = values[1].Remove(0, 1);
                            // For `{"code": 0, ...}` the value ` 0` loses its leading space and
                            // equals 0. Other fields go to the default case and are skipped.
                            if (values[1] == "0")
                            {
                                nRet = ERR_CODE.OPERATION_SUCCESS;
                            }
                        }
                        break;

                    default:
                        continue;
                }
            }

            return nRet;
        }

        // 解析文件列表
        public static ERR_CODE ParsePathList(string strRet)
        {
            // Succeeds only when all four marker names appear in the reply; otherwise nothing is
            // stored. Once the markers are found, the result stays OPERATION_SUCCESS even if a
            // later step throws. In that case the partly filled PathList is still passed to
            // DataInfo.
            ERR_CODE nRet = ERR_CODE.OPERATION_FAILED;
            if (string.IsNullOrEmpty(strRet))
            {
                return nRet;
            }

            if (strRet.Contains("folderList") && strRet.Contains("fileList") && strRet.Contains("pathReadWrite") && strRet.Contains("userSpace"))
            {
                nRet = ERR_CODE.OPERATION_SUCCESS;
                PathList path_list = new PathList();

                try
                {
                    // 1 解析文件夹列表
                    string strFolders = ParseKeySection("folderList", strRet);
                    // ParseKeySection returns `[` plus the object text, and ParseSection cuts it
                    // into one string per folder object. Entries without a name come back null and
                    // are left out of the list.
                    if (!string.IsNullOrEmpty(strFolders))
                    {
                        string[] strSections = null;
                        strSections = ParseSection(strFolders);

                        List<FolderList> lists = new List<FolderList>();
                        foreach (string str in strSections)
                        {
                            FolderList folder = ParseSingleFolder(str);
                            if (folder != null)
                            {
                                lists.Add(folder);
                            }
                        }
                        path_list.UpdataFolderList(lists);
                    }

                    // 2 解析文件列表
                    string strFlies = ParseKeySection("fileList", strRet);
                    // Files take the same path as folders, through ParseSingleFile and
                    // UpdataFileList.
                    if (!string.IsNullOrEmpty(strFlies))
                    {
                        string[] strSections = null;
                        strSections = ParseSection(strFlies);

                        List<FileList> lists = new List<FileList>();
                        foreach (string str in strSections)
                        {
                            FileList file = ParseSingleFile(str);
                            if (file != null)
                            {
                                lists.Add(file);
                            }
                        }
                        path_list.UpdataFileList(lists);
                    }

                    // 3 解析当前路径
                    strRet = strRet.Replace("\"thisPath\"", "*");
                    // The quoted key is swapped for a '*' marker and the marker is then looked up.
                    // This makes the match fall on the whole quoted key, not on bare text that
                    // could also appear inside a file or folder value.
                    string strValue = ParseKeyValue("*", strRet);
                    // Removing backslashes undoes the JSON escape, so `\/home\/a` becomes
                    // `/home/a`. If thisPath is missing, strValue is null and this Replace throws
                    // into the catch. Both lists are already in path_list by then.
                    strValue = strValue.Replace("\\", "");
                    path_list.SetThisPath(strValue);
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }

                DataInfo.UpdataPathList(path_list);
            }

            return nRet;
        }

        public static FolderList ParseSingleFolder(string strInfo)
        {
            // Builds a FolderList from one object string. Names, path, type and mode are read in
            // string mode, and times, flags, size and isParent in number mode. Returns null when
            // the object has no name.
            FolderList folder = null;
            if (string.IsNullOrEmpty(strInfo))
            {
                return folder;
            }

            string name = ParseKeyValue("name", strInfo, true);
            string path = ParseKeyValue("path", strInfo, true);
            // If the entry has no path, path is null and this Replace throws. Because it is
            // outside the try, the exception reaches ParsePathList's catch and ends the folder
            // loop there.
            path = path.Replace("\\", "");  // 去掉相对路径中的斜杠
            string type = ParseKeyValue("type", strInfo, true);
            string mode = ParseKeyValue("mode", strInfo, true);
            string atime = ParseKeyValue("atime", strInfo, false);
            string ctime = ParseKeyValue("ctime", strInfo, false);
            string mtime = ParseKeyValue("mtime", strInfo, false);
            string isReadable = ParseKeyValue("isReadable", strInfo, false);
            string isWritable = ParseKeyValue("isWriteable", strInfo, false);
            string size = ParseKeyValue("size", strInfo, false);
            string isParentdir = ParseKeyValue("isParent", strInfo, false);

            if (null != name)
            {
                folder = new FolderList();
                try
                {
                    folder.SetFolderName(name);
                    folder.SetFolderPath(path);
                    folder.SetFolderType(type);
                    folder.SetFolderMode(mode);
                    // The setters run in order inside one try. A failed parse, such as a missing
                    // atime, skips the rest, but the folder is still returned with the fields set
                    // so far.
                    folder.SetFolderAtime(long.Parse(atime));
                    folder.SetFolderCtime(long.Parse(ctime));
                    folder.SetFolderMtime(long.Parse(mtime));
                    folder.SetFolderReadAble(int.Parse(isReadable));
                    folder.SetFolderWriteAble(int.Parse(isWritable));
                    folder.SetParent(isParentdir);
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }

            return folder;
        }

        public static FileList ParseSingleFile(string strInfo)
        {
            // Reads the same fields as ParseSingleFolder plus ext and a parsed size. Since size is
            // parsed before SetParent, a missing size leaves isParent unset on the returned file.
            FileList file = null;
            if (string.IsNullOrEmpty(strInfo))
            {
                return file;
            }

            string name = ParseKeyValue("name", strInfo, true);
            string path = ParseKeyValue("path", strInfo, true);
            // As in ParseSingleFolder, a missing path throws here outside the try and ends
            // ParsePathList's file loop.
            path = path.Replace("\\", "");  // 去掉相对路径中的斜杠
            string ext = ParseKeyValue("ext", strInfo, true);
            string type = ParseKeyValue("type", strInfo, true);
            string mode = ParseKeyValue("mode", strInfo, true);
            string atime = ParseKeyValue("atime", strInfo, false);
            string ctime = ParseKeyValue("ctime", strInfo, false);
            string mtime = ParseKeyValue("mtime", strInfo, false);
            string isReadable = ParseKeyValue("isReadable", strInfo, false);
            string isWritable = ParseKeyValue("isWriteable", strInfo, false);
            string size = ParseKeyValue("size", strInfo, false);
            string isParentdir = ParseKeyValue("isParent", strInfo, false);

            if (null != name)
            {
                file = new FileList();
                try
                {
                    file.SetFileName(name);
                    file.SetFilePath(path);
                    file.SetFileExt(ext);
                    file.SetFileType(type);
                    file.SetFileMode(mode);
                    file.SetFileAtime(long.Parse(atime));
                    file.SetFileCtime(long.Parse(ctime));
                    file.SetFileMtime(long.Parse(mtime));
                    file.SetFileReadAble(int.Parse(isReadable));
                    file.SetFileWriteAble(int.Parse(isWritable));
                    file.SetSize(long.Parse(size));
                    file.SetParent(isParentdir);
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }

            return file;
        }

        //解析文件信息
        public static ERR_CODE ParsePathInfoFile(string strRet)
        {
            // Requires five marker names. The text after the first "data": key is handed to
            // ParseSinglePath, and the result is passed to DataInfo.
            ERR_CODE nRet = ERR_CODE.OPERATION_FAILED;
            if (string.IsNullOrEmpty(strRet))
            {
                return nRet;
            }

            if (strRet.Contains("name") && strRet.Contains("ext") && strRet.Contains("atime") && strRet.Contains("downloadPath") && strRet.Contains("fileMd5"))
            {
                nRet = ERR_CODE.OPERATION_SUCCESS;
                PathInfoFile path_info_file = new PathInfoFile();

                try
                {
                    // Replacing the quoted key with '*' and splitting on '*' leaves the text after
                    // the first data key in data[1]. Any '*' already in the reply also splits, and
                    // pieces after data[1] are ignored.
                    strRet = strRet.Replace("\"data\":", "*");
                    string[] data = strRet.Split('*');

                    if (data.Length < 2)
                    {
                        // With no data key this returns success from inside the try, and DataInfo
                        // is not updated.
                        return nRet;
                    }

                    if (!string.IsNullOrEmpty(data[1]))
                    {
                        path_info_file = ParseSinglePath(data[1]);
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }

                // If ParseSinglePath found no name, null is passed here in place of the empty
                // PathInfoFile created above.
                DataInfo.UpdataPatInfoFile(path_info_file);
            }

            return nRet;
        }

        //解析文件信息
        public static PathInfoFile ParseSinglePath(string strInfo)
        {
            // Builds a PathInfoFile from the data text. Besides the usual name, path, type, times,
            // flags and size, it reads a download path with its backslashes removed and the file
            // MD5 string.
            PathInfoFile file = null;
            if (string.IsNullOrEmpty(strInfo))
            {
                return file;
            }

            string name = ParseKeyValue("name", strInfo, true);
            string path = ParseKeyValue("path", strInfo, true);
            path = path.Replace("\\", "");  // 去掉相对路径中的斜杠
            string ext = ParseKeyValue("ext", strInfo, true);
            string type = ParseKeyValue("type", strInfo, true);
            string mode = ParseKeyValue("mode", strInfo, true);
            string atime = ParseKeyValue("atime", strInfo, false);
            string ctime = ParseKeyValue("ctime", strInfo, false);
            string mtime = ParseKeyValue("mtime", strInfo, false);
            string isReadable = ParseKeyValue("isReadable", strInfo, false);
            string isWritable = ParseKeyValue("isWriteable", strInfo, false);
            string size = ParseKeyValue("size", strInfo, false);
            string downloadPath = ParseKeyValue("downloadPath", strInfo, true);
            // Like path, a missing downloadPath makes this Replace throw outside the try.
            // ParsePathInfoFile's catch logs it, and the empty PathInfoFile created there is
            // stored.
            downloadPath = downloadPath.Replace("\\", ""); //去掉downloadPath中的斜杠

            string md5 = ParseKeyValue("fileMd5", strInfo, true);

            if (null != name)
            {
                file = new PathInfoFile();
                try
                {
                    file.SetName(name);
                    file.SetPath(path);
                    file.SetExt(ext);
                    file.SetFileType(type);
                    file.SetMode(mode);
                    file.SetAtime(long.Parse(atime));
                    file.SetCtime(long.Parse(ctime));
                    file.SetMtime(long.Parse(mtime));
                    file.SetReadAble(int.Parse(isReadable));
                    file.SetWriteAble(int.Parse(isWritable));
                    file.SetSize(long.Parse(size));
                    file.SetDownloadPath(downloadPath);
                    file.SetMd5(md5);
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }

            return file;
        }

        //解析文件夹信息
        public static ERR_CODE ParsePathInfoFolder(string strRet)
        {
            // Works like ParsePathInfoFile for folders, with seven marker names and
            // ParseSinglePathFolder. A missing data key again returns success without updating
            // DataInfo.
            ERR_CODE nRet = ERR_CODE.OPERATION_FAILED;
            if (string.IsNullOrEmpty(strRet))
            {
                return nRet;
            }

            if (strRet.Contains("fileCount") && strRet.Contains("folderCount") && strRet.Contains("size") && strRet.Contains("name") && strRet.Contains("path") && strRet.Contains("type") && strRet.Contains("atime"))
            {
                nRet = ERR_CODE.OPERATION_SUCCESS;
                PathInfoFolder path_info_folder = new PathInfoFolder();

                try
                {
                    strRet = strRet.Replace("\"data\":", "*");
                    string[] data = strRet.Split('*');

                    if (data.Length < 2)
                    {
                        return nRet;
                    }

                    if (!string.IsNullOrEmpty(data[1]))
                    {
                        path_info_folder = ParseSinglePathFolder(data[1]);
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }

                DataInfo.UpdataPatInfoFolder(path_info_folder);
            }
            return nRet;
        }

        //解析文件夹信息
        public static PathInfoFolder ParseSinglePathFolder(string strInfo)
        {
            // Counts and size come first in the setter order. A folder object without a numeric
            // fileCount therefore stops at the first setter and is returned with only its
            // defaults.
            PathInfoFolder info = null;
            if (string.IsNullOrEmpty(strInfo))
            {
                return info;
            }

            string folderCount = ParseKeyValue("folderCount", strInfo, false);
            string fileCount = ParseKeyValue("fileCount", strInfo, false);
            string size = ParseKeyValue("size", strInfo, false);
            string name = ParseKeyValue("name", strInfo, true);
            string path = ParseKeyValue("path", strInfo, true);
            path = path.Replace("\\", "");  // 去掉相对路径中的斜杠
            string type = ParseKeyValue("type", strInfo, true);
            string mode = ParseKeyValue("mode", strInfo, true);
            string atime = ParseKeyValue("atime", strInfo, false);
            string ctime = ParseKeyValue("ctime", strInfo, false);
            string mtime = ParseKeyValue("mtime", strInfo, false);
            string isReadable = ParseKeyValue("isReadable", strInfo, false);
            string isWritable = ParseKeyValue("isWriteable", strInfo, false);

            if (null != name)
            {
                info = new PathInfoFolder();
                try
                {
                    info.SetFileCount(int.Parse(fileCount));
                    info.SetFolderCount(int.Parse(folderCount));
                    info.SetSize(long.Parse(size));
                    info.SetName(name);
                    info.SetPath(path);
                    info.SetFolderType(type);
                    info.SetMode(mode);
                    info.SetAtime(long.Parse(atime));
                    info.SetCtime(long.Parse(ctime));
                    info.SetMtime(long.Parse(mtime));
                    info.SetIsRead(int.Parse(isReadable));
                    info.SetIsWrite(int.Parse(isWritable));
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }

            return info;
        }

        // 解析账户列表
        public static int ParseUserList(string strRet)
        {
            // Builds the account list from the array after the first "data": key and passes it to
            // DataInfo, even when it is empty or cut short by an exception. A reply without the
            // four marker names, or without a data key, returns -1 and stores nothing.
            int nRet = -1;
            List<UserList> lists = new List<UserList>();
            if (string.IsNullOrEmpty(strRet))
            {
                return nRet;
            }

            if (strRet.Contains("name") && strRet.Contains("path") && strRet.Contains("userID") && strRet.Contains("role"))
            {
                nRet = 0;
                try
                {
                    strRet = strRet.Replace("\"data\":", "*");
                    string[] data = strRet.Split('*');

                    if (data.Length < 2)
                    {
                        return -1;
                    }

                    if (!string.IsNullOrEmpty(data[1]))
                    {
                        string[] strSections = null;
                        strSections = ParseSection(data[1]);

                        foreach (string str in strSections)
                        {
                            UserList user = ParseSingleUserInfo(str);
                            if (user != null)
                            {
                                lists.Add(user);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }

                DataInfo.UpdataUserList(lists);
            }

            return nRet;
        }

        //解析用户列表信息
        public static UserList ParseSingleUserInfo(string strInfo)
        {
            // All three fields are read in string mode, which takes the text between the next two
            // quotes after each key's ':'. A user without a name gives null and is left out of the
            // list.
            UserList info = null;
            if (string.IsNullOrEmpty(strInfo))
            {
                return info;
            }

            string name = ParseKeyValue("name", strInfo, true);
            string userID = ParseKeyValue("userID", strInfo, true);
            string role = ParseKeyValue("role", strInfo, true);

            if (null != name)
            {
                info = new UserList();
                try
                {
                    info.SetName(name);
                    info.SetUserid(userID);
                    info.SetRole(role);
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }
            return info;
        }

        //解析设备信息
        public static int ParseDevinfo(string strInfo)
        {
            // Returns 0 when the Bios, Serial_Number and Version names all appear, and then stores
            // a Dev_Info built from the reply in DataInfo. ParseHttpBody checks the cast result of
            // this method before updating the online state.
            int nRet = -1;

            if (string.IsNullOrEmpty(strInfo)) return -1;

            if (strInfo.Contains("Bios") && strInfo.Contains("Serial_Number") && strInfo.Contains("Version"))
            {
                nRet = 0;
                string Bios = ParseKeyValue("Bios", strInfo);
                string serialNum = ParseKeyValue("Serial_Number", strInfo);
                string model = ParseKeyValue("Model", strInfo);
                string version = ParseKeyValue("Version", strInfo);
                string active = ParseKeyValue("active", strInfo, false);
                // "uuid" matches the first occurrence of that text, which would fall inside
                // "uuid_type" if that key came first.
                string uuid = ParseKeyValue("uuid", strInfo, true);
                string uuid_type = ParseKeyValue("uuid_type", strInfo, false);


                if (null != Bios)
                {
                    Dev_Info info = new Dev_Info();
                    try
                    {
                        info.SetBios(Bios);
                        info.SetSerialNumber(serialNum);
                        info.SetVersion(version);
                        // An empty or missing model falls back to a fixed default model string.
                        if (string.IsNullOrEmpty(model))
                        {
                            info.SetModel("HS-AFS-H304");
                        }
                        else
                        {
                            info.SetModel(model);
                        }
                        // active and uuid_type are unquoted numbers. A missing value makes
                        // int.Parse throw, and the device info is still stored with the fields
                        // after it unset; the uuid is set first so that it is kept.
                        info.SetUUid(uuid);
                        info.SetActive(int.Parse(active));
                        info.SetUUidType(int.Parse(uuid_type));
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                    }
                    DataInfo.UpdateDevInfo(info);
                }
            }

            return nRet;
        }

        // 解析树列表
        public static int ParseTreeList(string strRet)
        {
            // Looks for a root entry under "data": named with the Chinese literal, or else one
            // named Home, and stores that entry's own path in DataInfo.g_strMyDocumentPath. The
            // literal is checked first anywhere in the reply, so it wins when both appear. Either
            // branch returns 0 even when no matching entry is found.
            int nRet = -1;
            if (string.IsNullOrEmpty(strRet))
            {
                return nRet;
            }

            if (strRet.Contains("我的文档"))
            {
                nRet = 0;
                try
                {
                    strRet = strRet.Replace("\"data\":", "*");
                    string[] data = strRet.Split('*');

                    if (data.Length < 2)
                    {
                        return -1;
                    }

                    if (!string.IsNullOrEmpty(data[1]))
                    {
                        string[] strSections = null;
                        // 这里获取得到的data数据是一个json数组，故先将其按照"{", "}"分段，保存到strSections数组中，以待进一步操作
                        strSections = ParseSection(data[1]);

                        foreach (string str in strSections)
                        {
                            // strName is null for an object without a name, so Equals throws and
                            // the catch ends the search.
                            string strName = ParseKeyValue("name", str);
                            if (strName.Equals("我的文档"))
                            {
                                string strchild = ParseKeySection("children", str); //获取到section串
                                // The children block is masked out so that the "path" lookup
                                // cannot pick up a child folder's path. It finds the entry's own
                                // path.
                                // An entry without children has nothing to mask.
                                string strtemp = string.IsNullOrEmpty(strchild) ? str : str.Replace(strchild, "*");  //获取到section串strchild，并将这个串替换成*
                                string strValue = ParseKeyValue("path", strtemp); //主要是获取这个*，就是现在的path
                                // Removing backslashes undoes the `\/` escape in the stored path.
                                strValue = strValue.Replace("\\", "");  
                                DataInfo.g_strMyDocumentPath = strValue;
                                break;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }
            else if (strRet.Contains("Home"))
            {
                nRet = 0;
                try
                {
                    strRet = strRet.Replace("\"data\":", "*");
                    string[] data = strRet.Split('*');

                    if (data.Length < 2)
                    {
                        return -1;
                    }

                    if (!string.IsNullOrEmpty(data[1]))
                    {
                        string[] strSections = null;
                        //这边分片跟我的文档不同，我们需要确定‘Home’路径的下标
                        strSections = ParseSection(data[1]);

                        // Same steps as the branch above, matching Home instead. The path also
                        // goes into g_strMyDocumentPath.
                        foreach (string str in strSections)
                        {
                            string strName = ParseKeyValue("name", str);
                            if (strName.Equals("Home"))
                            {
                                string strchild = ParseKeySection("children", str); //获取到section串
                                string strtemp = string.IsNullOrEmpty(strchild) ? str : str.Replace(strchild, "*");  //获取到section串strchild，并将这个串替换成*
                                string strValue = ParseKeyValue("path", strtemp); //主要是获取这个*，就是现在的path
                                strValue = strValue.Replace("\\", "");
                                DataInfo.g_strMyDocumentPath = strValue;
                                break;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
            }

            return nRet;
        }

        //解析访问方式
        public static int ParseAccessMethod(string strInfo)
        {
            // Logs the raw reply. When all five access field names appear, it sets
            // DataInfo.g_IsAccessSend, reads the address and four numbers, and stores an
            // AccessMethod. Returns 0 in that case and -1 otherwise, with the flag logged before
            // and after.
            int nRet = -1;

            if (string.IsNullOrEmpty(strInfo)) return -1;

            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "GetAccessMethod : 回复" + strInfo);

            if (strInfo.Contains("pub_reaccess_addr") && strInfo.Contains("port_map_http") && strInfo.Contains("port_map_https") && strInfo.Contains("port_reaccess_type") && strInfo.Contains("pub_reaccess_switch"))
            {
                nRet = 0;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsAccessSend" + DataInfo.g_IsAccessSend.ToString());
                DataInfo.g_IsAccessSend = true;
                string addr = ParseKeyValue("pub_reaccess_addr", strInfo);
                // The key includes its closing quote so it cannot match the start of
                // port_map_https, which shares the prefix port_map_http. For example,
                // `"port_map_https": 443, "port_map_http": 80` would otherwise yield 443.
                string portHttp = ParseKeyValue("port_map_http\"", strInfo, false);
                string portHttps = ParseKeyValue("port_map_https", strInfo, false);
                string portType = ParseKeyValue("port_reaccess_type", strInfo, false);
                string pubswitch = ParseKeyValue("pub_reaccess_switch", strInfo, false);

                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "GetAccessMethod : " + strInfo);

                if (null != addr)
                {
                    AccessMethod access = new AccessMethod();
                    try
                    {
                        access.SetPubreaccessAddr(addr);
                        // A non-numeric port skips the remaining setters, and the AccessMethod is
                        // still stored with whatever was set. A missing address leaves DataInfo's
                        // access method unchanged.
                        access.SetPortMapHttp(int.Parse(portHttp));
                        access.SetPortMapHttps(int.Parse(portHttps));
                        access.SetPortType(int.Parse(portType));
                        access.SetPubSwitch(int.Parse(pubswitch));
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                    }
                    DataInfo.UpdateAccessMethod(access);
                }
            }
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsAccessSend" + DataInfo.g_IsAccessSend.ToString());

            return nRet;
        }
    }
}
