/*
 * Keeps the signed-in account's state in static properties and persists it in user-scoped
 * application settings. RunAsync_Login posts the credentials as JSON and returns the parsed
 * response. SaveAccountInformation writes the result to the settings, and InitiateAccountStatus
 * copies the settings back into the static properties, so settings must be saved before they are
 * reloaded. updateCount posts with the stored bearer token, saves the returned download count and
 * reloads the state. The password is stored encrypted for the current Windows user.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AI_Image_Enalrger_Win.Helper
{
    public class AppHelper
    {
        /// <summary>
        /// Both endpoint addresses are fixed once, when the type is first used.
        /// </summary>
        internal static string REQUEST_LOGIN_URL = getMainURL() + "api/User/Login";
        internal static string REQUEST_UPDATECOUNT_URL = getMainURL() + "api/User/UpdateDownloadCount";
        internal static string savePath { get; set; }
        internal static bool loginStatus { get; set; }
        internal static string memberType { get; set; }
        internal static string createDate { get; set; }
        internal static string token { get; set; }
        internal static string username { get; set; }
        internal static string password { get; set; }
        internal static int image_Width { get; set; }
        internal static int image_Height { get; set; }
        internal static bool if8xChecked { get; set; }
        internal static string imageLeftCounts { get; set; }
        internal static int freeImageLeft { get; set; }


        static string getMainURL()
        {
             return "https://member.photo-service.example/";
        }


        public static void InitiateAccountStatus()
        {
            // Copies every persisted value into the statics, decrypting the password on the way.
            loginStatus = Properties.Settings.Default.status;
            memberType = Properties.Settings.Default.type;
            createDate = Properties.Settings.Default.createDate;
            token = Properties.Settings.Default.token;
            username = Properties.Settings.Default.username;
            password = UnprotectPassword(Properties.Settings.Default.password);
            imageLeftCounts = Properties.Settings.Default.imagesLeft;
            freeImageLeft= Properties.Settings.Default.freeLeftCounts;
            Console.WriteLine("loginStas is {0}, memberType is {1}, createDate is {2}, username is {3}", loginStatus, memberType, createDate, username);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. The new count reaches imageLeftCounts
        /// only after the request finishes. Errors never propagate and are shown in message boxes.
        /// </summary>
        public static async void updateCount() 
        {
            try
            {
                JObject result = await RunAsync();
                // If a key is missing, GetValue yields null and ToString throws; the catch below
                // reports that failure.
                string requestStatus = result.GetValue("status").ToString();
                string requestMessage = result.GetValue("message").ToString();
                // The data token is turned back into text and parsed into DataModel, but this path
                // uses only its downloadCount.
                DataModel dataModel = JsonConvert.DeserializeObject<DataModel>(Convert.ToString(result.GetValue("data")));
                Console.WriteLine("RefresheToken status is {0}", requestStatus);
                // Success needs both the text status "200" and a non-empty message; any other
                // combination shows the server's message instead.
                if (requestStatus == "200" && requestMessage != "")
                {
                    SaveLeftDownloadCount(dataModel);
                    Console.WriteLine("Svae leftDownloadCount success");              
                    // Reloading after saving makes imageLeftCounts reflect the value that was just
                    // stored.
                    InitiateAccountStatus();
                }
                else
                {
                    MessageBox.Show(requestMessage, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                // A failed request, such as a non-2xx status, shows its error instead of ending the
                // program.
                MessageBox.Show(ex.Message, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // Runs after either outcome, including a caught exception.
            Console.WriteLine("Finish leftDownloadCount");
        }

        static async Task<JObject> RunAsync()
        {
            using (var client = new HttpClient())
            {
                // The body is empty; the server identifies the account only through the bearer
                // token.
                HttpContent strContent = new StringContent("");
                strContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                // Reads the static token at call time, so after ClearAccountInformation and a
                // reload it sends an empty token.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                HttpResponseMessage response = await client.PostAsync(REQUEST_UPDATECOUNT_URL, strContent);
                // Throws on a non-success status; the exception reaches the catch in updateCount.
                response.EnsureSuccessStatusCode();

                return JObject.Parse(await response.Content.ReadAsStringAsync());
            }
        }

        internal static async Task<JObject> RunAsync_Login(string username, string password)
        {
            using (var client = new HttpClient())
            {
                // to avoid { System.Net.WebException: The request was aborted: Could not create SSL/TLS secure channel.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                                                       | System.Net.SecurityProtocolType.Tls11
                                                       | System.Net.SecurityProtocolType.Tls12;

                // Serialized with the field names as declared, giving userName and password keys.
                User userModel = new User { userName = username, password = password };
                var postData = JsonConvert.SerializeObject(userModel);
                HttpContent strContent = new StringContent(postData);
                strContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                HttpResponseMessage response = await client.PostAsync(REQUEST_LOGIN_URL, strContent);
                response.EnsureSuccessStatusCode();

                // Returns the raw parsed object for the caller to interpret; a body that is not
                // JSON makes Parse throw.
                return JObject.Parse(await response.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// Stores the username and password from the arguments, not from dataModel, and marks the
        /// account as logged in. freeLeftCounts is left unchanged. Call InitiateAccountStatus
        /// afterwards to refresh the static properties.
        /// </summary>
        internal static void SaveAccountInformation(DataModel dataModel, string username, string password)
        {
          
            Properties.Settings.Default.token = dataModel.token;
            Properties.Settings.Default.status = true; //Login status
            Properties.Settings.Default.type = dataModel.registerType;
            Properties.Settings.Default.username = username;
            Properties.Settings.Default.password = ProtectPassword(password);
            Properties.Settings.Default.createDate = dataModel.createDate;
            Properties.Settings.Default.imagesLeft = dataModel.downloadCount;
            Properties.Settings.Default.Save();
        }


        /// <summary>
        /// Null or empty values pass through unchanged, so a cleared password stays empty. Other
        /// values are encrypted as UTF-8 bytes with DPAPI in CurrentUser scope and Base64-encoded
        /// to fit a string setting.
        /// </summary>
        private static string ProtectPassword(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverses ProtectPassword. Text that is not Base64, or that cannot be decrypted under the
        /// current Windows user, is returned as it is rather than throwing.
        /// </summary>
        private static string UnprotectPassword(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return value;
            }
            catch (CryptographicException)
            {
                return value;
            }
        }

        /// <summary>
        /// Updates and saves only imagesLeft; the other settings stay as they were.
        /// </summary>
        internal static void SaveLeftDownloadCount(DataModel dataModel)
        {
            Properties.Settings.Default.imagesLeft = dataModel.downloadCount;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// "0" gives 1200; every other value, including null, gives 2000.
        /// </summary>
        public static int ImageDimension(string type)
        {
            int size = 1200;
            if (type == "0")
            {
                size = 1200;
            }
            else
            {
                size = 2000;
            }

            return size;
        }

        /// <summary>
        /// "2" and "3" map to the same label. Any other value, including null, yields an empty
        /// string.
        /// </summary>
        internal static string GetMemberString(string type)
        {
            string typeString = "";
            if (type == "0")
            {
                typeString = "Free Member";
            }
            else if (type == "1")
            {
                typeString = "Premium Member";
            }
            else if (type == "2")
            {
                typeString = "Pro Member";
            }
            else if (type == "3")
            {
                typeString = "Pro Member";
            }

            return typeString;
        }

        /// <summary>
        /// Resets the settings and saves them; imagesLeft becomes "0" and freeLeftCounts becomes 0,
        /// not its default of 9. The static properties keep their old values until
        /// InitiateAccountStatus runs.
        /// </summary>
        internal static void ClearAccountInformation()
        {
            Properties.Settings.Default.token = "";
            Properties.Settings.Default.status = false; //Login status
            Properties.Settings.Default.type = "";
            Properties.Settings.Default.username = "";
            Properties.Settings.Default.password = "";
            Properties.Settings.Default.createDate = "";
            Properties.Settings.Default.imagesLeft = "0";
            Properties.Settings.Default.freeLeftCounts = 0;
            Properties.Settings.Default.Save();
        }
    }

   

    /// <summary>
    /// Request body for the login call; Json.NET serializes its public fields.
    /// </summary>
    public class User
    {
        public string userName;
        public string password;
    }



}
