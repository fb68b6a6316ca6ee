/*
 * Tests the static WebLibrary calls, each against a local server started by the test itself.
 * Address checks run on fixed strings. HTTP calls go to a background HttpListener, and whois and
 * network time go to listeners on loopback. For web search the test points the public SearchUrl at
 * its own server before calling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace WebTools.Tests;

/// <summary>
/// Each test serves what WebLibrary asks for from a listener of its own on 127.0.0.1; whois and
/// network time use their fixed ports 43 and 123, so the tests run as root.
/// </summary>
public class WebLibraryTests
{
    [Theory]
    [InlineData("john.smith@example.com", true)]
    [InlineData("a+b@mail.example.co.uk", true)]
    [InlineData("john.smith@example", false)]
    [InlineData("john..smith@example.com", false)]
    [InlineData("john smith@example.com", false)]
    [InlineData("john@smith@example.com", false)]
    [InlineData("@example.com", false)]
    [InlineData("john.smith@example.com and more", false)]
    public void CheckEmailAddress_AcceptsOnlyOneWellFormedAddress(string email, bool valid)
    {
        Assert.Equal(valid, WebLibrary.CheckEmailAddress(email));
    }

    /// <summary>
    /// Serves the body at every path but /missing.txt, which answers 404; returns the server's base URL.
    /// </summary>
    private static string StartWebServer(string body, Action<HttpListenerRequest>? onRequest = null)
    {
        // Binding port 0 yields a free port number. It is released so that HttpListener can take a
        // prefix with a fixed port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        // Serves forever in the background, one request at a time, calling onRequest before
        // answering.
        _ = Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                onRequest?.Invoke(context.Request);
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = context.Request.Url!.AbsolutePath == "/missing.txt" ? 404 : 200;
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });
        return prefix;
    }

    [Fact]
    public async Task UrlExistsAndSaveFile_FollowTheServersAnswer()
    {
        var server = StartWebServer("file content");
        Assert.True(await WebLibrary.UrlExistsAsync(server + "file.txt"));
        Assert.False(await WebLibrary.UrlExistsAsync(server + "missing.txt"));
        // An invalid address and a refused connection both give false instead of an exception.
        Assert.False(await WebLibrary.UrlExistsAsync("not a url"));
        Assert.False(await WebLibrary.UrlExistsAsync("http://127.0.0.1:1/"));

        var directory = Directory.CreateTempSubdirectory().FullName;
        // The file is named after the last part of the URL's path.
        await WebLibrary.SaveFileFromUrlAsync(server + "file.txt", directory);
        Assert.Equal("file content", File.ReadAllText(Path.Combine(directory, "file.txt")));
        // A 404 makes saving throw instead of writing a file.
        await Assert.ThrowsAsync<HttpRequestException>(() => WebLibrary.SaveFileFromUrlAsync(server + "missing.txt", directory));
    }

    [Fact]
    public async Task WebSearch_ParsesResultsInPageOrder()
    {
        const string page = """
            <div class="result"><h2 class="result__title">
              <a rel="nofollow" class="result__a" href="//duckduckgo.com/l/?uddg=https%3A%2F%2Fexample.com%2Fa%3Fx%3D1&amp;rut=9">Example <b>A</b></a></h2>
              <a class="result__snippet" href="//duckduckgo.com/l/?uddg=x">First &amp; best</a></div>
            <div class="result"><h2 class="result__title">
              <a rel="nofollow" class="result__a" href="https://example.org/b">Example B</a></h2></div>
            """;
        string? query = null;
        // The query is appended after "q=". The server reads it back decoded, which checks that
        // the words were encoded.
        WebLibrary.SearchUrl = StartWebServer(page, request => query = request.QueryString["q"]) + "html/?q=";
        var urls = new List<string>();
        var details = new List<string>();

        await WebLibrary.WebSearchAsync("web tools", urls, details);

        Assert.Equal("web tools", query);
        // A redirect link's uddg value is decoded into the target, while a plain href is kept as
        // is.
        Assert.Equal(new[] { "https://example.com/a?x=1", "https://example.org/b" }, urls);
        // Details are the title without tags, then a newline and the decoded snippet. A result
        // without a snippet has only its title.
        Assert.Equal(new[] { "Example A" + Environment.NewLine + "First & best", "Example B" }, details);
    }

    [Fact]
    public async Task WhoIs_SendsTheDomainAndReadsTheWholeReply()
    {
        var listener = new TcpListener(IPAddress.Loopback, 43);
        listener.Start();
        var served = Task.Run(async () =>
        {
            using var client = await listener.AcceptTcpClientAsync();
            var stream = client.GetStream();
            // The domain arrives as one line, and the reply is complete once the server disposes
            // the client.
            var line = await new StreamReader(stream).ReadLineAsync();
            await stream.WriteAsync(Encoding.ASCII.GetBytes("Domain Name: " + line + "\r\nRegistrar: Test\r\n"));
        });
        try
        {
            var reply = await WebLibrary.WhoIsAsync("example.com", "127.0.0.1");
            Assert.Equal("Domain Name: example.com\r\nRegistrar: Test\r\n", reply);
            // Awaiting the server task surfaces any failure on its side.
            await served;
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public async Task NetworkTime_ReadsTheTransmitTimestampAndRejectsABadReply()
    {
        var expected = new DateTime(2026, 3, 5, 14, 7, 30, 500, DateTimeKind.Utc);
        using var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123));

        async Task Answer(byte firstByte)
        {
            var request = await server.ReceiveAsync();
            // The low three bits of the first byte are the mode, and 3 marks a client request.
            Assert.Equal(3, request.Buffer[0] & 0x07);
            var reply = new byte[48];
            reply[0] = firstByte;
            // Byte 1 is the stratum, set to a non-zero value as a real server would.
            reply[1] = 2;
            var seconds = (uint)(expected - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            // The transmit timestamp's seconds since the start of 1900 go big-endian into bytes 40
            // to 43, and its fraction goes into bytes 44 to 47. int.MinValue has only the top bit
            // set, which is 2^31 / 2^32.
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)seconds)).CopyTo(reply, 40);
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(int.MinValue)).CopyTo(reply, 44); // half a second
            await server.SendAsync(reply, request.RemoteEndPoint);
        }

        var answered = Answer(0x24); // version 4, mode 4 (server)
        // The reply is returned in local time, hence ToLocalTime on the expected value.
        Assert.Equal(expected.ToLocalTime(), await WebLibrary.GetNetworkTimeAsync("127.0.0.1"));
        await answered;

        answered = Answer(0x23); // mode 3 is a client's, not a server's reply
        // The same timestamp with a client mode is rejected with InvalidDataException.
        await Assert.ThrowsAsync<InvalidDataException>(() => WebLibrary.GetNetworkTimeAsync("127.0.0.1"));
        await answered;
    }
}
