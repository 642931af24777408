/*
 * Picks the window that runs the upgrade. Every command-line argument is echoed to the console and
 * collected. When the first argument is a name in the fixed set, the WinForms upgrade form opens
 * modally; otherwise the WPF main window receives the same arguments.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Galvivel.Windows.Upgrade
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            HashSet<string> nameCollection = new HashSet<string>() { "SecondPharmacys", "GalvivelXiaoKe", "YaoFaCai" };
            ObservableCollection<string> data = new ObservableCollection<string>();
            for (int i = 0; i < e.Args.Length; i++)
            {
                data.Add(e.Args[i]);
                System.Console.WriteLine(e.Args[i]);
            }
            base.OnStartup(e);

            if (data.Count > 0)
            {
                string appName = data[0];
                if (nameCollection.Contains(appName))
                {
                    //App 升级
                    FrmUpgrade frmUpgrade = new FrmUpgrade(data);
                    frmUpgrade.ShowDialog();
                    // Returning here keeps the main window from also opening once the modal form
                    // closes.
                    return;
                }
            }
            MainWindow window = new MainWindow(data);
            window.Show();
        }
    }
}
