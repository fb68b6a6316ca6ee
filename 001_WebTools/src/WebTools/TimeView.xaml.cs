/*
 * Gets the time from the server named in the combo box through WebLibrary.GetNetworkTimeAsync and
 * shows it as day, month name, year and 24-hour time. If the call fails, the error message is
 * shown instead. The main window is disabled while the call runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WebTools;

public partial class TimeView : UserControl
{
    public TimeView()
    {
        InitializeComponent();
    }

    private async void GetButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = (MainWindow)Window.GetWindow(this)!;
        mainWindow.UpdateStatus(true, "Searching...");
        try
        {
            var networkTime = await WebLibrary.GetNetworkTimeAsync(TimeServerComboBox.Text);
            TimeLabel.Text = networkTime.ToString("d MMMM yyyy  HH:mm");
        }
        catch (Exception ex)
        {
            TimeLabel.Text = "Error: " + ex.Message;
        }
        finally
        {
            mainWindow.UpdateStatus(false);
        }
    }
}
