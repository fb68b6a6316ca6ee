using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace WebTools;

/// <summary>
/// The network work behind the tool views. Nothing here touches the user interface.
/// </summary>
public static class WebLibrary
{
    /// <summary>
    /// The search engine's plain HTML result page; the escaped query is appended.
    /// </summary>
    public static string SearchUrl { get; set; } = "https://html.duckduckgo.com/html/?q=";

    private static readonly TimeSpan NetworkTimeout = TimeSpan.FromSeconds(10);

    private static readonly HttpClient Client = CreateClient();

    private static readonly Regex EmailAddress = new(
        @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

    /// <summary>
    /// A result title link (class result__a) or the snippet below it (class result__snippet).
    /// </summary>
    private static readonly Regex ResultLink = new(
        "<a\\s[^>]*class=\"result__(?<kind>a|snippet)\"[^>]*>(?<text>.*?)</a>",
        RegexOptions.Singleline | RegexOptions.IgnoreCase);

    private static HttpClient CreateClient()
    {
        var client = new HttpClient();
        client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (compatible; WebTools)");
        return client;
    }

    /// <summary>
    /// True when the whole text is one well-formed e-mail address.
    /// </summary>
    public static bool CheckEmailAddress(string email) => EmailAddress.IsMatch(email);

    /// <summary>
    /// False, never an exception, for a malformed URL or a failed request.
    /// </summary>
    public static async Task<bool> UrlExistsAsync(string url)
    {
        try
        {
            using var response = await Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            return response.IsSuccessStatusCode;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Saves the URL's content in the directory under the URL's file name, index.html when the path
    /// names no file.
    /// </summary>
    public static async Task SaveFileFromUrlAsync(string url, string directory)
    {
        var uri = new Uri(url);
        var fileName = Path.GetFileName(uri.LocalPath);
        using var response = await Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
        response.EnsureSuccessStatusCode();
        await using var file = File.Create(Path.Combine(directory, fileName.Length > 0 ? fileName : "index.html"));
        await response.Content.CopyToAsync(file);
    }

    /// <summary>
    /// Appends each result's URL to urls and its title and snippet to details, in page order.
    /// </summary>
    public static async Task WebSearchAsync(string query, List<string> urls, List<string> details)
    {
        var page = await Client.GetStringAsync(SearchUrl + Uri.EscapeDataString(query));
        foreach (Match match in ResultLink.Matches(page))
        {
            var text = WebUtility.HtmlDecode(Regex.Replace(match.Groups["text"].Value, "<[^>]*>", string.Empty)).Trim();
            if (match.Groups["kind"].Value == "a")
            {
                urls.Add(ResultUrl(Regex.Match(match.Value, "href=\"(?<href>[^\"]*)\"").Groups["href"].Value));
                details.Add(text);
            }
            else if (details.Count > 0)
            {
                details[^1] += Environment.NewLine + text;
            }
        }
    }

    /// <summary>
    /// The engine links a result through its own redirect page, which names the target in its uddg
    /// parameter.
    /// </summary>
    private static string ResultUrl(string href)
    {
        href = WebUtility.HtmlDecode(href);
        var target = Regex.Match(href, "[?&]uddg=(?<url>[^&]*)");
        return target.Success ? Uri.UnescapeDataString(target.Groups["url"].Value) : href;
    }

    public static void OpenUrl(string url)
    {
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
    }

    /// <summary>
    /// Asks the whois server (RFC 3912, TCP port 43) about the domain and returns its whole reply.
    /// </summary>
    public static async Task<string> WhoIsAsync(string domain, string server)
    {
        using var timeout = new CancellationTokenSource(NetworkTimeout);
        using var client = new TcpClient();
        await client.ConnectAsync(server, 43, timeout.Token);
        var stream = client.GetStream();
        await stream.WriteAsync(Encoding.ASCII.GetBytes(domain + "\r\n"), timeout.Token);
        using var reader = new StreamReader(stream);
        return await reader.ReadToEndAsync(timeout.Token);
    }

    /// <summary>
    /// Asks the time server by SNTP (RFC 4330, UDP port 123) and returns its time as local time.
    /// </summary>
    public static async Task<DateTime> GetNetworkTimeAsync(string server)
    {
        var request = new byte[48];
        request[0] = 0x23; // leap indicator 0, version 4, mode 3 (client)
        using var client = new UdpClient();
        client.Connect(server, 123);
        await client.SendAsync(request);
        UdpReceiveResult result;
        using (var timeout = new CancellationTokenSource(NetworkTimeout))
        {
            try
            {
                result = await client.ReceiveAsync(timeout.Token);
            }
            catch (OperationCanceledException)
            {
                throw new TimeoutException("The time server " + server + " did not answer.");
            }
        }
        var reply = result.Buffer;
        // A server answers in mode 4; leap indicator 3 means its clock is not synchronized and
        // stratum 0 is a kiss-o'-death message.
        if (reply.Length < 48 || (reply[0] & 0x07) != 4 || (reply[0] >> 6) == 3 || reply[1] == 0)
        {
            throw new InvalidDataException("The time server " + server + " sent a bad reply.");
        }
        // The transmit timestamp: seconds since 1900 and a 32-bit binary fraction, both big-endian.
        ulong seconds = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(reply, 40));
        ulong fraction = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(reply, 44));
        var ticks = (long)(seconds * TimeSpan.TicksPerSecond + (fraction * TimeSpan.TicksPerSecond >> 32));
        return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(ticks).ToLocalTime();
    }
}
