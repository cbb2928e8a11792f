using System.Reflection;
using System.Windows;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            // The same version AutoUpdated compares with the online one.
            versionLabel.Content = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
