/*
 * Keeps one account's session data: name, password, access token, login time, user ID, role,
 * remaining time and status, each behind simple getters and setters. MakeMD5Code joins the token,
 * login time and, when a role is set, the user ID into one signature string. So setAccessCode and
 * setLoginTime, plus SetRole and SetUserID if wanted, must come before it, and getMD5Code only
 * returns the result after it has run.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace CyneDor
{
    public class AccountInfo
    {
        /// <summary>
        /// Starts logged out until setAccountStatus changes it.
        /// </summary>
        private ACCOUNT_STATUS status = ACCOUNT_STATUS.LOGINOUT;
        private string strUserName;
        private string strAccessToken;
        private string strLoginTime;
        private string strMD5;
        private string strPasswd;
        private int nRemaingTime;

        private string strUserID;
        private string strRole;

        public void setUserName(string name)
        {
            strUserName = name;
        }

        public string getUserName()
        {
            return strUserName;
        }
        
        public void SetUserID(string userID)
        {
            strUserID = userID;
        }

        public void SetRole(string role)
        {
            strRole = role;
        }

        public bool IsAdmin()
        {
            if (strRole == null)
                return true;
            return strRole == "admin";
        }

        public void SetRemainingTime(int nTime)
        {
            nRemaingTime = nTime;
        }

        public int GetRemainingTime()
        {
            return nRemaingTime;
        }

        public void setPasswd(string passwd)
        {
            strPasswd = passwd;
        }

        public string getPasswd()
        {
            return strPasswd;
        }

        public void MakeMD5Code()
        {
            // If either the token or the login time is null or empty, nothing changes and any
            // earlier signature in strMD5 stays.
            if (!string.IsNullOrEmpty(strAccessToken) && !string.IsNullOrEmpty(strLoginTime))
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                // The bytes come from Encoding.Default, so a non-ASCII token can hash differently
                // where the default encoding differs.
                byte[] result = md5.ComputeHash(Encoding.Default.GetBytes(strAccessToken + strLoginTime));
                strMD5 = "";
                // Each of the 16 hash bytes becomes two lowercase hex digits, for example 0x0A
                // gives "0a", making a 32-character prefix.
                foreach (byte b in result)
                {
                    this.strMD5 += String.Format("{0:x2}", b);
                }
                // "%3A" is a percent-encoded colon, so the result reads hash:loginTime in
                // URL-encoded form.
                strMD5 += "%3A";
                strMD5 += strLoginTime;

                // The user ID is appended only when a role has been set.
                if (strRole != null)
                {
                    strMD5 += "%3A";
                    strMD5 += strUserID;
                }
            }
        }

        public string getMD5Code()
        {
            return strMD5;
        }

        public void setAccessCode(string strAccessCode)
        {
            strAccessToken = strAccessCode;
        }

        public string getAccessCode()
        {
            return strAccessToken;
        }

        public void setLoginTime(string strTime)
        {
            strLoginTime = strTime;
        }

        public string getLoginTime()
        {
            return strLoginTime;
        }

        public void setAccountStatus(ACCOUNT_STATUS sta)
        {
            status = sta;
            // Every status change is also written to the runtime log.
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "设置网络状态"+sta.ToString());
        }

        public ACCOUNT_STATUS getAccoutStatus()
        {
            return status;
        }
    }
}
