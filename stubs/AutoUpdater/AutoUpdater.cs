/*
 * Stand-in for the auto-updater library (not served here): reads the update manifest
 * (<item><version/><url/></item>), compares its version with InstalledVersion and, when it is
 * newer, offers it in a prompt. Nothing is downloaded or installed.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static Version InstalledVersion;
        public static bool ShowSkipButton = true;
        public static bool ShowRemindLaterButton = true;
        public static bool RunUpdateAsAdmin = true;
        public static bool ReportErrors;
        public static bool Synchronous;
        public static string AppTitle;

        /// <summary>Shows the prompt; tests replace it to read what would be shown.</summary>
        public static Func<string, string, DialogResult> ShowPrompt = (title, text) =>
            MessageBox.Show(text, title, ShowRemindLaterButton ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo);

        public static void Start(string appCast, Assembly myAssembly = null)
        {
            if (Synchronous)
                Check(appCast);
            else
                new Thread(() => Check(appCast)) { IsBackground = true }.Start();
        }

        private static void Check(string appCast)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(appCast);
                var version = new Version(doc.SelectSingleNode("/item/version").InnerText.Trim());
                string url = doc.SelectSingleNode("/item/url")?.InnerText.Trim();
                if (version > InstalledVersion)
                {
                    string buttons = "Yes: update" + (ShowSkipButton ? ", No: skip" : "") + (ShowRemindLaterButton ? ", Cancel: remind later" : "");
                    ShowPrompt(AppTitle, $"{AppTitle} {version} is available (installed {InstalledVersion}).\n{url}\n{buttons}");
                }
            }
            catch (Exception ex)
            {
                if (ReportErrors)
                    MessageBox.Show(ex.Message, AppTitle);
            }
        }
    }
}
