/*
 * Writes the program's log through NLog to WASender.log in the program's data folder (NLog.config).
 */
using System;
using NLog;

namespace WASender
{
    public static class NLogHelper
    {
        // NLog.config beside the program sends every logger to WASender.log.
        private static readonly Logger _logger = LogManager.GetLogger("WASender");

        public static void Info(string message) => _logger.Info(message);

        public static void Debug(string message) => _logger.Debug(message);

        public static void Warn(string message) => _logger.Warn(message);

        public static void Error(string message, Exception ex) => _logger.Error(ex, message);
    }
}
