using System;
using System.IO;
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
            string folder = "WASenderTest" + Guid.NewGuid().ToString("N");
            Assert.False(KeySecurity.KeySecurity.IsProductActive(folder, "key.lic"));

            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), folder);
            File.WriteAllText(Path.Combine(dir, "key.lic"), Convert.ToBase64String(Encoding.UTF8.GetBytes("not an activation")));
            Assert.False(KeySecurity.KeySecurity.IsProductActive(folder, "key.lic"));
        }
    }

    public class ComputerDataTests
    {
        [Fact]
        public void GetHWID_WithoutWmi_HashesTheFallbackIds()
        {
            string processor = ComputerDataControl.GetProcessorId();
            string board = ComputerDataControl.GetMotherBoardID();
            Assert.Equal("NOT-GetProcessorId", processor);
            Assert.Equal("NOT-GetMotherBoardID", board);

            var hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(processor + board));
            Assert.Equal(BitConverter.ToString(hash).Replace("-", "").ToLower(), LicenseControl.GetHWID());
            Assert.Equal(LicenseControl.GetHWID(), LicenseConstants.myHWID);
        }
    }
}
