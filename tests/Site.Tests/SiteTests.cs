/*
 * Tests every tool page of the running site through HTTP, the way a browser would. Each test first
 * gets a page, then PostAsync sends back that page's hidden fields plus the chosen inputs and
 * button, with control IDs given the content placeholder's name prefix. TextArea and string checks
 * read the result from the returned HTML. Redirects are not followed, so a refused post shows up
 * as a 302.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Site.Tests;

/// <summary>
/// Uses the web site that servers.sh starts on 127.0.0.1:8080 as a browser does: it gets a page, then
/// posts the form back with its hidden fields, the inputs and the pressed button.
/// </summary>
public class SiteTests
{
    private const string Site = "http://127.0.0.1:8080";
    private const string Tools = Site + "/PrileZo/com/";
    /// <summary>
    /// Controls inside the content placeholder post under this prefix, so the bare IDs passed by
    /// the tests must have it added.
    /// </summary>
    private const string Prefix = "ctl00$ContentPlaceHolder1$";

    /// <summary>
    /// Redirects are kept as responses so the tests can assert the 302 and its Location header.
    /// </summary>
    private static readonly HttpClient Client = new(new HttpClientHandler { AllowAutoRedirect = false });

    private static async Task<string> GetAsync(string url) => await Client.GetStringAsync(url);

    /// <summary>
    /// Expects type before name and value after it in each hidden input. Values are HTML-decoded
    /// because the page encodes them in attributes. A repeated name would make ToDictionary throw.
    /// </summary>
    private static Dictionary<string, string> HiddenFields(string page) =>
        Regex.Matches(page, "<input type=\"hidden\" name=\"(?<name>[^\"]+)\"[^>]*value=\"(?<value>[^\"]*)\"")
            .ToDictionary(m => m.Groups["name"].Value, m => WebUtility.HtmlDecode(m.Groups["value"].Value));

    /// <summary>
    /// Posts the page's form back; the keys of inputs are control IDs inside the content placeholder.
    /// </summary>
    private static async Task<HttpResponseMessage> PostAsync(string url, string page, params (string Id, string Value)[] inputs)
    {
        var form = HiddenFields(page);
        foreach (var (id, value) in inputs)
        {
            // Names starting with "__", such as __EVENTTARGET, are sent unchanged. An input with
            // the same key as a hidden field overwrites it.
            form[id.StartsWith("__") ? id : Prefix + id] = value;
        }
        return await Client.PostAsync(url, new FormUrlEncodedContent(form));
    }

    private static async Task<string> PostPageAsync(string url, string page, params (string, string)[] inputs)
    {
        var response = await PostAsync(url, page, inputs);
        // Requiring 200 makes a NoBot redirect fail the test here instead of yielding an empty
        // page.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    private static string? TextArea(string page, string id)
    {
        // Matches by the rendered id, which uses underscores, and skips one leading line break.
        // Returns null when the text area is absent, which the tests use to mean no result was
        // shown.
        var match = Regex.Match(page, "id=\"ctl00_ContentPlaceHolder1_" + id + "\"[^>]*>\\r?\\n?(?<text>[^<]*)</textarea>");
        return match.Success ? WebUtility.HtmlDecode(match.Groups["text"].Value) : null;
    }

    [Fact]
    public async Task HomePage_OpensAndLinksTheTools()
    {
        Assert.EndsWith("/WebTools/Default.aspx", (await Client.GetAsync(Site + "/")).Headers.Location?.OriginalString);
        var page = await GetAsync(Site + "/WebTools/Default.aspx");
        foreach (var tool in new[] { "Base64EncodeDecode", "URLEncodeDecode", "ViewBrowserHeaders", "ViewHttpHeaders", "ViewstateDecoder", "WebOptimizer" })
        {
            Assert.Contains("href=\"../PrileZo/com/" + tool + ".aspx\"", page);
            Assert.Equal(HttpStatusCode.OK, (await Client.GetAsync(Tools + tool + ".aspx")).StatusCode);
        }
    }

    [Fact]
    public async Task Base64_EncodesDecodesAndReportsErrors()
    {
        var url = Tools + "Base64EncodeDecode.aspx";
        var page = await GetAsync(url);

        // Every post reuses the first page, so each starts from the same view state instead of
        // from the previous result.
        Assert.Equal("aGVsbG8gd29ybGQ=", TextArea(await PostPageAsync(url, page, ("SourceBox", "hello world"), ("EncodeBtn", "Encode")), "ResultBox"));
        // Spaces around the input are ignored before decoding.
        Assert.Equal("hello world", TextArea(await PostPageAsync(url, page, ("SourceBox", " aGVsbG8gd29ybGQ= "), ("DecodeBtn", "Decode")), "ResultBox"));
        Assert.Equal("aMOpbGxv", TextArea(await PostPageAsync(url, page, ("SourceBox", "h\u00e9llo"), ("EncodeBtn", "Encode")), "ResultBox"));
        Assert.Equal("h\u00e9llo", TextArea(await PostPageAsync(url, page, ("SourceBox", "aMOpbGxv"), ("DecodeBtn", "Decode")), "ResultBox"));
        // Input of only spaces yields no result box at all.
        Assert.Null(TextArea(await PostPageAsync(url, page, ("SourceBox", "  "), ("EncodeBtn", "Encode")), "ResultBox"));
        var error = await PostPageAsync(url, page, ("SourceBox", "not base64!"), ("DecodeBtn", "Decode"));
        Assert.Contains("Error occurred while decoding from Base64.", error);
        Assert.Null(TextArea(error, "ResultBox"));

        // A post that does not bring back the hidden NoBot value is turned away.
        var response = await PostAsync(url, page.Replace("name=\"" + Prefix + "NoBot1\"", "name=\"other\""), ("SourceBox", "x"), ("EncodeBtn", "Encode"));
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
    }

    [Theory]
    [InlineData("EncodeBtn", "a b&c=d/\u00e9", "a+b%26c%3dd%2f%c3%a9")]
    [InlineData("DecodeBtn", "a+b%26c", "a b&c")]
    [InlineData("EscapeBtn", "http://x/a b?q=1", "http://x/a%20b?q=1")]
    [InlineData("UnescapeBtn", "a%20b%2Fc", "a b/c")]
    public async Task Url_EncodesDecodesEscapesAndUnescapes(string button, string source, string result)
    {
        var url = Tools + "URLEncodeDecode.aspx";
        // Encode writes spaces as '+' and lowercase UTF-8 escapes, while Escape keeps the URL's
        // structure and writes a space as %20.
        var page = await PostPageAsync(url, await GetAsync(url), ("SourceBox", source), (button, "x"));
        Assert.Equal(result, TextArea(page, "ResultBox"));
    }

    [Fact]
    public async Task BrowserHeaders_ShowTheRequestsHeadersAndAddress()
    {
        var request = new HttpRequestMessage(HttpMethod.Get, Tools + "ViewBrowserHeaders.aspx");
        request.Headers.Add("X-Test-Header", "sent by the test");
        var page = await (await Client.SendAsync(request)).Content.ReadAsStringAsync();
        Assert.Contains("<strong>IP Address: 127.0.0.1</strong>", page);
        // Header rows alternate between the td1 and td2 classes. Replacing td2 lets the check
        // ignore which row the header lands in.
        Assert.Contains("<th class='header_td1'>X-Test-Header</th><td class='header_td1'>sent by the test</td>", page.Replace("td2", "td1"));
    }

    [Fact]
    public async Task HttpHeaders_OfASitePage_WithACustomAgentAndHeader()
    {
        var url = Tools + "ViewHttpHeaders.aspx";
        var page = await GetAsync(url);
        Assert.Matches("AgentBox\"[^>]*class=\"hide\"", page);
        // Choosing "Custom..." posts back and shows the box for the agent.
        page = await PostPageAsync(url, page, ("AgentList", "Custom..."), ("__EVENTTARGET", Prefix + "AgentList"));
        Assert.Matches("AgentBox\"[^>]*class=\"show\"", page);

        // The URL is given without a scheme and is still fetched.
        page = await PostPageAsync(url, page, ("UrlBox", "127.0.0.1:8080/WebTools/Default.aspx"), ("AgentList", "Custom..."),
            ("AgentBox", "SiteTests/1.0"), ("HeadersBox", "X-Custom: 42"), ("VersionsList", "HTTP/1.1"), ("MethodList", "GET"), ("SubmitBtn", "Send"));
        var html = page.Replace("td2", "td1");
        Assert.Contains("<td class='header_td1'>User-Agent</td><td class='header_td1'>SiteTests/1.0</td>", html);
        Assert.Contains("<td class='header_td1'>X-Custom</td><td class='header_td1'>42</td>", html);
        Assert.Contains("<strong>Status: 200 / OK</strong>", page);
        // The fetched page's content appears with '<' encoded and '>' left as is.
        Assert.Contains("&lt;a href=\"../PrileZo/com/WebOptimizer.aspx\">", page);

        // Another service of the server's own network is not requested.
        page = await PostPageAsync(url, page, ("UrlBox", "127.0.0.1:7777/welcome.asmx"), ("VersionsList", "HTTP/1.1"), ("MethodList", "GET"), ("SubmitBtn", "Send"));
        Assert.Contains("an address of the server&#39;s own network.", page);
        Assert.DoesNotContain("Response Content", page);
    }

    [Fact]
    public async Task ViewState_IsDecodedFromAStringOrAPage()
    {
        var url = Tools + "ViewstateDecoder.aspx";
        var page = await GetAsync(url);
        // A real view state is taken from another tool page, so that decoding itself succeeds.
        var viewState = HiddenFields(await GetAsync(Tools + "Base64EncodeDecode.aspx"))["__VIEWSTATE"];

        foreach (var source in new[] { viewState, Tools + "Base64EncodeDecode.aspx" })
        {
            var result = await PostPageAsync(url, page, ("ViewStateBox", source), ("DecodeBtn", "Decode"));
            Assert.Contains("<strong>ViewState Size: ", result);
            Assert.Contains("PAIR<br />", result);
            Assert.Contains("OTHER - System.Collections.Hashtable", result);
        }
        var error = await PostPageAsync(url, page, ("ViewStateBox", "not a view state"), ("DecodeBtn", "Decode"));
        Assert.Equal("Error occurred while decoding the ViewState data.", TextArea(error, "ViewStateBox"));

        // A string in the view state is shown as text: this one holds "<b>x</b>", written as Mono writes it.
        Assert.Contains("<br><br>&lt;b&gt;x&lt;/b&gt; (System.String)<br>", await PostPageAsync(url, page, ("ViewStateBox", "/wEBCDxiPng8L2I+"), ("DecodeBtn", "Decode")));

        // A page of another service of the server's own network is not requested.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        _ = Task.Run(async () =>
        {
            using var client = await listener.AcceptTcpClientAsync();
            await client.GetStream().ReadAsync(new byte[4096]);
            // HTTP/1.0 without a length: the body ends when the connection is disposed.
            await client.GetStream().WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n<input type=\"hidden\" name=\"__VIEWSTATE\" value=\"" + viewState + "\" />"));
        });
        var refused = await PostPageAsync(url, page, ("ViewStateBox", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"), ("DecodeBtn", "Decode"));
        listener.Stop();
        Assert.StartsWith("Error occurred while retrieving the ViewState data", TextArea(refused, "ViewStateBox"));
    }

    [Theory]
    [InlineData("HTML", "<html>\n  <body>\n    <!-- note -->\n    <p class = \"a\">  Hello   world </p>\n  </body>\n</html>",
        "&lt;html>&lt;body>  &lt;p class=\"a\"> Hello world &lt;/p> &lt;/body> &lt;/html>")]
    [InlineData("HTML", "<p style=\"color : red\" title=\"a - b\">x &amp; y</p>", "&lt;p style=\"color:red\" title=\"a - b\">x &amp;amp; y&lt;/p>")]
    [InlineData("CSS", "body {\n  color : red ;\n  margin: 0 ;\n}", "body{color:red;margin:0;}")]
    [InlineData("CSS", "@media screen and ( max-width: 600px ) {\n  div .a, :not(.b) p { margin: 0 -1px; padding: 0 .5em }\n}",
        "@media screen and (max-width:600px){div .a,:not(.b) p{margin:0 -1px;padding:0 .5em}}")]
    [InlineData("JavaScript", "// comment\nvar a = 1 ;\n/* block */\nfunction f ( x ) {\n  return x + \"  s  \" ;\n}",
        "var a=1;function f(x){return x+\"  s  \";}")]
    [InlineData("JavaScript", "var f = function () {\n}\nf()\nvar a = b - -c + +d", "var f=function(){}\nf()\nvar a=b- -c+ +d")]
    public async Task Optimizer_OptimizesHtmlCssAndJavaScript(string type, string source, string optimized)
    {
        var url = Tools + "WebOptimizer.aspx";
        var page = await PostPageAsync(url, await GetAsync(url), ("SourceBox", source), ("TypeList", type), ("OptimizeBtn", "Optimize"));
        // The output has '<' encoded and sits in a pre block between CRLFs. The data rows show
        // that comments and extra spaces go, and that "&amp;" is encoded again. CSS descendant
        // spaces stay. JavaScript strings keep their spaces, a line break stays where no semicolon
        // ends a statement, and "- -c" keeps its space.
        Assert.Contains("<h2>Optimized Code</h2><pre class='brush: html; wrap-lines: true;'>\r\n" + optimized + "\r\n</pre>", page);
    }
}
