/*
 * Stacks six tool views in one panel and switches between them with toggle buttons, so that only
 * the chosen view is visible and only its button is checked. The views call UpdateStatus to
 * disable the whole window and show status text while they work. Once the window has loaded, an
 * update check runs with the saved last check date and a callback that stores and saves the new
 * date. After the native handle exists, the maximize box is removed from the window style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Ixsavik.Shared;

namespace WebTools;

public partial class MainWindow : Window
{
    public const string CurrentVersion = "2026-10-15";

    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
    private static extern int GetWindowLong(nint hWnd, int nIndex);

    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
    private static extern int SetWindowLong(nint hWnd, int nIndex, int dwNewLong);

    private const int GWL_STYLE = -16;
    private const int WS_MAXIMIZEBOX = 0x00010000;

    /// <summary>
    /// Each view is created once and kept for the window's lifetime, so switching views keeps its
    /// input and results.
    /// </summary>
    private readonly WebFindView _webFindView = new();
    private readonly WhoIsView _whoIsView = new();
    private readonly UrlGrabView _urlGrabView = new();
    private readonly EmailAddressView _emailAddressView = new();
    private readonly DnsView _dnsView = new();
    private readonly TimeView _timeView = new();

    public MainWindow()
    {
        InitializeComponent();

        ContentHost.Children.Add(_webFindView);
        ContentHost.Children.Add(_whoIsView);
        ContentHost.Children.Add(_urlGrabView);
        ContentHost.Children.Add(_emailAddressView);
        ContentHost.Children.Add(_dnsView);
        ContentHost.Children.Add(_timeView);
        // Without this call all six views would stay visible together, because children are added
        // with their default visibility.
        ShowView(_webFindView, WebFindButton);

        var settings = WebToolsSettings.Load();
        Loaded += (_, _) => UpdateCheck.CheckAtStartupAsync(
            this, App.Title, CurrentVersion, settings.LastUpdateCheck,
            date => { settings.LastUpdateCheck = date; settings.Save(); });
    }

    private void WebFindButton_Click(object sender, RoutedEventArgs e) => ShowView(_webFindView, WebFindButton);
    private void WhoIsButton_Click(object sender, RoutedEventArgs e) => ShowView(_whoIsView, WhoIsButton);
    private void UrlGrabButton_Click(object sender, RoutedEventArgs e) => ShowView(_urlGrabView, UrlGrabButton);
    private void EmailAddressButton_Click(object sender, RoutedEventArgs e) => ShowView(_emailAddressView, EmailAddressButton);
    private void DnsButton_Click(object sender, RoutedEventArgs e) => ShowView(_dnsView, DnsButton);
    private void TimeButton_Click(object sender, RoutedEventArgs e) => ShowView(_timeView, TimeButton);

    private void ShowView(UserControl view, ToggleButton selectedButton)
    {
        foreach (UIElement child in ContentHost.Children)
        {
            child.Visibility = ReferenceEquals(child, view) ? Visibility.Visible : Visibility.Collapsed;
        }
        foreach (var button in new[] { WebFindButton, WhoIsButton, UrlGrabButton, EmailAddressButton, DnsButton, TimeButton })
        {
            button.IsChecked = ReferenceEquals(button, selectedButton);
        }
    }

    private void AboutButton_Click(object sender, RoutedEventArgs e)
    {
        var aboutWindow = new AboutWindow(App.Title, CurrentVersion, 2003) { Owner = this };
        aboutWindow.ShowDialog();
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        // The window handle only exists from OnSourceInitialized onward, so the style cannot be
        // changed in the constructor.
        var hwnd = new WindowInteropHelper(this).Handle;
        var value = GetWindowLong(hwnd, GWL_STYLE);
        // Clears only the maximize-box bit and keeps every other style flag as it was.
        SetWindowLong(hwnd, GWL_STYLE, value & ~WS_MAXIMIZEBOX);
    }

    public void UpdateStatus(bool busy, string text = "")
    {
        // Disabling the window blocks input to every view during an operation; calling with busy
        // false and no text also clears the status line.
        IsEnabled = !busy;
        StatusText.Text = text;
    }
}
