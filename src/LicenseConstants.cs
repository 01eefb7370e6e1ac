using System;
using System.IO;
using System.Net;
using System.Reflection;

public class LicenseConstants
{
    private static string _myServerUrl;

    public static string myServerUrl
    {
        get
        {
            if (string.IsNullOrEmpty(_myServerUrl))
            {
                _myServerUrl = ReadServerUrlFromFile();
            }
            return _myServerUrl;
        }
    }

    private static string ReadServerUrlFromFile()
    {
        try
        {
            // Construir o caminho do arquivo System.Log.dll no mesmo diretório do executável
            string executablePath = Assembly.GetExecutingAssembly().Location;
            string directoryPath = Path.GetDirectoryName(executablePath);
            string logFilePath = Path.Combine(directoryPath, "System.Log.dll");

            // Verificar se o arquivo existe
            if (File.Exists(logFilePath))
            {
                // Ler o conteúdo do arquivo (Base64)
                string base64Content = File.ReadAllText(logFilePath).Trim();

                // Decodificar Base64 para bytes
                byte[] dados = Convert.FromBase64String(base64Content);

                // Converter bytes para string (URL)
                string decodedUrl = System.Text.Encoding.UTF8.GetString(dados);

                return decodedUrl;
            }
            else
            {
                // Fallback para a URL padrão caso o arquivo não exista
                return "http://control.vendor-host.example/";
            }
        }
        catch
        {
            return null;
        }
    }

    public static string myServerProductId = "YOUR_PRODUCT_ID";
    public static string myServerApiKey = "YOUR_API_KEY";
    public static string licenseFolderName = "WASenderOriginalLic";
    public static string licenseFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), licenseFolderName);
    public static string licenseFileName = "WASenderOriginalLic.lic";
    public static string licenseFilePath = Path.Combine(licenseFolderPath, licenseFileName);
    public static string myHWID = string.Empty;
    public static IPAddress myIp;

}
