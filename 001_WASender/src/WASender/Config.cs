/*
 * The program's name, version and data folder.
 */
using System;
using System.IO;

namespace WASender
{
    public static class Config
    {
        public static string AppName = "WASender";
        public static string AppVersion = "V 1.0.0";

        public static string GetDataFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The profile folder of the chatbot's browser.</summary>
        public static string GetChromeProfileFolderBot()
        {
            return Path.Combine(GetDataFolder(), "ChromeProfileBot");
        }
    }
}
