/*
 * Downloads one file from a URL to a local path, showing progress against an expected size fetched
 * from a second URL. The constructor stores the URLs and path in static fields, so the most
 * recently opened window sets them for every instance, and the button handler reads them from
 * there. DownloadHttpFile opens the response and gets the size on the UI thread. It then copies
 * the body on a thread-pool thread, posting each running byte total back to SetProgressBar through
 * the dispatcher.
 */
using AI_Image_Enalrger_Win.Helper;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Shapes;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// DownloadWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadWindow : Window
    {
        private static string _downloadUrl;
        private static string _savePath;
        private static string _imageSizeUrl;


        public DownloadWindow(string downloadUrl, string imageSizeUrl, string savePath)
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ImageLink.Content = "Image Link: " + downloadUrl;
            SavePath.Content = "Save Path: " + savePath;
            DownloadWindow._downloadUrl = downloadUrl;
            DownloadWindow._savePath = savePath;
            DownloadWindow._imageSizeUrl = imageSizeUrl;
        }

        private void DownloadButton_Click(object sender, RoutedEventArgs e)
        {
            DownloadHttpFile(_downloadUrl, _savePath);
        }

        /// <summary>
        /// The request and the size lookup both run synchronously on the calling thread, so the
        /// window waits for both before any bytes are copied.
        /// </summary>
        public void DownloadHttpFile(string http_url, string save_url)
        {
            WebResponse response = null;
            WebRequest request = WebRequest.Create(http_url);
            double size;
            try
            {
                response = request.GetResponse();
                if (response == null) return;
                size = Convert.ToDouble(GetImageSize());
            }
            catch (Exception ex)
            {
                // A failed request or a size that is not a number stops the download here.
                response?.Close();
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error");
                return;
            }
            // The size text is treated as kilobytes: a reply of "250" gives a maximum of 256000,
            // matching the byte totals posted during the copy.
            progressBar.Maximum = size * 1024; //size kb to b;
            panelProgressBar.Visibility = Visibility.Visible;
            // Only one copy runs at a time; the button comes back when it ends.
            downloadButton.IsEnabled = false;
            ThreadPool.QueueUserWorkItem(obj =>
            {
                try
                {
                    // The using blocks close the response, the network stream and the file even
                    // when a read or write throws. FileMode.Create overwrites any file already at
                    // the save path.
                    using (response)
                    using (Stream stream_response = response.GetResponseStream())
                    using (Stream stream_save_file = new FileStream(save_url, FileMode.Create))
                    {
                        int bufferSize = 1024;
                        byte[] bytes = new byte[bufferSize];
                        long sumdownloadSize = 0;
                        int downloadSize = stream_response.Read(bytes, 0, bytes.Length);
                        while (downloadSize > 0)
                        {
                            stream_save_file.Write(bytes, 0, downloadSize);
                            sumdownloadSize += downloadSize;
                            // Each chunk of up to 1024 bytes posts the new running total to the UI
                            // thread, because the progress bar cannot be set from the pool thread.
                            progressBar.Dispatcher.BeginInvoke(new ProgressBarSetter(SetProgressBar), sumdownloadSize);
                            downloadSize = stream_response.Read(bytes, 0, bytes.Length);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Error");
                }
                finally
                {
                    // Re-enabling the button is marshalled to the UI thread whether the copy
                    // finished or threw.
                    downloadButton.Dispatcher.BeginInvoke(new Action(() => downloadButton.IsEnabled = true));
                }
            }, null);

        }

        private string GetImageSize()
        {
            string result = "";
            string userAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0)";
            string boundary = string.Format("----------{0:N}", Guid.NewGuid());
            using (HttpWebResponse resp = FormUpload.MultipartFormPost(_imageSizeUrl, userAgent, null, "", "", "GET", "application/x-www-form-urlencoded", boundary))
            {
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    result = sr.ReadToEnd();
                }
            }
            return result;
        }

        public delegate void ProgressBarSetter(double value);


        /// <summary>
        /// Example: with Maximum 256000 and value 128000, the label reads "50%".
        /// </summary>
        public void SetProgressBar(double value)
        {
            progressBar.Value = value;
            var proportion = value / progressBar.Maximum;
            var rate = proportion * 100;
            label1.Content = System.Math.Round(rate, 2) + "%";
            // Convert.ToInt32 rounds to the nearest integer, so rates from 99.5 to 100.5 count as
            // complete and replace the percentage with the completion text.
            if (Convert.ToInt32(rate) == 100)
            {
                label1.Content = "Download Complete";
            }
        }
    }
}
