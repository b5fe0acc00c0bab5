/*
 * Checks the featured-package path: the home page's daily package link redirects to
 * /FeaturedPackage, which shows the package's hotels and flights, and its hidden fields posted
 * with travellers lead on to the package details. Each test makes its own Browser, so no session
 * cookie carries over between tests.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace B2CPortal.Tests;

public class FeaturedPackageTests
{
    [Fact]
    public async Task TheDailyPackageLinkOpensThePackageWithItsHotels()
    {
        var browser = new Browser();
        // The href is read from the HTML, where the query's ampersand is written as &amp;, so it
        // is turned back into a plain & before the link is requested.
        var link = Regex.Match(await browser.Page("/Home/Index"), "href=\"(/Home/PostUmrahPackageDetails\\?PackageID=102[^\"]*)\"").Groups[1].Value.Replace("&amp;", "&");
        // Browser follows no redirect, so the redirect target is read from the Location header
        // rather than from a followed page.
        Assert.Equal("/FeaturedPackage", (await browser.Get(link)).Headers.Location.OriginalString);
        var page = await browser.Page("/FeaturedPackage");
        Assert.Contains("<h1>Deluxe Umrah 10 Days</h1>", page);
        Assert.Contains("<strong>Al Safwah Royale Orchid</strong> (5&#9733;), Makkah", page);
        Assert.Contains("<strong>Madinah Hilton</strong> (5&#9733;), Madinah", page);
        Assert.Contains("<td>Going</td><td>Air India AI 963</td>", page);
    }

    [Fact]
    public async Task ContinuingWithTravellersReachesThePackageDetails()
    {
        var browser = new Browser();
        await browser.Get("/Home/PostUmrahPackageDetails?PackageID=102&RequestType=P");
        var page = await browser.Page("/FeaturedPackage");
        // Rebuilds the search form from each hidden input as name=value pairs joined by &, with
        // values taken from the HTML as they stand; Travellers(2, 1) then adds two adults and one
        // child with a bed.
        var form = string.Join("&", Regex.Matches(page, "<input type=\"hidden\" name=\"(\\w+)\" value=\"([^\"]*)\"").Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value));
        Assert.Equal("{\"Redirect\":\"/Search\"}", await browser.PostText("/Home/SearchData", form + Browser.Travellers(2, 1)));
        // The page's script calls follow("…") with a path; requesting that path must answer a JSON
        // redirect to /PackageDetails.
        Assert.Equal("{\"Key\":\"Redirect\",\"Value\":\"/PackageDetails\"}", await browser.Page(Regex.Match(page, "follow\\(\"([^\"]+)\"\\)").Groups[1].Value));
        var details = await browser.Page("/PackageDetails/Index");
        Assert.Contains("<h1>Deluxe Umrah 10 Days</h1>", details);
        Assert.Contains("2 adult(s), 1 child(ren) with a bed", details);
        Assert.Contains("<td>Going</td><td>Air India AI 963</td>", details);
    }

    [Fact]
    public async Task OpenedDirectlyItShowsTheErrorView()
    {
        // Without the PostUmrahPackageDetails step first, the session holds no featured package
        // and the page answers with the error view.
        Assert.Contains("<h1 class=\"error\">Error.</h1>", await new Browser().Page("/FeaturedPackage/Index"));
    }
}
