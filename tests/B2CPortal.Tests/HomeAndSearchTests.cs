/*
 * Covers the home page and the search: the home page's form, daily packages and hotels, the city
 * lists, the calendar's available dates, and the search results page reached after Browser.Search
 * posts to Home/SearchData. Searches keep their state in the Browser's session cookie, so the
 * results page and PostPackageDetails only show packages once a search has been posted from the
 * same Browser. The asserted names, dates and prices are those the back end serves for the fixed
 * packages.
 */
using Xunit;

namespace B2CPortal.Tests;

public class HomeAndSearchTests
{
    [Fact]
    public async Task HomePageHoldsTheSearchFormTheDailyUmrahPackagesAndMakkahHotels()
    {
        var page = await new Browser().Page("/Home/Index");
        Assert.Contains("name=\"PackageCategories\"", page);
        Assert.Contains("name=\"PackageTypes\" value=\"2\"", page);
        Assert.Contains("name=\"PackageStartDate\"", page);
        Assert.Contains("/Home/PostUmrahPackageDetails?PackageID=102&amp;RequestType=P", page);
        // The daily package departs 30 days from today, so the expected text is built from today's
        // date in the same dd MMM yyyy form the page uses.
        Assert.Contains("Deluxe Umrah, 10 days, departs " + DateTime.Today.AddDays(30).ToString("dd MMM yyyy") + ", from 85,000 per person", page);
        Assert.DoesNotContain("Dubai City Break", page);
        Assert.Contains("data-iata=\"MED\"", page);
        Assert.Contains("Al Safwah Royale Orchid", page);
        // The home page lists only Makkah hotels; Madinah Hilton appears only once MED is chosen,
        // as the next test shows.
        Assert.DoesNotContain("Madinah Hilton", page);
    }

    [Fact]
    public async Task ChoosingACityShowsItsHotels()
    {
        var hotels = await new Browser().Page("/Home/HomeHotelDetails?CityIATACode=MED");
        Assert.Contains("Madinah Hilton", hotels);
        Assert.Contains("Dallah Taibah Hotel", hotels);
        Assert.DoesNotContain("Al Safwah Royale Orchid", hotels);
    }

    [Fact]
    public async Task DepartureAndDestinationListsAndADepartureCityByName()
    {
        var browser = new Browser();
        Assert.Contains("\"IATACode\":\"HYD\"", await browser.Page("/Home/GetAllDeparture"));
        Assert.Contains("\"CityName\":\"Madinah\",\"CountryName\":\"Saudi Arabia\",\"IATACode\":\"MED\"", await browser.Page("/Home/GetAllDestination"));
        Assert.Equal("[{\"AirportID\":2,\"CityName\":\"Delhi\",\"CountryName\":\"India\",\"IATACode\":\"DEL\"}]", await browser.Page("/Home/DepartureByCityName?CityName=Delhi"));
    }

    [Fact]
    public async Task CalendarOffersOnlyDatesWithRoomAndSeatsForTheTravellers()
    {
        var browser = new Browser();
        // Local helper posting the calendar request for a BOM departure with package types 1 and
        // 2; AirlineTraveller and HotelTraveller are the seat and room counts the dates must fit.
        Task<string> Dates(string destination, int airline, int hotel) => browser.PostText("/Home/CalendarDates",
            $"DepartureIATACode=BOM&DestinationIATACode={destination}&PackageType=1&PackageType=2&PackageCategory=1&AirlineTraveller={airline}&HotelTraveller={hotel}&Flag=P");
        // MED with two seats and two rooms offers the date 30 days ahead; DXB offers no such date
        // at all.
        Assert.Contains("\"" + Browser.Date(30) + "\"", await Dates("MED", 2, 2));
        Assert.DoesNotContain(Browser.Date(30), await Dates("DXB", 2, 2));
        // These two QCA checks change one count at a time, 21 seats and then 11 rooms, so each is
        // turned down by seats alone or by room alone.
        Assert.DoesNotContain(Browser.Date(30), await Dates("QCA", 21, 2));
        Assert.DoesNotContain(Browser.Date(30), await Dates("QCA", 2, 11));
    }

    [Fact]
    public async Task SearchShowsEachPackageFound()
    {
        var browser = new Browser();
        // Defaults give category 1, types 1 and 2 (Economy and Deluxe) and flights included, so
        // both Umrah packages appear.
        await browser.Search("BOM", 30, Browser.Travellers(2));
        var page = await browser.Page("/Search/Index");
        Assert.Contains("option value=\"1\" selected", page);
        Assert.Contains("Economy Umrah &middot; 15 days / 14 nights", page);
        Assert.Contains("Deluxe Umrah &middot; 10 days / 9 nights", page);
        Assert.Contains("Ziyarat in Makkah and Madinah", page);
        Assert.Contains("Airlines: Air India", page);
        Assert.Contains("Elaf Ajyad Hotel (4&#9733;), Makkah: 7 nights", page);
        Assert.Contains("INR 90,000.00</span> (FullQuad)", page);
        Assert.Contains("flights <span class=\"flight\">INR 70,000.00", page);
        Assert.Contains("/Search/PostPackageDetails?packageID=101&amp;flightID=501", page);
    }

    [Fact]
    public async Task ChoosingAPackageLeadsToItsDetailsAndWithoutASearchHome()
    {
        var browser = new Browser();
        // Before any search the session has nothing to choose from, so the same request answers a
        // redirect to the home page; after a search it redirects to /PackageDetails. Both come as
        // JSON with status 200, which Page requires.
        Assert.Equal("{\"Key\":\"Redirect\",\"Value\":\"/\"}", await browser.Page("/Search/PostPackageDetails?packageID=101&flightID=501"));
        await browser.Search("BOM", 30, Browser.Travellers(2));
        Assert.Equal("{\"Key\":\"Redirect\",\"Value\":\"/PackageDetails\"}", await browser.Page("/Search/PostPackageDetails?packageID=101&flightID=501"));
    }

    [Theory]
    [InlineData("BOM", 31)]
    [InlineData("HYD", 30)]
    public async Task ASearchForADateOrCityWithNoPackageShowsNone(string departure, int startsInDays)
    {
        var browser = new Browser();
        await browser.Search(departure, startsInDays, Browser.Travellers(2));
        Assert.Contains("No packages found for this search.", await browser.Page("/Search/Index"));
    }

    [Fact]
    public async Task TheTravellersChangeTheLowestPrice()
    {
        var browser = new Browser();
        // One adult, one child without a bed and one infant, with type 1 only; ChildCount is
        // computed as 0 + 1 = 1.
        await browser.Search("BOM", 30, Browser.Travellers(1, 0, 1, 1), types: "1");
        var page = await browser.Page("/Search/Index");
        Assert.Contains("INR 78,000.00</span> (FullQuad)", page);
        Assert.Contains("INR 68,000.00", page);
        await browser.Search("BOM", 30, Browser.Travellers(5), types: "1");
        // With five adults the lowest price moves from FullQuad to a Triple room.
        Assert.Contains("INR 260,000.00</span> (Triple)", await browser.Page("/Search/Index"));
    }
}
