using System.Text.RegularExpressions;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 输入校验：ip地址和密码
    /// </summary>
    public static class Validates
    {
        /// <summary>
        /// A dotted IPv4 address, four numbers of 0-255. Null and "" fail.
        /// </summary>
        public static bool validateIPAddress(string ip)
        {
            if (string.IsNullOrEmpty(ip))
                return false;
            return Regex.IsMatch(ip, @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$");
        }

        /// <summary>
        /// At least min characters, each a letter or a digit. Null fails.
        /// </summary>
        public static bool validatePassword(string password, int min)
        {
            if (password == null)
                return false;
            return Regex.IsMatch(password, "^[a-zA-Z0-9]{" + min + ",}$");
        }
    }
}
