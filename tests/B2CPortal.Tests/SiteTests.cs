/*
 * Checks the site as a whole: the home page answers, an error on the package details page is
 * logged by the back end, or to the error log file when the back end is stopped, and a session
 * cookie the site does not know sends the visitor home. The log count comparison depends on tests
 * not running in parallel, which the assembly-wide CollectionBehavior setting ensures.
 */
using System.Net;
using Xunit;

namespace B2CPortal.Tests;

public class SiteTests
{
    [Fact]
    public async Task HomePageAnswers()
    {
        Assert.Contains("Find your package", await new Browser().Page("/"));
    }

    [Fact]
    public async Task PackageDetailsWithoutASearchShowsTheErrorViewAndLogsTheError()
    {
        // Counts log entries by their "ErrorType" keys: splitting on n keys gives n + 1 pieces, so
        // two entries give 3 - 1 = 2.
        int Logs(string list) => list.Split("\"ErrorType\"").Length - 1;
        var before = Logs(await Browser.StandIn("ErrorLogInfo/ErrorLogList"));

        Assert.Contains("<h1 class=\"error\">Error.</h1>", await new Browser().Page("/PackageDetails/Index"));

        var after = await Browser.StandIn("ErrorLogInfo/ErrorLogList");
        Assert.Equal(before + 1, Logs(after));
        Assert.Contains("NullReferenceException", after);
        Assert.Contains("Object reference not set to an instance of an object", after);
    }

    [Fact]
    public async Task WithTheBackEndDownAnErrorIsStillWrittenToTheErrorLogFile()
    {
        var log = Path.Combine(Browser.Top, "src", "Error_log", "errorlog.txt");
        // Only text appended after this length is searched below; a missing file counts as length
        // 0.
        var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
        // WithoutStandIn stops the back end, runs the request, then restarts it even if the
        // request fails.
        await Browser.WithoutStandIn(async () => Assert.Contains("<h1 class=\"error\">Error.</h1>", await new Browser().Page("/PackageDetails/Index")));
        Assert.Contains("Error Location: Index", File.ReadAllText(log)[before..]);
    }

    [Fact]
    public async Task AStaleSessionCookieIsSentHome()
    {
        // Cookies are off so the hand-written Cookie header is sent as given rather than filled
        // from a cookie container.
        using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false }) { BaseAddress = new Uri(Browser.Site) };
        var request = new HttpRequestMessage(HttpMethod.Get, "/Search/Index");
        request.Headers.Add("Cookie", "ASP.NET_SessionId=abcdefabcdefabcdefabcdef");
        var answer = await client.SendAsync(request);
        Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
        Assert.Equal("/Home/Index", answer.Headers.Location.OriginalString);
    }
}
