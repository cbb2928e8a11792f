/*
 * Displays the signed-in account's name, member type, creation date and remaining image count,
 * read from AppHelper's static fields. It also offers an upgrade link that opens in the browser
 * through explorer.exe, and only accounts whose member type is "0" see that link.
 */
using AI_Image_Enalrger_Win.Helper;
using System.Windows;
using System.Windows.Controls;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// AccountWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AccountWindow : Window
    {
        public AccountWindow()
        {
            InitializeComponent();
            InitiateShownInformation();
            // Any member type other than "0" hides the upgrade button and sets the window height
            // to 370.
            if (AppHelper.memberType != "0")
            {
                upgradeButton.Visibility = Visibility.Hidden;
                this.Height = 370;
            }
        }

        private void InitiateShownInformation()
        {
            this.userName.Content = AppHelper.username;
            this.memberType.Content = AppHelper.GetMemberString(AppHelper.memberType);
            this.createDate.Content = AppHelper.createDate;
            this.leftCount.Content = AppHelper.imageLeftCounts;
        }

        private void UpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "https://vendor.example/Home/Pricing");
        }
    }
}
