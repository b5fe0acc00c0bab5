/*
 * Checks the package details page reached after a search and a package choice: its text, the room
 * prices for the searched travellers, the step to the review, and the redirect back to the search
 * when the package lacks beds or seats. Chosen builds each session by the same two requests in
 * order, search then PostPackageDetails, and every test starts from that.
 */
using System.Net;
using Xunit;

namespace B2CPortal.Tests;

public class PackageDetailsTests
{
    /// <summary>
    /// Returns a Browser whose session holds a search and a chosen package; the PostPackageDetails
    /// answer itself is not checked here.
    /// </summary>
    static async Task<Browser> Chosen(string departure, int startsInDays, string travellers, int package, int flight)
    {
        var browser = new Browser();
        await browser.Search(departure, startsInDays, travellers);
        await browser.Page($"/Search/PostPackageDetails?packageID={package}&flightID={flight}");
        return browser;
    }

    [Fact]
    public async Task PackageDetailsShowThePackageItsHotelsFlightsAndTheSearch()
    {
        var browser = await Chosen("BOM", 30, Browser.Travellers(2), 101, 501);
        var page = await browser.Page("/PackageDetails/Index");
        Assert.Contains("<h1>Economy Umrah 15 Days</h1>", page);
        // The package runs from 30 to 44 days ahead: the start day plus 14 nights gives the 15
        // days shown.
        Assert.Contains(DateTime.Today.AddDays(30).ToString("dd MMM yyyy") + " to " + DateTime.Today.AddDays(44).ToString("dd MMM yyyy") + " &middot; 15 days / 14 nights", page);
        Assert.Contains("Ziyarat in Makkah and Madinah, daily breakfast, guided Umrah", page);
        Assert.Contains("Return flights, Umrah visa, hotels, airport transfers, breakfast", page);
        Assert.Contains("Lunch and dinner, personal expenses, travel insurance", page);
        Assert.Contains("<strong>Dallah Taibah Hotel</strong> (4&#9733;), Madinah", page);
        Assert.Contains("<td>Going</td><td>Saudia SV 763</td><td>Mumbai (BOM)", page);
        Assert.Contains("<td>Return</td><td>Saudia SV 764</td><td>Madinah (MED)", page);
        // The search line repeats the posted search: category Umrah, the default types 1 and 2
        // named Economy and Deluxe, BOM and the start date in yyyy-MM-dd.
        Assert.Contains("Your search: Umrah (Economy, Deluxe) from BOM on " + Browser.Date(30), page);
    }

    [Fact]
    public async Task RoomPricesFollowTheTravellers()
    {
        var two = await Chosen("BOM", 30, Browser.Travellers(2), 101, 501);
        // For two adults the room prices fall as the room is shared more: Double 120,000, Triple
        // 104,000, FullQuad 90,000.
        Assert.Equal("[{\"PackageId\":101,\"TypeLowestPrice\":120000.0,\"Room\":\"Double\",\"FlightId\":501},{\"PackageId\":101,\"TypeLowestPrice\":104000.0,\"Room\":\"Triple\",\"FlightId\":501},{\"PackageId\":101,\"TypeLowestPrice\":90000.0,\"Room\":\"FullQuad\",\"FlightId\":501}]",
            await two.Page("/PackageDetails/GetRoomDetails?PackageID=101&FlightID=501"));
        var family = await Chosen("BOM", 30, Browser.Travellers(2, 2, 1, 1), 101, 501);
        // Two adults, two children with a bed, one without and an infant raise each room's price:
        // Double by 153,000, Triple by 137,000 and FullQuad by 123,000 over the two-adult prices.
        Assert.Equal("[{\"PackageId\":101,\"TypeLowestPrice\":273000.0,\"Room\":\"Double\",\"FlightId\":501},{\"PackageId\":101,\"TypeLowestPrice\":241000.0,\"Room\":\"Triple\",\"FlightId\":501},{\"PackageId\":101,\"TypeLowestPrice\":213000.0,\"Room\":\"FullQuad\",\"FlightId\":501}]",
            await family.Page("/PackageDetails/GetRoomDetails?PackageID=101&FlightID=501"));
    }

    [Fact]
    public async Task ChoosingARoomLeadsToTheReview()
    {
        var browser = await Chosen("BOM", 30, Browser.Travellers(2), 101, 501);
        await browser.Page("/PackageDetails/Index");
        Assert.Equal("{\"Redirect\":\"/ReviewBooking\"}", await browser.Page("/PackageDetails/PostReviewPage?packageID=101&flightID=501&RoomSelection=Triple"));
    }

    [Theory]
    [InlineData("DEL", 45, 3, 103, 503)]   // two beds
    [InlineData("BOM", 30, 7, 102, 502)]   // seven beds, six seats
    public async Task APackageWithoutBedsOrSeatsForTheTravellersSendsThemBackToTheSearch(string departure, int startsInDays, int adults, int package, int flight)
    {
        var tooMany = await Chosen(departure, startsInDays, Browser.Travellers(adults), package, flight);
        // Get is used rather than Page because Page requires status 200, while this answer is a
        // 302 to /Search.
        var answer = await tooMany.Get("/PackageDetails/Index");
        Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
        Assert.Equal("/Search", answer.Headers.Location.OriginalString);

        // One adult fewer fits the package, so the same choice opens the details page with the
        // search summary.
        var fewer = await Chosen(departure, startsInDays, Browser.Travellers(adults - 1), package, flight);
        Assert.Contains("Your search:", await fewer.Page("/PackageDetails/Index"));
    }
}
