using System.Net;
using System.Text;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace B2CPortal.Tests;

// A client of the started site (./start.sh) that keeps its cookies as a browser does and follows no redirect by itself,
// with the steps that the pages' scripts take (Scripts/portal.js). Packages, dates and prices are those of stubs/WebApi/data.json.
public class Browser
{
    public static readonly string Site = Environment.GetEnvironmentVariable("PORTAL_URL") ?? "http://127.0.0.1:8480";
    public const string Lead = "LeadfirstName=Amina&LeadlastName=Khan&LeadDOB=1980-01-01&LeadgenderList=F&Leademail=amina%40example.com&LeadcountryCodeList=%2B91&LeadcontactNo=9800000000";

    readonly HttpClient client = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site) };

    public static string Date(int daysFromToday) => DateTime.Today.AddDays(daysFromToday).ToString("yyyy-MM-dd");

    public Task<HttpResponseMessage> Get(string path) => client.GetAsync(path);

    public Task<HttpResponseMessage> Post(string path, string form) =>
        client.PostAsync(path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));

    public async Task<string> Page(string path)
    {
        var answer = await Get(path);
        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        return await answer.Content.ReadAsStringAsync();
    }

    public async Task<string> PostText(string path, string form) => await (await Post(path, form)).Content.ReadAsStringAsync();

    public static string Travellers(int adults, int withBed = 0, int withoutBed = 0, int infants = 0) =>
        $"&AdultCount={adults}&ChildWithBedCount={withBed}&ChildWithOutBedCount={withoutBed}&InfantCount={infants}&ChildCount={withBed + withoutBed}"
        + string.Concat(Enumerable.Repeat("&ChildWithBedAge=9&ChildAgeAndBedData=9%7C1", withBed))
        + string.Concat(Enumerable.Repeat("&ChildWithoutBedAge=4&ChildAgeAndBedData=4%7C0", withoutBed));

    // The search form, posted to Home/SearchData as the home page does.
    public async Task Search(string departure, int startsInDays, string travellers, bool flights = true, string category = "1", string types = "1,2")
    {
        var form = $"PackageCategories={category}&IncludeFlights={(flights ? 1 : 0)}&Flag={(flights ? "P" : "L")}&DepartureCity={departure}&PackageStartDate={Date(startsInDays)}"
            + string.Concat(types.Split(',').Select(t => "&PackageTypes=" + t)) + travellers;
        Assert.Equal("{\"Redirect\":\"/Search\"}", await PostText("/Home/SearchData", form));
    }

    // From the search to the review page: choose the package, then the room.
    public async Task<string> Review(int package, int flight, string room)
    {
        Assert.Contains("/PackageDetails", await (await Get($"/Search/PostPackageDetails?packageID={package}&flightID={flight}")).Content.ReadAsStringAsync());
        await Page("/PackageDetails/Index");
        Assert.Contains("/ReviewBooking", await (await Get($"/PackageDetails/PostReviewPage?packageID={package}&flightID={flight}&RoomSelection={room}")).Content.ReadAsStringAsync());
        return await Page("/ReviewBooking/Index");
    }

    // What the review page's script posts after the payment gateway's checkout, then the page it is sent to.
    public async Task<string> PayOnline(string paymentStatus, string bookingPerson = "mainguest")
    {
        var form = Lead + $"&inlineRadioOptionsTraveler={bookingPerson}&IsBookingPerson={bookingPerson}&LeadGender=F&LeadCountryCode=%2B91&ModeOfPayment=Online&PaymentStatus={paymentStatus}"
            + "&firstName=Omar&lastName=Khan&email=omar%40example.com&countryCodeList=%2B91&CountryCode=%2B91&contactNo=9811111111";
        Assert.Equal("{\"Redirect\":\"/BookingInfo/BookingInfo\"}", await PostText("/ReviewBooking/ConfirmBooking", form));
        return await Page("/BookingInfo/BookingInfo");
    }

    // The back-end stand-in, reached with the settings in src/Web.config.
    public static async Task<string> StandIn(string path)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "src", "Web.config"))) dir = dir.Parent;
        var settings = XDocument.Load(Path.Combine(dir.FullName, "src", "Web.config")).Descendants("add")
            .Where(a => a.Attribute("key") != null).ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));
        using var api = new HttpClient();
        api.DefaultRequestHeaders.Add("API_KEY", settings["API_KEY"]);
        api.DefaultRequestHeaders.Add("API_USER", settings["API_USER"]);
        return await api.GetStringAsync(settings["API_URL"] + path);
    }
}
