/*
 * Hosts the WPF upgrade view. The launch arguments are kept and a new view model becomes the data
 * context. Once the window has loaded, the view model starts with the four arguments in order; any
 * other count is only logged.
 */
using Galvivel.Windows.Upgrade.Models;
using Galvivel.Windows.Upgrade.Utils;
using Galvivel.Windows.Upgrade.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Galvivel.Windows.Upgrade
{
    public partial class MainWindow
    {

        private readonly ObservableCollection<string> appData;
        private readonly MainWindowViewModel viewModel = new MainWindowViewModel();
        public MainWindow(ObservableCollection<string> data)
        {
            InitializeComponent();
            this.appData = data;
            this.DataContext = viewModel;
        }

        private void MainWindow_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the borderless window be dragged while the left button is held.
            DragMove();
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (appData.Count == 4)
            {
                viewModel.Start(appData[0], appData[1], appData[2], appData[3]);
            }
            else
            {
                LogUtil.WriteLog("参数错误：" + appData.Count);
            }
        }
    }
}
