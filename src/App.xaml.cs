using System.Windows;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
