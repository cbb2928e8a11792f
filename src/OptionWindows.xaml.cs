using AI_Image_Enalrger_Win.Helper;
using System.Windows;
using System.Windows.Controls;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// OptionWindows.xaml 的交互逻辑
    /// </summary>
    public partial class OptionWindows : Window
    {
        public OptionWindows()
        {
            InitializeComponent();
            savePathTextBox.Text = AppHelper.savePath;
            // The items stand in LangHelper's order, so the index is the language type.
            languageComboBox.SelectedIndex = UISettings.languageType;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                folderDialog.SelectedPath = AppHelper.savePath;
                if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Read by DownloadButton_Click in MainWindow for the next download.
                    AppHelper.savePath = folderDialog.SelectedPath;
                    savePathTextBox.Text = AppHelper.savePath;
                }
            }
        }

        private void LanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UISettings.languageType = languageComboBox.SelectedIndex;
        }
    }
}
