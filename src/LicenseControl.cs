/*
 * Talks to the activation server for the license stored on disk and for first-time activation.
 * CheckLicenseFile reads the saved license code and first probes the server with
 * CheckActivationServer. It then posts the code to the verify endpoint with headers carrying the
 * API key, a hardware id from GetHWID and the public IP. CheckLicense posts a license key to the
 * activate endpoint and, on success, writes the returned license code to the license file that
 * CheckLicenseFile later reads. Each path returns a one-entry dictionary whose key is
 * "LicencaValida" on success or a "false"-prefixed key otherwise.
 */
using Async.Reviser;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public class LicenseControl
{
    public static Dictionary<object, object> CheckLicenseFile()
    {
        //Verifica se a pasta existe
        if (!Directory.Exists(LicenseConstants.licenseFolderPath))
        {
            // The folder is created even when no license file exists, so that CheckLicense can
            // later write the file without creating the directory itself.
            Directory.CreateDirectory(LicenseConstants.licenseFolderPath);
        }

        if (File.Exists(LicenseConstants.licenseFilePath))
        {
            string code = string.Empty;
            using (StreamReader sr = new StreamReader(LicenseConstants.licenseFilePath))
            {
                // Only the first line is used; an empty file gives null, which is concatenated
                // into the request as empty text.
                code = sr.ReadLine();
            }

            if (CheckActivationServer(LicenseConstants.myServerUrl))
            {
                // Only WebException is caught here; other exceptions, such as a short response
                // that makes array[1] go out of range, propagate to the caller.
                try
                {
                    // This setting is process-wide, so it also applies to every later HTTP request
                    // in the application.
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                    //Cria a requisição
                    var authinfo = "{\"product_id\": \"" + LicenseConstants.myServerProductId + "\",\"license_file\":\"" + code + "\"}";
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(LicenseConstants.myServerUrl + "/api/verify_license");
                    httpWebRequest.Method = "POST";
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Headers.Add("LB-API-KEY", LicenseConstants.myServerApiKey);
                    httpWebRequest.Headers.Add("LB-URL", "http://" + LicenseControl.GetHWID() + ".hwid");
                    httpWebRequest.Headers.Add("LB-IP", ComputerDataControl.GetMyIP().ToString());
                    // UTF-8 encoding is done twice, once for the bytes and once for the length;
                    // both produce the same array.
                    httpWebRequest.GetRequestStream().Write(Encoding.UTF8.GetBytes(authinfo), 0, Encoding.UTF8.GetBytes(authinfo).Count());

                    var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    var rd = new StreamReader(httpWebResponse.GetResponseStream());

                    var ret = rd.ReadToEnd();
                    rd.Close(); httpWebResponse.Close();
                    ret = ret.Replace("\"", string.Empty);
                    ret = ret.Trim(new char[1] { '{' });
                    ret = ret.Trim(new char[1] { '}' });
                    // Splitting is done by hand rather than with JSON. Example:
                    // {"status":false,"message":"x"} becomes "status:false,message:x", giving
                    // array[0] "status:false" and array[1] "message:x". A message containing a
                    // comma or colon is cut at that character.
                    var array = ret.Split(',');

                    // Only the first field decides the outcome; any text in it containing "false"
                    // counts as a failure.
                    if (array[0].Contains("false"))
                    {
                        if (LicenseControl.GetHWID() != null)
                        {
                            // Shows the text after the first colon of the second field, e.g. "x"
                            // from "message:x".
                            System.Windows.Forms.MessageBox.Show(array[1].Split(':')[1], "Aviso");
                        }
                        return new Dictionary<object, object> { { "false", MethodoInfo.IPEndPointer(ret, code, LicenseConstants.myServerProductId) } };
                    }
                    else
                    {
                        return new Dictionary<object, object> { { "LicencaValida", MethodoInfo.IPEndPointer(ret, code, "YOUR_PRODUCT_ID") } };
                    }
                }
                catch (WebException ex)
                {
                    Console.WriteLine("CheckLicenseFile() - Ex.: " + ex?.ToString());
                    return new Dictionary<object, object> { { "false", MethodoInfo.IPEndPointer("00.00.00.03", code, LicenseConstants.myServerProductId) } };
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("O Servidor de Ativação não está disponível, verifique a sua conexão de internet ou contate o Suporte!", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return new Dictionary<object, object> { { "false", MethodoInfo.IPEndPointer("00.00.00.04", code, LicenseConstants.myServerProductId) } };
            }
        }
        else
        {
            // No license file means failure without any network call or message box.
            return new Dictionary<object, object> { { "false", MethodoInfo.IPEndPointer("00.00.00.05", "00.00.00.06", LicenseConstants.myServerProductId) } };
        }
    }

    /// <summary>
    /// Activation of a new key; clientName may be null, which is concatenated as empty text inside
    /// the JSON.
    /// </summary>
    public static Dictionary<object, object> CheckLicense(string licenseKey, string clientName = null)
    {
        if (CheckActivationServer(LicenseConstants.myServerUrl))
        {
            try
            {
                //Cria a requisição
                var authinfo = "{\"product_id\": \"" + LicenseConstants.myServerProductId + "\",\"license_code\":\"" + licenseKey + "\",\"client_name\":\"" + clientName + "\",\"verify_type\":\"non_envato\"}";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(LicenseConstants.myServerUrl + "/api/activate_license");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("LB-API-KEY", LicenseConstants.myServerApiKey);
                httpWebRequest.Headers.Add("LB-URL", "http://" + GetHWID() + ".hwid");
                httpWebRequest.Headers.Add("LB-IP", ComputerDataControl.GetMyIP().ToString());
                httpWebRequest.GetRequestStream().Write(Encoding.UTF8.GetBytes(authinfo), 0, Encoding.UTF8.GetBytes(authinfo).Count());

                System.Console.WriteLine(httpWebRequest.ToString());

                //Captura a resposta da requisição
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var rd = new StreamReader(httpWebResponse.GetResponseStream());

                var ret = rd.ReadToEnd();
                rd.Close(); httpWebResponse.Close();
                ret = ret.Replace("\"", string.Empty);
                ret = ret.Trim(new char[1] { '{' });
                ret = ret.Trim(new char[1] { '}' });
                var array = ret.Split(',');

                // Unlike the verify path, the first field must contain "true" to succeed; text
                // containing neither value falls to the last branch.
                if (array[0].Contains("false"))
                {
                    System.Windows.Forms.MessageBox.Show("Ocorreu algum problema na ativação, os dados podem estar incorretos ou a licença está inválida, contate o Suporte!", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                    return new Dictionary<object, object> { { "false1", MethodoInfo.IPEndPointer(ret, "", LicenseConstants.myServerProductId) } };
                }
                else if (array[0].Contains("true"))
                {
                    try
                    {
                        using (StreamWriter outputFile = new StreamWriter(LicenseConstants.licenseFilePath))
                        {
                            // Writes the value after the colon in the fourth field. Example:
                            // "status:true,message:ok,data:d,lic_response:ABC" stores "ABC", the
                            // line that CheckLicenseFile reads later.
                            outputFile.WriteLine(array[3].Split(':')[1]);
                        }

                        return new Dictionary<object, object> { { "LicencaValida", MethodoInfo.IPEndPointer(ret, array[3].Split(':')[1], LicenseConstants.myServerProductId) } };
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("Ocorreu algum problema na ativação, tente novamente ou contate o Suporte!", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return new Dictionary<object, object> { { "false", MethodoInfo.IPEndPointer(ret, array[3].Split(':')[1], LicenseConstants.myServerProductId) } };
                    }
                }
                else
                {
                    // Reaching this branch still requires a fourth field, or the indexing throws
                    // and the outer catch returns "false3".
                    return new Dictionary<object, object> { { "false", MethodoInfo.IPEndPointer(ret, array[3].Split(':')[1], LicenseConstants.myServerProductId) } };
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CheckLicense() - Ex.: " + ex?.ToString());
                return new Dictionary<object, object> { { "false3", MethodoInfo.IPEndPointer("00.00.00.03", "00.00.00.04", LicenseConstants.myServerProductId) } };
            }
        }
        else
        {
            System.Windows.Forms.MessageBox.Show("O Servidor de Ativação não está disponível, verifique a sua conexão de internet ou contate o Suporte!", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            return new Dictionary<object, object> { { "false4", MethodoInfo.IPEndPointer("00.00.00.05", "00.00.00.06", LicenseConstants.myServerProductId) } };
        }
    }

    public static bool CheckActivationServer(string server_url)
    {
        try
        {
            using (WebClient wc = new WebClient())
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // The response stream is opened and closed immediately; only reachability matters.
                // A null or unreachable URL throws and yields false.
                using (wc.OpenRead(server_url))
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("CheckActivationServer() - Ex.: " + ex?.ToString());
            return false;
        }
    }

    /// <summary>
    /// Produces a 40-character lowercase hex SHA-1 of processor id plus baseboard serial. Because
    /// each part falls back to a fixed string on WMI failure, the same machine normally gets the
    /// same value on every call.
    /// </summary>
    public static string GetHWID()
    {
        try
        {
            //Captura o ProcessorId e o MotherBoardID
            string ProcessorId = ComputerDataControl.GetProcessorId();
            string MotherBoardID = ComputerDataControl.GetMotherBoardID();

            //Gera a HashKey SHA com eles
            string HashKey = GenerateSHA(ProcessorId + MotherBoardID);

            //Salva na constante
            LicenseConstants.myHWID = HashKey;

            //Retorna a HashKey
            return HashKey;
        }
        catch
        {
            return "NULL";
        }
    }

    private static string GenerateSHA(string inputString)
    {
        var sha1 = System.Security.Cryptography.SHA1.Create();
        byte[] bytes = Encoding.UTF8.GetBytes(inputString);
        byte[] hash = sha1.ComputeHash(bytes);
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // Each of the 20 hash bytes becomes two uppercase hex digits, e.g. 0xAB gives "AB",
            // lowered to "ab" on return.
            str.Append(hash[i].ToString("X2"));
        }
        return (str.ToString()).ToLower();
    }

}

/// <summary>
/// Its field names match the comma-separated field order that CheckLicense indexes: status,
/// message, data, lic_response.
/// </summary>
internal class LicenseModel
{
    public string status;
    public string message;
    public string data;
    public string lic_response;
}
