/*
 * Checks whether the entered URL exists and can save it into the entered directory, both through
 * WebLibrary. Each action disables the main window with a status message and enables it again in a
 * finally block. Saving repeats the existence check and downloads only when that check succeeds.
 * Failures appear in message boxes, while the check button reports in a colored label that is
 * cleared when the URL text changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WebTools;

public partial class UrlGrabView : UserControl
{
    public UrlGrabView()
    {
        InitializeComponent();
    }

    private async void CheckUrlButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = (MainWindow)Window.GetWindow(this)!;
        mainWindow.UpdateStatus(true, "Checking URL...");
        try
        {
            if (await WebLibrary.UrlExistsAsync(UrlEdit.Text))
            {
                UrlCheckLabel.Text = "URL exist";
                UrlCheckLabel.Foreground = Brushes.Green;
            }
            else
            {
                UrlCheckLabel.Text = "URL does NOT exist";
                UrlCheckLabel.Foreground = Brushes.Red;
            }
        }
        finally
        {
            mainWindow.UpdateStatus(false);
        }
    }

    private async void SaveFileButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = (MainWindow)Window.GetWindow(this)!;
        mainWindow.UpdateStatus(true, "Checking URL...");
        try
        {
            if (await WebLibrary.UrlExistsAsync(UrlEdit.Text))
            {
                mainWindow.UpdateStatus(true, "Downloading...");
                try
                {
                    await WebLibrary.SaveFileFromUrlAsync(UrlEdit.Text, DirectoryEdit.Text);
                }
                catch (Exception ex)
                {
                    // Re-enabling before the modal box keeps the window from showing
                    // Downloading... behind the error; the finally block then re-enables it again.
                    mainWindow.UpdateStatus(false);
                    MessageBox.Show(ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                mainWindow.UpdateStatus(false);
                MessageBox.Show("URL does not exist!", App.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        finally
        {
            mainWindow.UpdateStatus(false);
        }
    }

    private void UrlEdit_TextChanged(object sender, TextChangedEventArgs e)
    {
        UrlCheckLabel.Text = string.Empty;
    }
}
