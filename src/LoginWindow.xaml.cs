/*
 * Signs a user in through AppHelper.RunAsync_Login. On success it saves the account, refreshes
 * AppHelper's account state and switches the MainWindow passed to the constructor into its
 * logged-in layout by changing that window's controls directly. While the request runs, the button
 * is disabled and a loading image replaces the label. Those are restored after a success, a
 * rejected login or a caught exception.
 */
using AI_Image_Enalrger_Win.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        private MainWindow _mainWindow;

        public LoginWindow(MainWindow mainWindow)
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this._mainWindow = mainWindow;
        }

        /// <summary>
        /// Opens the pricing page in the browser through explorer.exe.
        /// </summary>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "https://vendor.example/Home/Pricing");
        }

        /// <summary>
        /// Opens the web login page in the browser through explorer.exe.
        /// </summary>
        private void Label_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "https://vendor.example/Home/Login");
        }

        /// <summary>
        /// Being async void, this handler has only its own try to catch failures from the request
        /// or the reply parsing.
        /// </summary>
        private async void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            loginLabel.Visibility = Visibility.Hidden;
            loadingGif.Visibility = Visibility.Visible;
            LoginButton.IsEnabled = false;

            string username = this.UserNameTextBox.Text;
            string pass = this.PasswordBox.Password;

            try
            {
                var result = await AppHelper.RunAsync_Login(username, pass);
                var message = result.GetValue("message").ToString();
                var status = result.GetValue("status").ToString();
                // "data" is deserialized before status is checked. A missing or null "data" gives a
                // null model; one that does not parse is reported by the catch below.
                var dataModel = Newtonsoft.Json.JsonConvert.DeserializeObject<DataModel>(Convert.ToString(result.GetValue("data")));
                // A login succeeds only when status is the text "200" and message is non-empty.
                // Any other reply shows the server's message and keeps the window open.
                if (status == "200" && message != "")
                {
                    MessageBox.Show("Login successfully!", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    //配置文件信息
                    AppHelper.SaveAccountInformation(dataModel, username, pass);
                    AppHelper.InitiateAccountStatus();
                    this._mainWindow.btnLogin.Visibility = Visibility.Hidden;
                    this._mainWindow.btnProfile.Visibility = Visibility.Visible;
                    this._mainWindow.btnLogout.Visibility = Visibility.Visible;
                    // The empty check keeps Convert.ToInt32 from throwing on "". A type such as
                    // "1" enables the 8x option, while "0" leaves the option unchanged.
                    if (AppHelper.memberType != "" && Convert.ToInt32(AppHelper.memberType) > 0)
                        this._mainWindow.radio_8x.IsEnabled = true;
                    this.Close();
                }
                else
                {
                    MessageBox.Show(message, "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            // These resets run after every path, including after Close on success.
            loginLabel.Visibility = Visibility.Visible;
            loadingGif.Visibility = Visibility.Hidden;
            LoginButton.IsEnabled = true;
        }
    }
}
