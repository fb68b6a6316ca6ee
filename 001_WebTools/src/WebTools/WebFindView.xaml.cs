/*
 * Runs a web search for the normalized search text and shows the resulting URLs in a tree grouped
 * by host. WebLibrary.WebSearchAsync fills two lists, one of URLs and one of details. Each tree
 * item stores its list index in Tag, so selecting an item shows the matching details and
 * double-clicking it opens the matching URL.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WebTools;

public partial class WebFindView : UserControl
{
    /// <summary>
    /// Both lists are read with the same index, so entry i of _details has to belong to entry i of
    /// _urls.
    /// </summary>
    private readonly List<string> _urls = [];
    private readonly List<string> _details = [];

    public WebFindView()
    {
        InitializeComponent();
    }

    private async void FindButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = (MainWindow)Window.GetWindow(this)!;
        ResultsTreeView.Items.Clear();
        DetailsTextBox.Text = string.Empty;
        _urls.Clear();
        _details.Clear();

        mainWindow.UpdateStatus(true, "Searching...");
        try
        {
            var search = SearchEdit.Text.Trim();
            // Collapses runs of spaces into one; for example, four spaces become two on the first
            // pass and one on the second.
            while (search.Contains("  ", StringComparison.Ordinal))
            {
                search = search.Replace("  ", " ", StringComparison.Ordinal);
            }
            SearchEdit.Text = search;

            try
            {
                await WebLibrary.WebSearchAsync(search, _urls, _details);
            }
            catch (Exception ex)
            {
                mainWindow.UpdateStatus(false);
                MessageBox.Show(ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            TreeViewItem? rootItem = null;
            string? rootHost = null;
            for (var i = 0; i < _urls.Count; i++)
            {
                string host;
                try
                {
                    // A URL that Uri cannot parse gets its own full text as the group name.
                    host = new Uri(_urls[i]).Host;
                }
                catch (Exception)
                {
                    host = _urls[i];
                }
                // Only consecutive URLs with the same host share a group, so a host that appears
                // again later starts a new group.
                if (host != rootHost)
                {
                    rootHost = host;
                    // A group item carries the index of its first URL, so selecting the group
                    // shows that URL's details.
                    rootItem = new TreeViewItem { Header = host, Tag = i, IsExpanded = true };
                    ResultsTreeView.Items.Add(rootItem);
                }
                var childItem = new TreeViewItem { Header = _urls[i], Tag = i };
                // Never null here, because the first iteration always differs from the null
                // rootHost and creates a group.
                rootItem!.Items.Add(childItem);
            }
        }
        finally
        {
            mainWindow.UpdateStatus(false);
        }
    }

    private void ResultsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        if (ResultsTreeView.SelectedItem is TreeViewItem treeViewItem && treeViewItem.Tag is int index)
        {
            DetailsTextBox.Text = _details[index];
        }
    }

    private void ResultsTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (ResultsTreeView.SelectedItem is TreeViewItem treeViewItem && treeViewItem.Tag is int index)
        {
            WebLibrary.OpenUrl(_urls[index]);
        }
    }
}
