using System.Diagnostics;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace B2CPortal.Tests;

// A client of the started site (./start.sh) that keeps its cookies as a browser does and follows no redirect by itself,
// with the steps that the pages' scripts take (Scripts/portal.js). Packages, dates and prices are those of stubs/WebApi/data.json.
public class Browser
{
    /// <summary>
    /// PORTAL_URL overrides the site address.
    /// </summary>
    public static readonly string Site = Environment.GetEnvironmentVariable("PORTAL_URL") ?? "http://127.0.0.1:8480";
    public const string Lead = "LeadfirstName=Amina&LeadlastName=Khan&LeadDOB=1980-01-01&LeadgenderList=F&Leademail=amina%40example.com&LeadcountryCodeList=%2B91&LeadcontactNo=9800000000";

    // The checkout, the settings (src/Web.config) and run/ of the checkout that started the site.
    public static readonly string Top = Ancestor(new DirectoryInfo(AppContext.BaseDirectory));
    /// <summary>
    /// Only add elements with a key attribute are read. A key repeated in Web.config makes
    /// ToDictionary throw.
    /// </summary>
    static readonly Dictionary<string, string> Settings = XDocument.Load(Path.Combine(Top, "src", "Web.config")).Descendants("add")
        .Where(a => a.Attribute("key") != null).ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));
    /// <summary>
    /// Walks up from the test binaries. Outside a checkout it reaches the root, where Parent is
    /// null, and throws.
    /// </summary>
    static string Ancestor(DirectoryInfo dir) => File.Exists(Path.Combine(dir.FullName, "src", "Web.config")) ? dir.FullName : Ancestor(dir.Parent);

    /// <summary>
    /// Redirects are not followed, so tests can assert Location headers. The cookie container
    /// carries the session from step to step.
    /// </summary>
    readonly HttpClient client = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site) };

    // The payment gateway's order of the last review page.
    public string Order { get; private set; }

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

    /// <summary>
    /// Each child sends an age and an "age|bed" pair (%7C is '|'): 9|1 with a bed, 4|0 without.
    /// </summary>
    public static string Travellers(int adults, int withBed = 0, int withoutBed = 0, int infants = 0) =>
        $"&AdultCount={adults}&ChildWithBedCount={withBed}&ChildWithOutBedCount={withoutBed}&InfantCount={infants}&ChildCount={withBed + withoutBed}"
        + string.Concat(Enumerable.Repeat("&ChildWithBedAge=9&ChildAgeAndBedData=9%7C1", withBed))
        + string.Concat(Enumerable.Repeat("&ChildWithoutBedAge=4&ChildAgeAndBedData=4%7C0", withoutBed));

    // The search form, posted to Home/SearchData as the home page does.
    public async Task Search(string departure, int startsInDays, string travellers, bool flights = true, string category = "1", string types = "1,2")
    {
        // Flag is P with flights, L without. Each type is posted as its own PackageTypes field.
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
        var page = await Page("/ReviewBooking/Index");
        // With no order on the page this is an empty string.
        Order = Regex.Match(page, "order_id: \"([^\"]+)\"").Groups[1].Value;
        return page;
    }

    // What the gateway's checkout hands the page for a payment of an order: its ids, signed with PG_Secret as the gateway signs them.
    public static string Payment(string order)
    {
        var payment = "pay_" + order;
        // Signs "order|payment" with HMAC-SHA256 in lower-case hex. For order X the text is
        // "X|pay_X".
        var signature = Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(Settings["PG_Secret"]), Encoding.UTF8.GetBytes(order + "|" + payment)));
        return $"&Razorpay_order_id={order}&Razorpay_payment_id={payment}&Razorpay_signature={signature}";
    }

    // What the review page's script posts after the payment gateway's checkout (by default, a paid one's payment of the review's order), then the page it is sent to.
    public async Task<string> PayOnline(string paymentStatus, string bookingPerson = "mainguest", string payment = null)
    {
        var form = Lead + $"&inlineRadioOptionsTraveler={bookingPerson}&IsBookingPerson={bookingPerson}&LeadGender=F&LeadCountryCode=%2B91&ModeOfPayment=Online&PaymentStatus={paymentStatus}"
            + "&firstName=Omar&lastName=Khan&email=omar%40example.com&countryCodeList=%2B91&CountryCode=%2B91&contactNo=9811111111"
            + (payment ?? (paymentStatus == "Success" ? Payment(Order) : ""));
        Assert.Equal("{\"Redirect\":\"/BookingInfo/BookingInfo\"}", await PostText("/ReviewBooking/ConfirmBooking", form));
        return await Page("/BookingInfo/BookingInfo");
    }

    // The back-end stand-in, reached with the settings in src/Web.config.
    public static async Task<string> StandIn(string path)
    {
        using var api = new HttpClient();
        api.DefaultRequestHeaders.Add("API_KEY", Settings["API_KEY"]);
        api.DefaultRequestHeaders.Add("API_USER", Settings["API_USER"]);
        return await api.GetStringAsync(Settings["API_URL"] + path);
    }

    // Takes the steps with the stand-in stopped, then starts it again with the command line that start.sh gave it.
    public static async Task WithoutStandIn(Func<Task> steps)
    {
        var pidFile = Path.Combine(Top, "run", "webapi.pid");
        using var standIn = Process.GetProcessById(int.Parse(File.ReadAllText(pidFile)));
        // /proc cmdline separates arguments with NUL. Each argument is put in single quotes for
        // bash. This works only on Linux.
        var command = string.Join(" ", File.ReadAllText($"/proc/{standIn.Id}/cmdline").TrimEnd('\0').Split('\0').Select(a => $"'{a}'"));
        standIn.Kill();
        standIn.WaitForExit();
        try
        {
            await steps();
        }
        finally
        {
            // This runs even when the steps throw. It writes the new pid back so a later call
            // finds the process.
            Process.Start(new ProcessStartInfo("bash", ["-c", $"nohup {command} >> run/webapi.log 2>&1 & echo $! > run/webapi.pid"]) { WorkingDirectory = Top }).WaitForExit();
            // Waits at most 100 × 100 ms = 10 s and then goes on without error.
            for (var i = 0; i < 100 && !await Answers(); i++) await Task.Delay(100);
        }
    }

    static async Task<bool> Answers()
    {
        // GetStringAsync also throws HttpRequestException on a non-success status, so a 401 counts
        // as not answering.
        try { await StandIn("Home/PackageTypeList"); return true; } catch (HttpRequestException) { return false; }
    }
}
