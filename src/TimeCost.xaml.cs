/*
 * Code-behind for the TimeCost window; it only loads its XAML.
 */
using System.Windows;

namespace AI_Image_Enalrger_Win
{
    /// <summary>
    /// TimeCost.xaml 的交互逻辑
    /// </summary>
    public partial class TimeCost : Window
    {
        public TimeCost()
        {
            InitializeComponent();
        }
    }
}
