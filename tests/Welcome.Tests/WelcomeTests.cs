/*
 * Calls the Welcome proxy's ShowWelcome both directly and through the
 * BeginShowWelcome/EndShowWelcome pair. Each way, it checks the returned text, and it checks that
 * a URL with no service behind it raises WebException.
 */
using System.Net;
using Xunit;

namespace Welcome.Tests
{
    /// <summary>
    /// Runs against the stand-in ShowWelcome service that servers.sh starts on 127.0.0.1:7777.
    /// </summary>
    public class WelcomeTests
    {
        /// <summary>
        /// Each test builds its own proxy and points Url at the endpoint it needs.
        /// </summary>
        private static Welcome CreateProxy(string url) => new Welcome { Url = url };

        [Fact]
        public void ShowWelcome_ReturnsTheServiceText()
        {
            var text = CreateProxy("http://127.0.0.1:7777/welcome.asmx").ShowWelcome();
            Assert.StartsWith("Welcome!", text);
        }

        [Fact]
        public void BeginEndShowWelcome_ReturnsTheServiceText()
        {
            var proxy = CreateProxy("http://127.0.0.1:7777/welcome.asmx");
            // No callback or state is passed, so the result is collected only by the
            // EndShowWelcome call.
            var result = proxy.BeginShowWelcome(null, null);
            Assert.StartsWith("Welcome!", proxy.EndShowWelcome(result));
        }

        [Fact]
        public void ShowWelcome_WhereNoServiceAnswers_Throws()
        {
            var proxy = CreateProxy("http://127.0.0.1:7777/missing.asmx");
            Assert.Throws<WebException>(() => proxy.ShowWelcome());
            // The lambda wraps both calls, so the assertion passes whether BeginShowWelcome or
            // EndShowWelcome throws.
            Assert.Throws<WebException>(() => proxy.EndShowWelcome(proxy.BeginShowWelcome(null, null)));
        }
    }
}
