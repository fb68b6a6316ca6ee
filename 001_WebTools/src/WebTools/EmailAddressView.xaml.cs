/*
 * Passes the typed address to WebLibrary.CheckEmailAddress synchronously and shows a green or red
 * verdict from its result. The verdict is cleared whenever the text changes, so a result never
 * stays beside edited input.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WebTools;

public partial class EmailAddressView : UserControl
{
    public EmailAddressView()
    {
        InitializeComponent();
    }

    private void CheckButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = (MainWindow)Window.GetWindow(this)!;
        mainWindow.UpdateStatus(true, "Checking email address...");
        try
        {
            if (WebLibrary.CheckEmailAddress(EmailEdit.Text))
            {
                ResultLabel.Text = "Email address is valid!";
                ResultLabel.Foreground = Brushes.Green;
            }
            else
            {
                ResultLabel.Text = "Email address is NOT valid!";
                ResultLabel.Foreground = Brushes.Red;
            }
        }
        finally
        {
            // Runs even if the check throws, so the main window is never left disabled.
            mainWindow.UpdateStatus(false);
        }
    }

    private void EmailEdit_TextChanged(object sender, TextChangedEventArgs e)
    {
        ResultLabel.Text = string.Empty;
    }
}
