/*
 * These xUnit tests drive the portal end to end through a Browser helper. Each test searches,
 * reviews a package, then pays online or books at a centre, and checks the HTML of the result page
 * for status, message and amounts.
 */
using Xunit;

namespace B2CPortal.Tests;

public class BookingTests
{
    // Dubai City Break (package 104, flight 504): a Double room for two adults is 2 x 30,000 and their flights 2 x 24,000.
    static async Task<Browser> Reviewed(string travellers, string room)
    {
        var browser = new Browser();
        await browser.Search("BOM", 60, travellers, category: "2", types: "3");
        await browser.Review(104, 504, room);
        return browser;
    }

    [Fact]
    public async Task AnUnpaidOnlineBookingIsMadeInRequestMode()
    {
        // Two adults in a Double room cost 2 x 30,000 + 2 x 24,000 = 108,000, and all of it stays
        // due because the payment failed.
        var page = await (await Reviewed(Browser.Travellers(2), "Double")).PayOnline("Failed");
        Assert.Contains("<h1 class=\"status\">Partial Success</h1>", page);
        Assert.Matches("Booking with ID : \\d+ made in request mode but payment is Failed", page);
        Assert.Contains("class=\"payment\">Failed", page);
        Assert.Contains("class=\"paid\">INR 0.00", page);
        Assert.Contains("class=\"due\">INR 108,000.00", page);
    }

    [Fact]
    public async Task APaidBookingShowsItsInformation()
    {
        var page = await (await Reviewed(Browser.Travellers(2), "Double")).PayOnline("Success");
        Assert.Contains("<h1 class=\"status\">Success</h1>", page);
        Assert.Matches("Booking Successful with ID : \\d+", page);
        Assert.Contains("Amina Khan, amina@example.com, +919800000000", page);
        Assert.Contains("Dubai City Break, " + DateTime.Today.AddDays(60).ToString("dd MMM yyyy"), page);
        Assert.Contains("class=\"paid\">INR 108,000.00", page);
        Assert.Contains("class=\"due\">INR 0.00", page);
    }

    [Fact]
    public async Task ASuccessThatTheGatewayDidNotSignForTheReviewsOrderIsNotTakenAsPaid()
    {
        var otherReview = await Reviewed(Browser.Travellers(2), "Double");
        // Neither an empty payment nor one made for another review's order may count as paid for
        // this review.
        foreach (var payment in new[] { "", Browser.Payment(otherReview.Order) })
        {
            var page = await (await Reviewed(Browser.Travellers(2), "Double")).PayOnline("Success", payment: payment);
            Assert.Matches("Booking with ID : \\d+ made in request mode but payment is Failed", page);
            Assert.Contains("class=\"paid\">INR 0.00", page);
        }
    }

    [Fact]
    public async Task BookingOfflineAtABookingCentre()
    {
        var browser = await Reviewed(Browser.Travellers(2), "Double");
        // Choosing Offline payment must redirect to the booking-centre list instead of the payment
        // gateway.
        var answer = await browser.Post("/ReviewBooking/GoBookingCenterPage", Browser.Lead + "&inlineRadioOptionsTraveler=mainguest&inlineRadioOptionsPayment=Offline");
        Assert.Equal("/BookingCenter", answer.Headers.Location.OriginalString);
        Assert.Contains("<strong>Jama Masjid Booking Centre</strong>, agent Farah Siddiqui", await browser.Page("/BookingCenter/Index"));
        // The list also shows other centres, such as Jama Masjid, so the booking must name the
        // centre whose ID was posted, here 1 for Andheri.
        Assert.Equal("/BookingInfo/BookingInfo", (await browser.Post("/BookingCenter/ConfirmBooking", "BookingCenterID=1")).Headers.Location.OriginalString);
        var page = await browser.Page("/BookingInfo/BookingInfo");
        Assert.Matches("Booking with ID : \\d+ made offline at Andheri Booking Centre", page);
        Assert.Contains("class=\"centre\">Andheri Booking Centre, 12 SV Road, Andheri West, Mumbai", page);
        // Nothing is paid when booking offline, so the whole 108,000 stays due.
        Assert.Contains("class=\"due\">INR 108,000.00", page);
    }

    [Theory]
    [InlineData("mainguest")]
    [InlineData("someoneelse")]
    public async Task TheAmountBookedFollowsTheTravellersSearched(string bookingPerson)
    {
        // room: 3 beds x 26,000 + 12,000 + 4,000; flights: 2 x 24,000 + 2 x 20,000 + 3,000
        var page = await (await Reviewed(Browser.Travellers(2, 1, 1, 1), "Triple")).PayOnline("Success", bookingPerson);
        // The room's 94,000 and the flights' 91,000 give 185,000, whether or not the person
        // booking is the main guest.
        Assert.Contains("class=\"paid\">INR 185,000.00", page);
        Assert.Contains("class=\"due\">INR 0.00", page);
    }

    [Fact]
    public async Task ABookingTakesTheLastRoomSoALaterOneIsRefusedAndASearchNoLongerFindsIt()
    {
        // Both customers reach review before either pays, so each is shown the package as
        // available.
        async Task<Browser> AtReview()
        {
            var browser = new Browser();
            await browser.Search("DEL", 45, Browser.Travellers(2), types: "2");
            Assert.Contains("Deluxe Umrah &middot; 8 days / 7 nights", await browser.Page("/Search/Index"));
            await browser.Review(105, 505, "Double");
            return browser;
        }
        var first = await AtReview();
        var second = await AtReview();
        Assert.Contains("Booking Successful with ID", await first.PayOnline("Success"));
        // The first booking took the last Double room, so the second is refused at confirmation.
        Assert.Contains("<h1 class=\"status\">Failed</h1>", await second.PayOnline("Success"));

        var later = new Browser();
        await later.Search("DEL", 45, Browser.Travellers(2), types: "2");
        // With no Double room left for two adults, the package drops out of the search results.
        Assert.Contains("No packages found for this search.", await later.Page("/Search/Index"));
    }
}
