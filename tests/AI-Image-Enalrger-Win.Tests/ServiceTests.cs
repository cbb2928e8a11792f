/*
 * Runs AppHelper's account calls and FormUpload against an in-process Server. xUnit builds a new
 * instance for each test, so every test gets its own server and port, with accounts loaded from
 * accounts.txt, and Dispose stops it. The login tests save the account with SaveAccountInformation
 * and then call InitiateAccountStatus to reload AppHelper's statics, and the checks depend on that
 * order.
 */
using AI_Image_Enalrger_Win.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhotoService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace AI_Image_Enalrger_Win.Tests
{
    /// <summary>
    /// Login, logout and enlarge/download in the order the windows call them, against the
    /// stand-in in stubs/PhotoService on a free loopback port.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        private readonly string baseUrl;
        private readonly Server server;

        public ServiceTests()
        {
            // Port 0 lets the system choose a free port. The probe is stopped at once so that the
            // Server can bind the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            server = new Server(baseUrl);
            // This URL is static and is shared by all tests, which is one reason they run one at a
            // time.
            AppHelper.REQUEST_LOGIN_URL = baseUrl + "api/User/Login";
        }

        public void Dispose()
        {
            server.Stop();
        }

        [Fact]
        public async Task LoginSavesTheAccountAndAWrongPasswordIsRefused()
        {
            // accounts.txt must hold a demo account with this password and 20 images left, as the
            // checks below expect.
            JObject result = await AppHelper.RunAsync_Login("demo", "demo-pass");
            Assert.Equal("200", result.GetValue("status").ToString());
            AppHelper.SaveAccountInformation(JsonConvert.DeserializeObject<DataModel>(result.GetValue("data").ToString()), "demo", "demo-pass");
            AppHelper.InitiateAccountStatus();
            Assert.True(AppHelper.loginStatus);
            Assert.Equal("demo", AppHelper.username);
            Assert.Equal("0", AppHelper.memberType);
            Assert.Equal("20", AppHelper.imageLeftCounts);
            // The saved setting differs from the plain password, while AppHelper.password gives
            // the plain text back.
            Assert.NotEqual("demo-pass", Properties.Settings.Default.password);
            Assert.Equal("demo-pass", AppHelper.password);

            // LoginWindow reads data before it looks at status, so a refusal must parse too.
            JObject refused = await AppHelper.RunAsync_Login("demo", "wrong");
            // A refusal carries null data, and that null must deserialize to a null DataModel
            // rather than throw.
            Assert.Null(JsonConvert.DeserializeObject<DataModel>(Convert.ToString(refused.GetValue("data"))));
            Assert.NotEqual("200", refused.GetValue("status").ToString());
            Assert.Equal("The password is wrong", refused.GetValue("message").ToString());
        }

        [Fact]
        public async Task LogoutLeavesGuestValues()
        {
            // alice must also be listed in accounts.txt.
            JObject result = await AppHelper.RunAsync_Login("alice", "wonderland");
            AppHelper.SaveAccountInformation(JsonConvert.DeserializeObject<DataModel>(result.GetValue("data").ToString()), "alice", "wonderland");

            // After clearing and reloading, the guest values are empty strings and zero images.
            AppHelper.ClearAccountInformation();
            AppHelper.InitiateAccountStatus();
            Assert.False(AppHelper.loginStatus);
            Assert.Equal("", AppHelper.username);
            Assert.Equal("", AppHelper.memberType);
            Assert.Equal("", AppHelper.password);
            Assert.Equal(0, AppHelper.freeImageLeft);
        }

        [Fact]
        public void EnlargedImageIsPolledSizedAndDownloaded()
        {
            // These bytes must come back unchanged through the multipart upload and the download.
            byte[] image = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 255, 13, 10, 45, 45, 13, 10 };
            var formData = new Dictionary<string, object>
            {
                {"myfile", new FormUpload.FileParameter(image, "small.png")} ,
                {"scaleRadio", "4" } ,
                {"Alg", "photo" } ,
            };
            // The same boundary string goes into both the content type and the body; otherwise the
            // parts can't be split.
            string boundary = String.Format("----------{0:N}", Guid.NewGuid());
            string taskId;
            using (HttpWebResponse response = FormUpload.MultipartFormPost(baseUrl + "upload", "test", formData, "", "", "POST", "multipart/form-data; boundary=" + boundary, boundary))
            {
                // The upload answers with the task id as the whole body.
                taskId = new StreamReader(response.GetResponseStream()).ReadToEnd();
            }

            Assert.Equal("success", Get(baseUrl + "status/" + taskId));
            // The query answer is the size in 1024-byte blocks, rounded up: (16 + 1023) / 1024 =
            // 1.
            Assert.Equal("1", Get(baseUrl + "query/" + taskId));
            // The result name is the task id, "_", the scaleRadio value and "x.jpg", so "4" gives
            // "_4x.jpg".
            using (WebResponse response = WebRequest.Create(baseUrl + "results/" + taskId + "_4x.jpg").GetResponse())
            using (MemoryStream saved = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(saved);
                Assert.Equal(image, saved.ToArray());
            }
        }

        /// <summary>
        /// Passing null parameters sends no body, so the content type and boundary go unused. A
        /// missing task throws a WebException and fails the test.
        /// </summary>
        private static string Get(string url)
        {
            using (HttpWebResponse response = FormUpload.MultipartFormPost(url, "test", null, "", "", "GET", "application/x-www-form-urlencoded", "unused"))
            {
                return new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
        }
    }
}
