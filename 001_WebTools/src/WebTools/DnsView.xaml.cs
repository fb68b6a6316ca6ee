/*
 * Resolves a host name with Dns.GetHostEntryAsync and lists the host name, each alias and each
 * address as name/value rows. While the lookup runs, the main window is disabled and shows a
 * status message. Any failure appears as a single Error row in the list rather than as a dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace WebTools;

public partial class DnsView : UserControl
{
    private readonly ObservableCollection<DnsEntry> _results = [];

    public DnsView()
    {
        InitializeComponent();
        // Binding once to the collection lets the later Clear and Add calls update the list
        // without setting ItemsSource again.
        ResultsListView.ItemsSource = _results;
    }

    private async void ResolveButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = (MainWindow)Window.GetWindow(this)!;
        mainWindow.UpdateStatus(true, "Searching...");
        _results.Clear();
        try
        {
            var hostEntry = await Dns.GetHostEntryAsync(HostEdit.Text.Trim());
            _results.Add(new DnsEntry("HostName", hostEntry.HostName));
            foreach (var alias in hostEntry.Aliases)
            {
                _results.Add(new DnsEntry("Alias", alias));
            }
            foreach (var address in hostEntry.AddressList)
            {
                _results.Add(new DnsEntry("Address", address.ToString()));
            }
        }
        catch (Exception ex)
        {
            _results.Add(new DnsEntry("Error", ex.Message));
        }
        finally
        {
            mainWindow.UpdateStatus(false);
        }
    }

    private sealed record DnsEntry(string Name, string Value);
}
