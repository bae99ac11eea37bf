/*
 * Stand-in for the outside update-check library SoftUpdata, which is not to be had here. It is a
 * small working replacement compiled into the app: off the UI thread it reads the newest version
 * text from the address in App.config (UpdateCheckUrl, this machine by default), compares it with
 * the running version and tells the user what it found.
 */
using System;
using System.Configuration;
using System.Net;
using System.Threading.Tasks;
using System.Windows;

namespace SoftUpdata
{
    public static class StartCheck
    {
        /// <summary>
        /// currentVersion is the shown version text, e.g. "V1.0.0". An automatic check (manual
        /// false) speaks only when a newer version exists; a manual one also says when the
        /// version is current or the check failed.
        /// </summary>
        public static void StartUpdateCheck(string currentVersion, bool manual)
        {
            string url = ConfigurationManager.AppSettings["UpdateCheckUrl"];
            Task.Run(() =>
            {
                try
                {
                    string newest;
                    using (WebClient client = new WebClient())
                    {
                        newest = client.DownloadString(url).Trim();
                    }
                    if (ParseVersion(newest) > ParseVersion(currentVersion))
                    {
                        MessageBox.Show("发现新版本 " + newest + "，当前版本 " + currentVersion);
                    }
                    else if (manual)
                    {
                        MessageBox.Show("当前已是最新版本 " + currentVersion);
                    }
                }
                catch (Exception ex)
                {
                    if (manual)
                    {
                        MessageBox.Show("检查更新失败: " + ex.Message);
                    }
                }
            });
        }

        private static Version ParseVersion(string text)
        {
            return new Version(text.Trim().TrimStart('V', 'v'));
        }
    }
}
