/*
 * Sets the updater's installed version from the cleaned config string, applies the prompt options,
 * then starts the manifest check. CheckForUpdates is the only public entry point,
 * GetCurrentVersion supplies its version, and both write to one shared class logger. The installed
 * version has to be set before Start is called.
 */
using AutoUpdaterDotNET;
using NLog;
using System;
using System.Reflection;

/// <summary>
/// Update Manager Configuration
/// Configure these settings to point to your update server
/// </summary>
namespace WASender
{
    public static class UpdateConfig
    {
        // Update server manifest location
        public static string UpdateManifestUrl => System.Configuration.ConfigurationManager.AppSettings["UpdateManifestUrl"] ?? "https://updates.example/updates/update.xml";

        /// <summary>
        /// Check for updates using the configured update server
        /// </summary>
        public static void CheckForUpdates()
        {
            // If the cleaned string is not a valid Version, new Version throws, the error is
            // logged below and no check is started.
            try
            {
                _logger.Info("Checking for application updates...");

                // Set current version (must match version in manifest)
                AutoUpdater.InstalledVersion = new Version(GetCurrentVersion());

                // Configure update behavior
                AutoUpdater.ShowSkipButton = true;
                AutoUpdater.ShowRemindLaterButton = true;
                AutoUpdater.RunUpdateAsAdmin = true;
                AutoUpdater.ReportErrors = false; // Set to true for debugging
                AutoUpdater.Synchronous = false; // Don't block application startup
                AutoUpdater.AppTitle = Config.AppName;

                // Start update check (non-blocking)
                AutoUpdater.Start(
                    UpdateManifestUrl,
                    (Assembly)null // Use the default assembly
                );

                _logger.Info("Update check initiated successfully.");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to initialize auto-updater");
                // Don't show error to user - app should continue normally
            }
        }

        /// <summary>
        /// Get current application version from the application config
        /// </summary>
        private static string GetCurrentVersion()
        {
            try
            {
                // Get version from config
                string version = Config.AppVersion
                    .Replace("V ", "")
                    .Replace("v ", "")
                    .Replace("V", "")
                    .Replace("v", "")
                    .Trim();

                // For example, "V 2.3.1" arrives here as "2.3.1". Every v in the string is
                // removed, not only a leading one.
                _logger.Debug("Current application version: {0}", version);
                return version;
            }
            catch
            {
                // This value parses as a Version, so the check still runs when reading the config
                // fails.
                return "1.0.0"; // Fallback version
            }
        }

        /// <summary>
        /// NLog names this logger after UpdateConfig.
        /// </summary>
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    }
}
