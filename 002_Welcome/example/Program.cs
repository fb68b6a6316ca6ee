using System;
using System.Configuration;

namespace WelcomeExample
{
    /// <summary>
    /// Calls the ShowWelcome service through the Welcome proxy, once synchronously and once with
    /// BeginShowWelcome/EndShowWelcome. The service address comes from App.config.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var welcome = new Welcome.Welcome { Url = ConfigurationManager.AppSettings["WelcomeUrl"] };
            Console.WriteLine("ShowWelcome: " + welcome.ShowWelcome());
            IAsyncResult result = welcome.BeginShowWelcome(null, null);
            Console.WriteLine("BeginShowWelcome/EndShowWelcome: " + welcome.EndShowWelcome(result));
        }
    }
}
