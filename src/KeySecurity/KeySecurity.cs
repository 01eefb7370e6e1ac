/*
 * Builds and checks license activation keys. A key is the Base64 of a JSON ActivationModel whose
 * ActivationCode field is itself Base64-encoded. GenerateKeyActivate rejects purchase codes on a
 * downloaded block list, looks the code up with a remote sale service, and records the returned
 * item id in the key. IsProductActive reads a key file from the machine-wide application data
 * folder and reports the product active when a per-user copy matches it or can be created from it.
 * The block list is cached in a static field shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using static KeySecurity.KeySecurity;
using WASender.Models;
using Newtonsoft.Json;
using System.IO;

namespace KeySecurity
{
    public class KeySecurity
    {
        /// <summary>
        /// Null until the first successful download in IsBlockListed; after that it is reused for
        /// the life of the process.
        /// </summary>
        public static List<string> blockList;
        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(base64EncodedBytes);
        }

        public static string GenerateKeyActivate(string ActivationCode, int Days, string PurchaseCode)
        {
            if (IsBlockListed(PurchaseCode))
            {
                throw new Exception("This purchase code is Blocked");
            }
            PurchaseCodeModel validatePurchaseCode;
            try
            {
                validatePurchaseCode = ValidatePurchase(PurchaseCode);
            }
            catch (Exception ex)
            {
                // Rethrows any lookup failure as a plain Exception that keeps only the original
                // message.
                throw new Exception(ex.Message);
            }

            ActivationModel model = new ActivationModel();
            model.ActivationCode = Base64Encode(ActivationCode);
            model.validDays = Days;
            model.StartDate = DateTime.Now;
            // The end date is the start plus the valid days, so Days = 30 issued now ends exactly
            // 30 days from now, at the same time of day.
            model.EndDate = model.StartDate;
            model.EndDate = model.EndDate.AddDays(model.validDays);
            model.Item_id = validatePurchaseCode.item.id;
            model.purchasecode = PurchaseCode;
            string json = JsonConvert.SerializeObject(model);
            string Key = Base64Encode(json);
            return Key;
        }

        public static bool IsProductActive(string WaSenderFolderName, string ActivationFile)
        {
            var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var WaSenderFolderNameDir = Path.Combine(commonAppData, WaSenderFolderName);
            if (!Directory.Exists(WaSenderFolderNameDir))
            {
                Directory.CreateDirectory(WaSenderFolderNameDir);
            }

            var ActivationFilePath = Path.Combine(WaSenderFolderNameDir, ActivationFile);
            if (File.Exists(ActivationFilePath))
            {
                string Key = File.ReadAllText(ActivationFilePath);
                // This decode runs before the try, so a file that is not valid Base64 throws a
                // FormatException to the caller instead of returning false.
                string DecodedKey = Base64Decode(Key);
                try
                {
                    var model = JsonConvert.DeserializeObject<ActivationModel>(DecodedKey);
                    // A null model or a non-Base64 ActivationCode throws here, and the catch turns
                    // that into false.
                    string DecodedActivationCode = Base64Decode(model.ActivationCode);

                    var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    var appDataWaSenderFolderNameDir = Path.Combine(appData, WaSenderFolderName);
                    if (!Directory.Exists(appDataWaSenderFolderNameDir))
                    {
                        Directory.CreateDirectory(appDataWaSenderFolderNameDir);
                    }
                    var appDataKeyFile = Path.Combine(appDataWaSenderFolderNameDir, ActivationFile);

                    // On the first check for this user, the machine-wide key is copied into the
                    // user's folder and accepted.
                    if (!File.Exists(appDataKeyFile))
                    {
                        File.Copy(ActivationFilePath, appDataKeyFile);
                        return true;
                    }
                    else
                    {
                        string keyFromCommon = File.ReadAllText(ActivationFilePath);
                        string keyFromApp = File.ReadAllText(appDataKeyFile);
                        // Later checks need the two files to hold exactly the same text.
                        if (keyFromCommon == keyFromApp)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }


                }
                catch (Exception)
                {
                    return false; ;
                }

            }
            else
            {
                return false;
            }
        }

        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        public static bool IsBlockListed(string PurchaseCode)
        {
            try
            {
                // A failed download leaves the list null, so the next call tries again.
                if (blockList == null)
                {

                    WebClient client = new WebClient();
                    client.Headers.Set("Authorization", "Bearer <ENVATO_API_TOKEN>");
                    client.Headers.Set("User-Agent", "Purchase code verification");
                    // The random GUID makes each request URL unique, which keeps intermediate
                    // caches from returning an old list.
                    string response = client.DownloadString("http://licensing.example/blocklist.json?v=" + Guid.NewGuid().ToString());
                    blockList = JsonConvert.DeserializeObject<List<string>>(response);

                }
                // Matching is exact and case-sensitive.
                if (blockList.Where(x => x == PurchaseCode).Count() > 0)
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
            }
            return false;

        }
        public static PurchaseCodeModel ValidatePurchase(string PurchaseCode)
        {

            PurchaseCodeModel model = new PurchaseCodeModel();
            // These settings are process-wide and also apply to later connections made elsewhere
            // in the program.
            System.Net.ServicePointManager.Expect100Continue = true;
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            WebClient client = new WebClient();
            client.Headers.Set("Authorization", "Bearer <ENVATO_API_TOKEN>");
            client.Headers.Set("User-Agent", "Purchase code verification");

            // DownloadString throws on a non-success HTTP status, and GenerateKeyActivate reports
            // that as its own exception.
            string response = client.DownloadString("https://api.envato.com/v3/market/author/sale?code=" + PurchaseCode);
            model = JsonConvert.DeserializeObject<PurchaseCodeModel>(response);

            return model;


        }


    }
}
