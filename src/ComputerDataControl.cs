/*
 * Reads machine identifiers through WMI (processor id, baseboard serial, and the MAC address of
 * the first IP-enabled adapter) and asks a web service for the public IP. Every method catches its
 * own failures and returns a fixed fallback value instead of throwing. Callers such as the
 * hardware-id hash and the license request headers therefore always get a string or an address.
 * GetMyIP also stores a successful result in LicenseConstants.myIp.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Management;
using System.Net;

public class ComputerDataControl
{

    public static string GetProcessorId()
    {
        try
        {
            string serial = string.Empty;
            SelectQuery slct = new SelectQuery("Win32_processor");
            ManagementObjectSearcher bb = new ManagementObjectSearcher(slct);
            ManagementObjectCollection bbc = bb.Get();
            // With several processor instances the loop keeps overwriting serial, so the last
            // instance enumerated wins. A missing property makes ToString throw, which lands in
            // the catch and yields the fallback string.
            foreach (ManagementObject obj in bbc)
            {
                serial = obj["processorId"].ToString();
            }
            return serial;
        }
        catch (Exception)
        {
            return "NOT-GetProcessorId";
        }
    }

    public static string GetMACAddress()
    {
        try
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                // Only the first adapter with IPEnabled true is taken; once MACAddress is
                // non-empty the remaining adapters are skipped. If no adapter qualifies, the
                // result is an empty string, not the fallback.
                if (MACAddress.Equals(string.Empty))
                {
                    if (Convert.ToBoolean(mo["IPEnabled"]) == true) MACAddress = mo["MacAddress"].ToString();
                    mo.Dispose();
                }
                // Strips separators, e.g. "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E"; running it
                // again on later iterations changes nothing.
                MACAddress = MACAddress.Replace(":", string.Empty);
            }
            return MACAddress;
        }
        catch (Exception)
        {
            return "NOT-GetMACAddress";
        }
    }

    public static string GetMotherBoardID()
    {
        try
        {
            string serial = string.Empty;
            SelectQuery slct = new SelectQuery("Win32_BaseBoard");
            ManagementObjectSearcher bb = new ManagementObjectSearcher(slct);
            ManagementObjectCollection bbc = bb.Get();
            // As with the processor query, the last baseboard instance enumerated supplies the
            // result.
            foreach (ManagementObject obj in bbc)
            {
                serial = obj["SerialNumber"].ToString();
            }
            return serial;
        }
        catch (Exception)
        {
            return "NOT-GetMotherBoardID";
        }
    }

    public static IPAddress GetMyIP()
    {
        IPAddress ipaddresstor;

        using (WebClient client = new WebClient())
        {
            try
            {
                var response = client.DownloadString("http://ip.vendor-host.example/");

                JObject json = JObject.Parse(response);
                string ipaddress = (string)json["ip"];

                // A missing or empty "ip" field returns loopback and leaves LicenseConstants.myIp
                // unchanged. Malformed JSON or unparsable address text is caught below with the
                // same loopback result.
                if (ipaddress is null || string.IsNullOrEmpty(ipaddress))
                {
                    return IPAddress.Parse("127.0.0.1");
                }
                else
                {

                    ipaddresstor = IPAddress.Parse(ipaddress);

                    LicenseConstants.myIp = ipaddresstor;
                    return ipaddresstor;
                }
            }
            catch (Exception)
            {
                return IPAddress.Parse("127.0.0.1");
            }
        }
    }

    public class GetIp
    {
        public string ip { get; set; }
    }

}
