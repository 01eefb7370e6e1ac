/*
 * The program's name, version and data folder.
 */
using System;
using System.Configuration;
using System.IO;

namespace WASender
{
    public static class Config
    {
        public static string AppName = "WASender";
        public static string AppVersion = "V 1.0.0";

        /// <summary>The chat client's address (setting ChatUrl).</summary>
        public static string ChatUrl = ConfigurationManager.AppSettings["ChatUrl"] ?? "https://web.whatsapp.com/";

        /// <summary>The folder of the injected scripts (setting ScriptFolder; default: the program's folder).</summary>
        public static string ScriptFolder = string.IsNullOrEmpty(ConfigurationManager.AppSettings["ScriptFolder"]) ? AppDomain.CurrentDomain.BaseDirectory : ConfigurationManager.AppSettings["ScriptFolder"];

        /// <summary>Chrome mode: chromedriver's folder and the browser's file (settings ChromeDriverFolder, ChromeBinary; empty: Selenium's own lookup).</summary>
        public static string ChromeDriverFolder = ConfigurationManager.AppSettings["ChromeDriverFolder"] ?? "";
        public static string ChromeBinary = ConfigurationManager.AppSettings["ChromeBinary"] ?? "";

        public static string GetDataFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The profile folder of Chrome (browserType 1).</summary>
        public static string GetChromeProfileFolder()
        {
            return Path.Combine(GetDataFolder(), "ChromeProfile");
        }

        /// <summary>The profile folder of the chatbot's browser.</summary>
        public static string GetChromeProfileFolderBot()
        {
            return Path.Combine(GetDataFolder(), "ChromeProfileBot");
        }
    }
}
