/*
 * On startup, creates the main window, sets it as the application's MainWindow and shows it.
 */
using System.Windows;

namespace WebTools;

public partial class App : Application
{
    public const string Title = "Web Tools";

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        var mainWindow = new MainWindow();
        MainWindow = mainWindow;
        mainWindow.Show();
    }
}
