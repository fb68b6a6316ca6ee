using System;
using System.Windows;
using System.Windows.Controls;

namespace WebTools;

public partial class WhoIsView : UserControl
{
    public WhoIsView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Whatever is typed or chosen in the editable combo box is passed unchanged as the whois
    /// server name.
    /// </summary>
    private async void WhoIsButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = (MainWindow)Window.GetWindow(this)!;
        mainWindow.UpdateStatus(true, "Searching...");
        try
        {
            ResultTextBox.Text = await WebLibrary.WhoIsAsync(DomainEdit.Text.Trim(), WhoIsServerComboBox.Text);
        }
        catch (Exception ex)
        {
            ResultTextBox.Text = "Error: " + ex.Message;
        }
        finally
        {
            mainWindow.UpdateStatus(false);
        }
    }
}
