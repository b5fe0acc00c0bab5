/*
 * Checks the review page reached through Browser.Review after a search of two adults, a child with
 * a bed and an infant: what the back end saved, the page's prices and forms, the payment order
 * amount, the policy and payment fragments the page loads by script, and the way back. Reviewed
 * makes a fresh Browser for each call, so each test reviews its own order.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace B2CPortal.Tests;

public class ReviewTests
{
    /// <summary>
    /// Finds a script call load("part", "…") in the page and returns its path; with no such call
    /// the result is empty.
    /// </summary>
    static string Loaded(string page, string part) => Regex.Match(page, $"load\\(\"{part}\", \"([^\"]+)\"\\)").Groups[1].Value;

    /// <summary>
    /// Without flights, 0 is passed as the flight id; the Triple room is chosen in both cases.
    /// </summary>
    static async Task<(Browser, string)> Reviewed(bool flights)
    {
        var browser = new Browser();
        await browser.Search("BOM", 30, Browser.Travellers(2, 1, 0, 1), flights);
        return (browser, await browser.Review(101, flights ? 501 : 0, "Triple"));
    }

    [Fact]
    public async Task ReviewSavesTheLeadTravellersSearchAndShowsThePackageTravellersHotelsFlightRoomPriceAndTheTravellerForm()
    {
        var (_, page) = await Reviewed(true);
        // Reads the lead traveller list straight from the back end to see what the review step
        // stored.
        var saved = await Browser.StandIn("ReviewBooking/LeadTravelerList");
        // The start date comes back as dd/MM/yyyy although the search posted yyyy-MM-dd;
        // ChildWithoutBedAge is empty because no child without a bed was searched.
        Assert.Contains("\"AdultCount\":2,\"ChildCount\":1,\"InfantCount\":1,\"ChildWithBedAge\":\"9\",\"ChildWithoutBedAge\":\"\",\"ChildWithBedCount\":1,\"ChildWithOutBedCount\":0,\"PackageStartDate\":\"" + DateTime.Today.AddDays(30).ToString("dd/MM/yyyy") + "\",\"PackageID\":101,\"FlightID\":501", saved);
        // 9|1 is the encoded 9%7C1 that Travellers sends for a nine-year-old with a bed.
        Assert.Contains("\"ChildAgeAndBedData\":\"9|1\",\"Flag\":\"P\",\"RoomSelection\":\"Triple\"", saved);
        Assert.Contains("\"Gender\":\"\",\"IpAddress\":\"127.0.0.1\"", saved);
        Assert.Contains("<h1>Review: Economy Umrah 15 Days</h1>", page);
        Assert.Contains("2 adult(s), 1 child(ren) with a bed, 0 without a bed, 1 infant(s)", page);
        Assert.Contains("<strong>Elaf Ajyad Hotel</strong> (4&#9733;), Makkah", page);
        Assert.Contains("<td>Going</td><td>Saudia SV 763</td>", page);
        Assert.Contains("class=\"flight\">INR 103,000.00", page);
        // 52,000 per adult times two gives 104,000, the Triple price for two adults that
        // PackageDetailsTests expects.
        Assert.Contains("<tr><td>2 Adult(s), Triple room</td><td>52000.00</td><td>104000.00</td></tr>", page);
        Assert.Contains("<tr><td>1 Infant(s)</td><td>8000.00</td><td>8000.00</td></tr>", page);
        Assert.Contains("class=\"room\">INR 164,000.00", page);
        // The total is the room price plus flights: 164,000 + 103,000 = 267,000.
        Assert.Contains("class=\"total\">INR 267,000.00", page);
        foreach (var field in new[] { "LeadfirstName", "LeadlastName", "LeadDOB", "LeadgenderList", "Leademail", "LeadcountryCodeList", "LeadcontactNo",
                                      "firstName", "lastName", "DOB", "genderList", "email", "countryCodeList", "contactNo" })
        {
            Assert.Contains($"name=\"{field}\"", page);
        }
        Assert.Contains("name=\"inlineRadioOptionsTraveler\" value=\"someoneelse\"", page);
        Assert.Contains("name=\"inlineRadioOptionsPayment\" value=\"Offline\"", page);
        Assert.Contains("<option>+966</option>", page);
        // The order id the page hands the gateway script is order_ followed by 14 hex digits;
        // Browser.Review reads the same id into Order.
        Assert.Matches("key: \"rzp_test_b2cportal\", amount: \\d+, currency: \"INR\", order_id: \"order_[0-9a-f]{14}\"", page);
    }

    [Fact]
    public async Task ThePaymentOrderIsRoomPlusFlightsWithFlightsAndTheRoomAloneWithout()
    {
        // The amount is the total times 100: 267,000.00 with flights gives 26700000, and the room
        // alone, 164,000.00, gives 16400000.
        Assert.Contains("amount: 26700000,", (await Reviewed(true)).Item2);
        Assert.Contains("amount: 16400000,", (await Reviewed(false)).Item2);
    }

    [Fact]
    public async Task PolicyShowsEachRuleRestrictedOnesAndTheirDayCounts()
    {
        var (browser, page) = await Reviewed(true);
        // The policy table is not in the review page itself; its path is taken from the page's
        // load call.
        var policy = await browser.Page(Loaded(page, "policy"));
        Assert.Contains("<tr class=\"cancellation\"><td>Cancellation</td><td>YES</td><td>10%</td><td>10%</td><td>0%</td><td>---</td><td>30 Days</td></tr>", policy);
        Assert.Contains("<td>YES</td><td>50%</td><td>50%</td><td>25%</td><td>29 Days</td><td>8 Days</td>", policy);
        Assert.Contains("<td>NO</td><td>Cancellation Restricted</td><td>Cancellation Restricted</td><td>Cancellation Restricted</td><td>7 Days</td><td>---</td>", policy);
        Assert.Contains("<td>Date change</td><td>NO</td><td>DateChange Restricted</td><td>DateChange Restricted</td><td>DateChange Restricted</td><td>14 Days</td><td>---</td>", policy);
        Assert.Contains("<td>Date change</td><td>YES</td><td>2500</td>", policy);
    }

    [Fact]
    public async Task PaymentsDueAddUpToTheTotal()
    {
        var (browser, page) = await Reviewed(true);
        var payments = await browser.Page(Loaded(page, "payments"));
        // Collects the amount of each instalment row, in page order.
        var amounts = Regex.Matches(payments, "<tr class=\"instalment\"><td>[^<]+</td><td>([0-9.]+)</td>").Select(m => decimal.Parse(m.Groups[1].Value)).ToList();
        // The instalments are 25%, 50% and 25% of 267,000, and 66,750 + 133,500 + 66,750 adds back
        // to the sum shown.
        Assert.Equal(new[] { 66750.00m, 133500.00m, 66750.00m }, amounts);
        Assert.Contains("<td class=\"sum\">267000.00</td>", payments);
    }

    [Fact]
    public async Task GoingBackReturnsToThePackageAndTheSearchWithTheSameSearch()
    {
        var (browser, _) = await Reviewed(true);
        // Both steps back are posted with an empty form, and the redirect target is read from the
        // Location header.
        Assert.Equal("/PackageDetails", (await browser.Post("/ReviewBooking/GoToPackageDetails", "")).Headers.Location.OriginalString);
        Assert.Contains("<h1>Economy Umrah 15 Days</h1>", await browser.Page("/PackageDetails/Index"));
        Assert.Equal("/Search", (await browser.Post("/ReviewBooking/GoToSearch", "")).Headers.Location.OriginalString);
        var search = await browser.Page("/Search/Index");
        Assert.Contains("Economy Umrah &middot; 15 days / 14 nights", search);
        // The search form keeps the one child with a bed that Reviewed searched with.
        Assert.Contains("name=\"ChildWithBedCount\" min=\"0\" value=\"1\"", search);
    }
}
