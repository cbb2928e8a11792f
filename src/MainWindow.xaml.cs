/*
 * Drives the main upscaling window. A file picked from the menu or dropped on the panel is checked
 * by its first two bytes and its pixel size, then stored in FileName and previewed. Pressing
 * enlarge starts a BackgroundWorker that uploads the bytes with the chosen scale and algorithm,
 * gets a task id back, and polls a status endpoint until it answers success, moving the progress
 * bar as it goes. Success sets taskId and taskScaled, which the download button turns into a
 * result address, and the completion handler counts the use against the account or the guest
 * quota. Login state, member type, image size and save path are shared through static AppHelper
 * fields, and the constructor starts a login refresh and an update check on separate threads.
 */
using AI_Image_Enalrger_Win.AutoUpdate;
using AI_Image_Enalrger_Win.Helper;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        [DllImport("KERNEL32.DLL", EntryPoint = "SetProcessWorkingSetSize", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool SetProcessWorkingSetSize(IntPtr pProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);
        [DllImport("KERNEL32.DLL", EntryPoint = "GetCurrentProcess", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// Static; cleared on each submit and set only when polling sees success. The download
        /// button acts only while it is non-empty, so a failed or unfinished job cannot be
        /// downloaded.
        /// </summary>
        private static string taskId = String.Empty;
        /// <summary>
        /// Algorithm sent as the Alg form field; RadioButton_Checked replaces it with the checked
        /// radio's Tag.
        /// </summary>
        private string alg = "cartoon";
        /// <summary>
        /// Scale sent as the scaleRadio form field, as a string such as "2", "4" or "8";
        /// RadioButtonScaled_Checked sets it from the radio's Tag.
        /// </summary>
        private string scaled = "4";
        /// <summary>
        /// Scale of the job that succeeded, copied from the form data. Changing the scale radio
        /// after a run therefore does not change which result file is fetched.
        /// </summary>
        private string taskScaled = String.Empty;

        /// <summary>
        /// Set by showImage only after the type and size checks pass. The upload reads this path,
        /// and the download builds its save name from it.
        /// </summary>
        private string FileName = String.Empty;
        private string SplitFileName = String.Empty;

        /// <summary>
        /// Base address for the upload, status and query endpoints; result files are fetched from
        /// BaseUrl_Down instead.
        /// </summary>
        private string BaseUrl = "https://access.upscaler.example:8999/";
        private string BaseUrl_Down = "http://access.upscaler.example:8889/";

        public string ProceedImageFolder = AppDomain.CurrentDomain.BaseDirectory + @"\ProceedImage\";
        private BackgroundWorker backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// True only after a job reports success in the current run. The completion handler uses it
        /// to decide whether to count the image and show the download button.
        /// </summary>
        private bool downloadStatus;

        public MainWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Results are saved to the desktop unless savePath is changed elsewhere;
            // DownloadButton_Click builds its target path from this value.
            AppHelper.savePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            AppHelper.if8xChecked = false;

            Console.WriteLine("Start InitiateAccountStatus");
            // Loads the stored account state before loginStatus and memberType are read below.
            AppHelper.InitiateAccountStatus();

            Console.WriteLine("Start RefresheTokenAsync");
            // For a logged-in user, the button set is swapped and the account is refreshed on its
            // own thread, so the login request does not hold up window construction.
            if (AppHelper.loginStatus)
            {
                // initialize all the basic info
                btnLogin.Visibility = Visibility.Collapsed;
                btnProfile.Visibility = Visibility.Visible;
                btnLogout.Visibility = Visibility.Visible;
                Thread userInformationThread = new Thread(new ThreadStart(UpdateUserInformation));
                userInformationThread.Start();
            }
            // DoWork runs the upload and polling off the UI thread, while ProgressChanged and
            // RunWorkerCompleted update controls. ReportProgress works only because
            // WorkerReportsProgress is set to true below.
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);

            Console.WriteLine("Start Check Updater");
            // The update check runs on its own thread and receives CallBack as its start
            // parameter.
            CallBackDelegate callback = new CallBackDelegate(CallBack);
            Thread myThread = new Thread(UpdateApp);
            myThread.Start(callback);
            // An empty memberType means a guest. Otherwise it is parsed as an int, and any value
            // above zero unlocks 8x: "0" leaves the radio disabled, "2" enables it.
            if (AppHelper.memberType != "" && Convert.ToInt32(AppHelper.memberType) > 0)
            {
                radio_8x.IsEnabled = true;
            }
        }

        /// <summary>
        /// Logs in again with the stored credentials. On success it saves the returned data and
        /// reloads the account status; otherwise it shows the server's message. Because this is
        /// async void started on a plain thread, the catch below is the only place its exceptions
        /// are handled.
        /// </summary>
        private async void UpdateUserInformation()
        {
            Console.WriteLine("Start update user information");
            try
            {
                var result = await AppHelper.RunAsync_Login(AppHelper.username, AppHelper.password);
                var error = result.GetValue("message").ToString();
                var status = result.GetValue("status").ToString();
                DataModel data = JsonConvert.DeserializeObject<DataModel>(Convert.ToString(result.GetValue("data")));
                // Success here requires status "200" together with a non-empty message; any other
                // combination shows the message instead.
                if (status == "200" && error != "")
                {
                    // Save all the account information
                    AppHelper.SaveAccountInformation(data, AppHelper.username, AppHelper.password);
                    AppHelper.InitiateAccountStatus();
                    // Uses the same unlock rule as the constructor. After the await this code is
                    // not on the UI thread, so the control is changed through Update8x.
                    if (AppHelper.memberType != "" && Convert.ToInt32(AppHelper.memberType) > 0)
                    {
                        // update the 8x if and always enable our settings
                        Update8x();
                    }
                }
                else
                {
                    MessageBox.Show(error, "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception exp)
            {
                System.Windows.Forms.MessageBox.Show(exp.Message, "Error");
            }
        }
        /// <summary>
        /// Enables the 8x radio through the window's Dispatcher because its caller runs off the UI
        /// thread. BeginInvoke queues the change without waiting for it.
        /// </summary>
        private void Update8x()
        {
            Action action = () =>
            {
                radio_8x.IsEnabled = true;
            };
            this.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Entry point of the update thread; o is the CallBackDelegate passed to Thread.Start. If
        /// CheckForUpdate returns false, the thread ends at once. Otherwise the callback runs, and
        /// it finishes with Environment.Exit.
        /// </summary>
        private void UpdateApp(object o)
        {
            CallBackDelegate callback = o as CallBackDelegate;
            bool hasUpdate = AutoUpdated.CheckForUpdate();
            while (hasUpdate)
            {
                callback("Start updating");
            }
        }
        public delegate void CallBackDelegate(string message);

        private void CallBack(string message)
        {
            Console.WriteLine("Start CallBack");
            // Hands entries 3 and 4 of AutoUpdated.info, the app's base directory and the
            // updateConfig settings to the installer.
            global::AutoUpdate.update.installUpdateRestart(AutoUpdated.info[3], AutoUpdated.info[4], "\"" + AppDomain.CurrentDomain.BaseDirectory + "\\", updateConfig.processToEnd, updateConfig.postProcess, "updated", updateConfig.updater);
            // Ends the process with exit code 0 as soon as the installer call returns.
            Environment.Exit(0);
        }

        private void BtnEnlarge_Click(object sender, RoutedEventArgs e)
        {
            // The download button, taskId and downloadStatus are reset first, so a result from an
            // earlier run cannot be downloaded or counted again.
            downloadButton.Visibility = Visibility.Collapsed;
            taskId = string.Empty;
            downloadStatus = false;
            progressBar.Visibility = Visibility.Visible;
            if (!string.IsNullOrEmpty(FileName))
            {
                // Disable the button everytime we submit images
                submitButton.IsEnabled = false;
                if (!AppHelper.loginStatus) // since not login
                {
                    // check how many images left
                    if (AppHelper.freeImageLeft < 1)
                    {
                        // A guest with no free images left is offered the pricing page. Afterwards
                        // the button and progress bar are restored, and the method returns without
                        // starting the worker.
                        if (MessageBox.Show("Please create or login your account to enlarge more images and photos", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                        {
                            System.Diagnostics.Process.Start("explorer.exe", "https://www.upscaler.example/Home/Pricing");
                        }
                        submitButton.IsEnabled = true;
                        progressBar.Visibility = Visibility.Collapsed;
                        return;
                    }
                }
                if (radio_8x.IsChecked == true)
                {
                    // With 8x chosen and either side over 1200 px, the user is asked to confirm
                    // first. For example, 1500×800 asks, while 1200×1200 goes straight on.
                    if (AppHelper.image_Width > 1200 || AppHelper.image_Height > 1200)
                    {
                        // open a window to show that it will spend some times
                        MessageBoxResult result = MessageBox.Show("You are enlarging photos/images more than 1000px by 8 times. It will takes 3 minutes to 5 minutes. Please be patient. Click OK button to continue", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                        if (result == MessageBoxResult.OK)
                        {
                            // to let us increase the progressbar speed
                            AppHelper.if8xChecked = true;
                            // if8xChecked makes DoWork poll 40 times at 2 progress points each,
                            // instead of 20 times at 5.
                            Thread.Sleep(500);
                            backgroundWorker.RunWorkerAsync();
                        }
                        else // if cancelled then enable the button again
                        {
                            AppHelper.if8xChecked = false;
                            // On cancel the worker never starts, and RunWorkerCompleted never
                            // runs, so the button has to be re-enabled here.
                            submitButton.IsEnabled = true;
                        }
                    }
                    else // otherwise just process normally
                    {
                        Thread.Sleep(500);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    Thread.Sleep(500);
                    backgroundWorker.RunWorkerAsync();
                }
                // Returns so that the message below appears only when no file has been chosen.
                return;
            }
            MessageBox.Show("Please add an image file first", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void ConfirmRatio()
        {
            if (radio_2x.IsChecked == true)
            {
                scaled = "2";
            }
            else if (radio_4x.IsChecked == true)
            {
                scaled = "4";
            }
            else if (radio_8x.IsChecked == true)
            {
                scaled = "8";
            }
        }

        /// <summary>
        /// Runs on the UI thread with the percentages passed to ReportProgress in DoWork.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Reads the file, uploads it, then polls the job status every 8 seconds. Success sets
        /// taskId, taskScaled and downloadStatus. A non-OK upload or any exception sets e.Cancel
        /// and shows a message.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // convert image to Byte[]
            BitmapImage bImage = new BitmapImage();
            bImage.BeginInit();
            bImage.StreamSource = File.OpenRead(FileName);
            bImage.EndInit();
            byte[] bResult = new byte[bImage.StreamSource.Length];
            // Seeks back to the start because decoding in EndInit may have moved the stream
            // position. All bytes are then copied into bResult and the stream is closed.
            bImage.StreamSource.Seek(0, SeekOrigin.Begin);
            bImage.StreamSource.Read(bResult, 0, bResult.Length);
            bImage.StreamSource.Close();

            // Report we have loaded the image file
            int percentProgress = 5;
            backgroundWorker.ReportProgress(percentProgress);

            try
            {
                // Upload Image to the server
                var formData = new System.Collections.Generic.Dictionary<string, object>
                {
                    {"myfile", new FormUpload.FileParameter(bResult, Path.GetFileName(FileName))} ,
                    {"scaleRadio", scaled } ,
                    {"Alg", alg } ,
                };
                string userAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0)";
                // A fresh GUID-based boundary for each request separates the multipart parts.
                string boundary = String.Format("----------{0:N}", Guid.NewGuid());

                // Return the server is working for you
                percentProgress = 10;
                backgroundWorker.ReportProgress(percentProgress);

                // Posts the file bytes, scale and algorithm to the upload endpoint. The response
                // body is read as the task id used for polling.
                using (HttpWebResponse response = FormUpload.MultipartFormPost(BaseUrl + "upload", userAgent, formData, "", "", "POST", "multipart/form-data; boundary=" + boundary, boundary))
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        percentProgress = 15;
                        backgroundWorker.ReportProgress(percentProgress);
                        // Response ask server job done
                        StreamReader readerUpload = new StreamReader(response.GetResponseStream());
                        string newTaskId = readerUpload.ReadToEnd();
                        Console.WriteLine("taskID is: {0}", newTaskId);
                        string query_boundary = String.Empty;
                        // Time budget worked out: by default, 20 polls 8 seconds apart is about
                        // 160 seconds. For a large 8x image, 40 polls is about 320 seconds.
                        int q_times = 20; // only look 20 times
                        int p_times = 5; // report progress
                        if (AppHelper.if8xChecked)
                        {
                            if (AppHelper.image_Width > 1200 || AppHelper.image_Height > 1200)
                            {
                                q_times = 40; // only look 40 times
                                p_times = 2; // report progress
                            }
                        }
                        for (int i = 1; i <= q_times; i++)
                        {
                            // Progress climbs linearly from 15. By default, i=1 gives 20 and i=10
                            // gives 65; for a large 8x image, i=10 gives 35.
                            percentProgress = 15 + i * p_times;
                            backgroundWorker.ReportProgress(percentProgress);

                            query_boundary = String.Format("----------{0:N}", Guid.NewGuid());
                            // Each status query is a GET to status/ plus the task id, with no form
                            // data and a new boundary.
                            using (HttpWebResponse responseStatus = FormUpload.MultipartFormPost(BaseUrl + "status/" + newTaskId, userAgent, null, "", "", "GET", "application/x-www-form-urlencoded", query_boundary))
                            {
                                if (responseStatus.StatusCode == HttpStatusCode.OK)
                                {
                                    StreamReader readerStatus = new StreamReader(responseStatus.GetResponseStream());
                                    string result = readerStatus.ReadToEnd();
                                    Console.WriteLine("Times {0}, the return status {1}", i, result);
                                    // if get the success, stop progressing
                                    if (result == "success")
                                    {
                                        // This is the only place taskId gets a value, which is
                                        // what unlocks the download button.
                                        taskId = newTaskId;
                                        taskScaled = (string)formData["scaleRadio"];
                                        downloadStatus = true;
                                        // Fills the bar from its current value to 100, one point
                                        // every 10 ms. Starting from 65, that is 36 reports over
                                        // about 0.36 seconds.
                                        for (int i1 = percentProgress; i1 <= 100; i1++)
                                        {
                                            backgroundWorker.ReportProgress(i1);
                                            Thread.Sleep(10);
                                        }
                                        // The break also skips the 8-second wait below.
                                        break;
                                    }
                                }
                            }
                            // query every 8 seconds if response is got. 
                            Thread.Sleep(8000);
                        }
                        // If taskId is still empty once the loop ends, no poll answered success
                        // within the budget.
                        if (string.IsNullOrEmpty(taskId))
                        {
                            MessageBox.Show("Server is busy right now, please try it later");
                        }
                    }
                    else
                    {
                        // Marks the run as cancelled. downloadStatus stays false, so the
                        // completion handler counts nothing and keeps the download button hidden.
                        e.Cancel = true;
                        MessageBox.Show("Failed to connect the server. Please check your network or connect our support team", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                MessageBox.Show("Sorry," + ex.Message + "Please try it again", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether it succeeded or failed. The submit
        /// button and progress bar are restored in every case.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            submitButton.IsEnabled = true;
            progressBar.Visibility = Visibility.Collapsed;
            if (this.downloadStatus)
            {
                // A logged-in use is reported through AppHelper.updateCount. A guest use
                // decrements the local quota and saves it to the application settings so it
                // persists across restarts; for example, 3 becomes 2.
                if (AppHelper.loginStatus)
                {
                    AppHelper.updateCount();
                }
                else
                {
                    AppHelper.freeImageLeft--;
                    Properties.Settings.Default.freeLeftCounts = AppHelper.freeImageLeft;
                    Properties.Settings.Default.Save();
                }
                downloadButton.Visibility = Visibility.Visible;
                MessageBox.Show("Image has been enlarged successfully", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void StackPanel_DragEnter(object sender, DragEventArgs e)
        {
            // If the drag carries no file list, or its source is the panel itself, the drop is
            // refused and the panel shows the bg-2 background.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop) || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
                // chanage background image
                BitmapImage bitImg = new BitmapImage();
                bitImg.BeginInit();
                bitImg.UriSource = new Uri("pack://application:,,,/Images/bg-2.png", UriKind.Absolute);
                bitImg.EndInit();
                System.Windows.Media.ImageBrush brush = new System.Windows.Media.ImageBrush();
                brush.ImageSource = bitImg;
                panelDragDrop.Background = brush;
            }
        }

        /// <summary>
        /// Puts the default bg.png background back when the drag leaves the panel.
        /// </summary>
        private void PanelDragDrop_DragLeave(object sender, DragEventArgs e)
        {
            // chanage background image
            BitmapImage bitImg = new BitmapImage();
            bitImg.BeginInit();
            bitImg.UriSource = new Uri("pack://application:,,,/Images/bg.png", UriKind.Absolute);
            bitImg.EndInit();
            System.Windows.Media.ImageBrush brush = new System.Windows.Media.ImageBrush();
            brush.ImageSource = bitImg;
            panelDragDrop.Background = brush;
        }

        private void StackPanel_Drop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is used; any others are ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop);
                showImage(files[0]);
            }
        }
        /// <summary>
        /// Reads the pixel size with DelayCreation, without decoding the full image, and returns
        /// false at once for a non-image. The width and height are stored in AppHelper even when
        /// the image is rejected, and the 8x checks read them there.
        /// </summary>
        private static bool checkImageSize(string filePath, bool isImage)
        {
            if (isImage == false)
            {
                return false;
            }
            var frame = BitmapFrame.Create(new Uri(filePath),
                                            BitmapCreateOptions.DelayCreation,
                                            BitmapCacheOption.None);
            int height = frame.PixelHeight;
            int width = frame.PixelWidth;
            AppHelper.image_Width = width;
            AppHelper.image_Height = height;
            // A logged-in user's limit comes from ImageDimension(memberType); a guest's limit is
            // fixed at 1200 px. For a guest, 1300×900 is rejected and 1200×1200 is accepted.
            if (AppHelper.loginStatus)
            {
                int imageDimension = AppHelper.ImageDimension(AppHelper.memberType);
                if (width > imageDimension || height > imageDimension)
                {
                    MessageBox.Show("You are " + AppHelper.GetMemberString(AppHelper.memberType) + ". The width and height should be less than " + imageDimension + "px", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                return true;
            }
            else
            {
                if (width > 1200 || height > 1200)
                {
                    MessageBox.Show("The width and height of uploaded image should be less than 1200px. Log in to upload larger images.", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Reads only the first two bytes. A null path returns false with no message, while an open
        /// or read failure shows a message and falls through to the check below.
        /// </summary>
        private static bool checkImageType(string filePath)
        {
            if (filePath != null)
            {
                FileStream stream = null;
                BinaryReader reader = null;
                string fileClass = "";
                byte buffer;
                try
                {
                    stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    reader = new BinaryReader(stream);
                    buffer = reader.ReadByte();
                    fileClass = buffer.ToString();
                    buffer = reader.ReadByte();
                    fileClass += buffer.ToString();
                }
                catch
                {
                    MessageBox.Show("There is some wrong with the image file, please check it again", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                reader?.Close();
                stream?.Close();
                // The first two bytes of the file are written as decimal numbers and joined, then
                // compared with the two accepted signatures. If the open or read fails, fileClass
                // stays empty and the file is rejected.
                if (fileClass == "255216" || fileClass == "13780")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            // The filter limits the dialog by extension, but showImage still checks the file's
            // first two bytes.
            openDialog.Filter = "Images|*.jpg;*.png;*.PNG;*.jpeg;*.JPG";
            if (openDialog.ShowDialog(this) == false)
                return;
            showImage(openDialog.FileName);
        }
        private void showImage(string _fileName)
        {
            // The size check returns false at once for a non-image. So a file of the wrong format
            // gets only the format message below, and an oversized image gets only the dimension
            // message from checkImageSize.
            bool isImage = checkImageType(_fileName);
            bool checkImageDimension = checkImageSize(_fileName, isImage);
            if (isImage)
            {
                if (checkImageDimension)
                {
                    // FileName is replaced only when both checks pass; a rejected file leaves the
                    // previous selection in place.
                    FileName = _fileName;
                    panelDragDrop.Background = null;
                    BitmapImage bitImg = new BitmapImage();
                    bitImg.BeginInit();
                    bitImg.UriSource = new Uri(_fileName);
                    bitImg.EndInit();
                    imageView.Source = bitImg;
                }
            }
            if (!isImage)
            {
                MessageBox.Show("Please add png/jpg/jpeg files.", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            AboutWindow another = new AboutWindow();
            another.ShowDialog();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // The Tag of the checked algorithm radio becomes the Alg value for the next upload.
            alg = ((RadioButton)sender).Tag.ToString();
        }

        private void RadioButtonScaled_Checked(object sender, RoutedEventArgs e)
        {
            scaled = ((RadioButton)sender).Tag.ToString();
        }

        private void DownloadButton_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing until a job has succeeded since the last submit.
            if (!string.IsNullOrEmpty(taskId))
            {
                string fileName = Path.GetFileNameWithoutExtension(FileName);
                // The result name is built from the task id and the scale that the job was sent
                // with, whatever the scale radio shows now.
                string url = this.BaseUrl_Down + "results/" + taskId + "_" + taskScaled + "x.jpg";
                // Passed to DownloadWindow together with the result address and the target path.
                string query = this.BaseUrl + "query/" + taskId;
                string ext = this.GetExtension();
                // For example, with FileName C:\pics\cat.png and savePath set to the desktop, this
                // gives Desktop\cat_enlarged.jpg, because the extension is always .jpg.
                string savePath = AppHelper.savePath + "\\" + fileName + "_enlarged" + ext;
                DownloadWindow newUI = new DownloadWindow(url, query, savePath);
                newUI.ShowDialog();
            }
        }

        /// <summary>
        /// Fixed to .jpg, which matches the result file name built in DownloadButton_Click.
        /// </summary>
        private string GetExtension()
        {
            return ".jpg";
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "http://www.upscaler.example");
        }

        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            OptionWindows optionWindows = new OptionWindows();
            optionWindows.Show();
        }

        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow loginWindow = new LoginWindow(this);
            loginWindow.ShowDialog();
        }

        private void BtnProfile_Click(object sender, RoutedEventArgs e)
        {
            AccountWindow accountWindow = new AccountWindow();
            accountWindow.ShowDialog();
        }

        private void BtnLogout_Click(object sender, RoutedEventArgs e)
        {
            // Clear the stored account before reloading the status, so loginStatus and memberType
            // go back to the guest values.
            AppHelper.ClearAccountInformation();
            AppHelper.InitiateAccountStatus();

            btnLogin.Visibility = Visibility.Visible;
            btnProfile.Visibility = Visibility.Collapsed;
            btnLogout.Visibility = Visibility.Collapsed;
            // The 8x radio is locked again because the user is now a guest.
            radio_8x.IsEnabled = false;
            MessageBox.Show("You account has logged out.", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            TimeCost time = new TimeCost();
            time.ShowDialog();
        }
    }
}
