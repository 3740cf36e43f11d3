/*
 * Starts the example site once for the test class as an xUnit class fixture, and the tests share
 * its HttpClient and page address. The fixture walks up from the test binary's directory to the
 * folder holding run.sh, picks a free loopback port and launches bash run.sh with it. It then
 * polls the page once a second until the page answers. Send replays a browser postback by copying
 * the page's hidden fields, filling the text box and naming the Send button. DisplayContent pulls
 * the trimmed inner markup of a display div, so each test can compare what every display shows.
 */
namespace MultiConnectConsumerWebPart.Tests
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Xunit;

    #endregion

    /// <summary>
    /// Serves the example page with ./run.sh on a free port for the tests, and stops it afterwards.
    /// </summary>
    public class ExampleSite : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// The running ./run.sh.
        /// </summary>
        private Process _server;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts ./run.sh and waits until the page answers.
        /// </summary>
        public ExampleSite()
        {
            string root = AppContext.BaseDirectory;
            // Walks up one directory at a time until run.sh is found, so the tests work from any
            // build output folder below the project.
            while (!File.Exists(Path.Combine(root, "run.sh")))
                root = Path.GetDirectoryName(root);
            // Binding to port 0 lets the operating system choose a free port. The listener is
            // stopped at once so that run.sh can bind that same port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            PageUrl = "http://127.0.0.1:" + port + "/Default.aspx";
            _server = Process.Start(new ProcessStartInfo("bash", "run.sh " + port) { WorkingDirectory = root });
            // Ends when the page gives a success status, when five minutes pass, or when run.sh
            // exits early. The sleep runs between tries.
            for (DateTime end = DateTime.Now.AddMinutes(5); DateTime.Now < end && !_server.HasExited; Thread.Sleep(1000))
            {
                try
                {
                    // Using Result wraps refused connections in an AggregateException. That
                    // exception is caught, so the loop keeps retrying while the server is still
                    // starting.
                    if (Client.GetAsync(PageUrl).Result.IsSuccessStatusCode)
                        return;
                }
                catch (AggregateException)
                {
                }
            }
            // Reached on timeout or when run.sh has exited.
            throw new InvalidOperationException("The example page did not answer.");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the client the tests send their requests with.
        /// </summary>
        public HttpClient Client { get; } = new HttpClient { Timeout = TimeSpan.FromMinutes(2) };

        /// <summary>
        /// Gets the address of the example page.
        /// </summary>
        public string PageUrl { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Stops the site.
        /// </summary>
        public void Dispose()
        {
            // Kill(true) also stops the processes that bash started, not just bash itself.
            _server.Kill(true);
        }

        #endregion
    }

    /// <summary>
    /// Uses the example page as a browser does.
    /// </summary>
    public class ExamplePageTests : IClassFixture<ExampleSite>
    {
        #region Member Variables

        /// <summary>
        /// The served example page.
        /// </summary>
        private ExampleSite _site;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the ExamplePageTests class.
        /// </summary>
        public ExamplePageTests(ExampleSite site)
        {
            _site = site;
        }

        #endregion

        #region Tests

        [Fact]
        public async Task PageOpensWithEmptyDisplays()
        {
            string page = await _site.Client.GetStringAsync(_site.PageUrl);

            Assert.Matches("<input type=\"text\" name=\"[^\"]+\" />", page);
            Assert.Matches("<input type=\"submit\" name=\"[^\"]+\" value=\"Send\" />", page);
            foreach (string display in new[] { "Display1", "Display2", "Display3" })
                Assert.Equal("", DisplayContent(page, display));
        }

        [Fact]
        public async Task SendShowsEncodedTextInConnectedDisplaysOnly()
        {
            // The ampersand and quotes check that the displays HTML-encode the posted text.
            string page = await Send("Fish & \"chips\"");

            Assert.Equal("<span>Fish &amp; &quot;chips&quot;</span>", DisplayContent(page, "Display1"));
            Assert.Equal("<span>Fish &amp; &quot;chips&quot;</span>", DisplayContent(page, "Display2"));
            // Display3 must stay empty even after the postback.
            Assert.Equal("", DisplayContent(page, "Display3"));
            // After the postback the text box still holds the sent text, in encoded form.
            Assert.Contains("<input type=\"text\" value=\"Fish &amp; &quot;chips&quot;\"", page);
        }

        [Fact]
        public async Task SendWithEmptyBoxShowsEmptyText()
        {
            string page = await Send("");

            Assert.Equal("<span></span>", DisplayContent(page, "Display1"));
            Assert.Equal("<span></span>", DisplayContent(page, "Display2"));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Opens the page, types the text into the text box and presses Send; returns the answer.
        /// </summary>
        private async Task<string> Send(string text)
        {
            string page = await _site.Client.GetStringAsync(_site.PageUrl);
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            // Hidden fields are sent back decoded, because the page writes them HTML-encoded and
            // FormUrlEncodedContent encodes them again for the form body. The pattern only matches
            // when the attributes come in the order name, id, value.
            foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form.Add(new KeyValuePair<string, string>(hidden.Groups[1].Value, WebUtility.HtmlDecode(hidden.Groups[2].Value)));
            form.Add(new KeyValuePair<string, string>(Regex.Match(page, "<input type=\"text\" name=\"([^\"]+)\"").Groups[1].Value, text));
            // Posting the button's name with its value tells the server which button was pressed.
            form.Add(new KeyValuePair<string, string>(Regex.Match(page, "<input type=\"submit\" name=\"([^\"]+)\"").Groups[1].Value, "Send"));
            HttpResponseMessage answer = await _site.Client.PostAsync(_site.PageUrl, new FormUrlEncodedContent(form));
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            return await answer.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Gets what a display part shows.
        /// </summary>
        private static string DisplayContent(string page, string id)
        {
            // The lazy match stops at the first closing div tag. Singleline lets the dot match
            // line breaks. An id that is not found gives an empty string.
            return Regex.Match(page, "<div id=\"" + id + "\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value.Trim();
        }

        #endregion
    }
}
