/*
 * Tests the licence and update code: the local activation-file check, the hardware id built from
 * the processor and board ids, the calls to the licence server, and the update prompt.
 * LicenceControlTests share one LicenceServer through the "licence" collection and start each test
 * with no licence file on disk. Tests that expect a message wrap the call in a ModalBoxes block
 * and search its All for the text shown to the user. UpdateTests write an update manifest and
 * replace AutoUpdater.ShowPrompt with a delegate that records the prompt and answers Cancel.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace WASender.Tests
{
    public class KeySecurityTests
    {
        [Fact]
        public void IsProductActive_RefusesMissingAndForeignActivationFiles()
        {
            // A folder name built from a fresh GUID means no activation file can exist yet, so the
            // first check has to refuse.
            string folder = "WASenderTest" + Guid.NewGuid().ToString("N");
            Assert.False(KeySecurity.KeySecurity.IsProductActive(folder, "key.lic"));

            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), folder);
            // The content is valid Base64 of plain text, so the refusal rests on what the file
            // says, not on its encoding.
            File.WriteAllText(Path.Combine(dir, "key.lic"), Convert.ToBase64String(Encoding.UTF8.GetBytes("not an activation")));
            Assert.False(KeySecurity.KeySecurity.IsProductActive(folder, "key.lic"));
        }
    }

    public class ComputerDataTests
    {
        [Fact]
        public void GetHWID_WithoutWmi_HashesTheFallbackIds()
        {
            // Without WMI to ask, both ids come back as fixed fallback strings.
            string processor = ComputerDataControl.GetProcessorId();
            string board = ComputerDataControl.GetMotherBoardID();
            Assert.Equal("NOT-GetProcessorId", processor);
            Assert.Equal("NOT-GetMotherBoardID", board);

            // Rebuilds the expected HWID: SHA-1 over the UTF-8 bytes of both ids joined, written
            // as lowercase hex with BitConverter's dashes removed, which gives 40 characters for
            // the 20-byte hash.
            var hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(processor + board));
            Assert.Equal(BitConverter.ToString(hash).Replace("-", "").ToLower(), LicenseControl.GetHWID());
            // myHWID has to hold the same value that GetHWID computes.
            Assert.Equal(LicenseControl.GetHWID(), LicenseConstants.myHWID);
        }
    }
}

namespace WASender.Tests
{
    [CollectionDefinition("licence")]
    public class LicenceCollection : ICollectionFixture<LicenceServer> { }

    [Collection("licence")]
    public class LicenceControlTests
    {
        /// <summary>
        /// Taking the server makes xUnit create the fixture before any test here runs; deleting the
        /// file gives every test a start without a licence.
        /// </summary>
        public LicenceControlTests(LicenceServer server)
        {
            if (File.Exists(LicenseConstants.licenseFilePath))
                File.Delete(LicenseConstants.licenseFilePath);
        }

        [Fact]
        public void CheckLicense_RefusedByServer_WritesNoLicenceFile()
        {
            // Repeated in one process, as the periodic check does: each answer must come back
            // at once, not after the connections of the earlier ones time out.
            for (int i = 0; i < 4; i++)
                using (var boxes = new ModalBoxes())
                {
                    // A refusal shows in the returned dictionary: the LicencaValida key is absent
                    // and a false1 key is present.
                    var result = LicenseControl.CheckLicense("ANY-KEY", "Cliente");
                    Assert.False(result.ContainsKey("LicencaValida"));
                    Assert.True(result.ContainsKey("false1"));
                    Assert.Contains("problema na ativação", boxes.All);
                }
            // This is checked after all four rounds, so none of them may have left a licence file
            // behind.
            Assert.False(File.Exists(LicenseConstants.licenseFilePath));
        }

        [Fact]
        public void CheckLicenseFile_RefusesWithoutFile_AndWhenServerRefusesTheFile()
        {
            // With no licence file, the answer is a dictionary whose only key is "false".
            Assert.Equal("false", LicenseControl.CheckLicenseFile().Keys.Single());

            // The code written here has to come back inside the value under "false" once the
            // server refuses it.
            File.WriteAllText(LicenseConstants.licenseFilePath, "LICENCE-CODE\n");
            using (var boxes = new ModalBoxes())
            {
                var result = LicenseControl.CheckLicenseFile();
                Assert.Equal("false", result.Keys.Single());
                Assert.Contains("LICENCE-CODE", (string)result["false"]);
                Assert.Contains("recusada", boxes.All);
            }
        }

        [Fact]
        public void GetMyIP_WithoutAnAnswer_FallsBackToLoopback()
        {
            // Only ToString is compared, so the fallback is an address object that prints as the
            // loopback address.
            Assert.Equal("127.0.0.1", ComputerDataControl.GetMyIP().ToString());
        }

        [Fact]
        public void CheckActivationServer_ReachesOnlyALiveServer()
        {
            Assert.True(LicenseControl.CheckActivationServer(LicenseConstants.myServerUrl));
            // Nothing listens on port 1 of loopback, so the check has to answer false.
            Assert.False(LicenseControl.CheckActivationServer("http://127.0.0.1:1/"));
        }
    }

    public class UpdateTests
    {
        /// <summary>
        /// Writes a one-item manifest with the given version to the working folder and sets the
        /// installed version to V 2.3.1. It then runs the update check and returns the prompt's
        /// title and text, or null when no prompt comes within three seconds.
        /// </summary>
        private static string Prompted(string manifestVersion)
        {
            File.WriteAllText("update-test.xml", $"<item><version>{manifestVersion}</version><url>http://127.0.0.1/setup.exe</url></item>");
            string prompt = null;
            var done = new System.Threading.ManualResetEventSlim();
            // The replacement prompt records what would have been shown, releases the wait and
            // answers Cancel.
            AutoUpdaterDotNET.AutoUpdater.ShowPrompt = (title, text) => { prompt = title + ": " + text; done.Set(); return System.Windows.Forms.DialogResult.Cancel; };
            Config.AppVersion = "V 2.3.1";
            UpdateConfig.CheckForUpdates();
            // Wait gives up after 3000 ms if the prompt never comes, leaving prompt null, which is
            // how a same-version check shows that it stayed silent.
            done.Wait(3000);
            return prompt;
        }

        [Fact]
        public void CheckForUpdates_OffersANewerVersion_AndStaysSilentForTheSame()
        {
            string prompt = Prompted("2.4.0");
            Assert.NotNull(prompt);
            Assert.StartsWith(Config.AppName + ":", prompt);
            Assert.Contains("2.4.0", prompt);
            // The prompt shows the installed version without the "V " prefix that AppVersion
            // carries.
            Assert.Contains("installed 2.3.1", prompt);
            Assert.Null(Prompted("2.3.1"));
        }

        [Fact]
        public void CheckForUpdates_LogsToTheProgramsLog_FromTheStart()
        {
            // NLog reads its configuration itself, so the update check's logger writes before
            // anything else has set logging up.
            string log = Path.Combine(Config.GetDataFolder(), "WASender.log");
            // Only text written after this point is searched, starting from the log's earlier
            // length, or from 0 when no log exists yet.
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            NLog.LogManager.Configuration = null;
            UpdateConfig.CheckForUpdates();
            // Flush pushes buffered entries into the file before it is read.
            NLog.LogManager.Flush();
            // The logger's full name between bars shows that the entry came from the update
            // check's own logger.
            Assert.Contains("|WASender.UpdateConfig|Checking for application updates", File.ReadAllText(log).Substring((int)before));
        }
    }
}
