namespace CyneDor
{
    /// <summary>
    /// One entry of a user list holding an id, a name and a role. All three default to empty
    /// strings.
    /// </summary>
    public class UserList
    {
        private string m_strUserId = string.Empty;

        private string m_strName = string.Empty;

        private string m_strRole = string.Empty;

        /// <summary>
        /// 设置用户Id
        /// </summary>
        /// <param name="id"></param>
        public void SetUserid(string id)
        {
            // The setter is spelled SetUserid while the getter is GetUserId, so the two names
            // differ in case.
            this.m_strUserId = id;
        }
        /// <summary>
        /// 获取用户Id
        /// </summary>
        /// <returns></returns>
        public string GetUserId()
        {
            return this.m_strUserId;
        }

        /// <summary>
        /// 设置用户名
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            // Stored as given, with no uniqueness check across entries.
            this.m_strName = name;
        }
        /// <summary>
        /// 获取用户名
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return this.m_strName;
        }
        /// <summary>
        /// 设置用户角色
        /// </summary>
        /// <param name="role"></param>
        public void SetRole(string role)
        {
            // The role is free text, just as in Info.
            this.m_strRole = role;
        }
        /// <summary>
        /// 获取用户角色
        /// </summary>
        /// <returns></returns>
        public string GetRole()
        {
            return this.m_strRole;
        }
    }
}
