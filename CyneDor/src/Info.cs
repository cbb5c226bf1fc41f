namespace CyneDor
{
    /// <summary>
    /// Holds the current user's identity and role together with the path type being browsed. Every
    /// field starts as an empty string, so a getter called before its setter returns "" rather than
    /// null.
    /// </summary>
    public class Info
    {
        /// <summary>
        /// 路径类型
        /// </summary>
        private string m_strPathtype = "";

        /// <summary>
        /// 用户类型
        /// </summary>
        private string m_strRole = "";

        /// <summary>
        /// 用户Id
        /// </summary>
        private string m_strId = "";

        /// <summary>
        /// 用户名称
        /// </summary>
        private string m_strName = "";

        /// <summary>
        /// 设置路径类型
        /// </summary>
        /// <param name="pathtype"></param>
        public void SetPathType(string pathtype)
        {
            // Stored as given with no check, so passing null here makes GetPathType return null.
            this.m_strPathtype = pathtype;
        }
        /// <summary>
        /// 获取路径类型
        /// </summary>
        /// <returns></returns>
        public string GetPathType()
        {
            return this.m_strPathtype;
        }

        /// <summary>
        /// 设置用户类型
        /// </summary>
        /// <param name="role"></param>
        public void SetRole(string role)
        {
            // The role is kept as free text. No value is checked against a fixed set here.
            this.m_strRole = role;
        }
        /// <summary>
        /// 获取用户类型
        /// </summary>
        /// <returns></returns>
        public string GetRole()
        {
            return this.m_strRole;
        }
        /// <summary>
        /// 设置用户Id
        /// </summary>
        /// <param name="id"></param>
        public void SetId(string id)
        {
            // The id is kept as a string, so leading zeros or non-numeric ids pass through
            // unchanged.
            this.m_strId = id;
        }
        /// <summary>
        /// 获取用户Id
        /// </summary>
        /// <returns></returns>
        public string GetId()
        {
            return this.m_strId;
        }
        /// <summary>
        /// 设置用户名称
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            // Stored as given, including null or an empty name.
            this.m_strName = name;
        }
        /// <summary>
        /// 获取用户名称
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return this.m_strName;
        }
    }
}
