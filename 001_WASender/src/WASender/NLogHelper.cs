/*
 * Writes the program's log through NLog to WASender.log in the program's data folder.
 */
using System;
using System.IO;
using NLog;

namespace WASender
{
    public static class NLogHelper
    {
        private static readonly Logger _logger = CreateLogger();

        private static Logger CreateLogger()
        {
            if (LogManager.Configuration == null)
            {
                var config = new NLog.Config.LoggingConfiguration();
                var file = new NLog.Targets.FileTarget("file") { FileName = Path.Combine(Config.GetDataFolder(), "WASender.log") };
                config.AddRuleForAllLevels(file);
                LogManager.Configuration = config;
            }
            return LogManager.GetLogger("WASender");
        }

        public static void Info(string message) => _logger.Info(message);

        public static void Debug(string message) => _logger.Debug(message);

        public static void Warn(string message) => _logger.Warn(message);

        public static void Error(string message, Exception ex) => _logger.Error(ex, message);
    }
}
