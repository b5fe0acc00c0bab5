// Stand-in for the portal's back-end web API (the real one is not part of this repository and cannot be had).
// Its own code, written from the portal's callers: every answer is computed from data.json and the request;
// bookings, payments, lead travellers and error logs are kept in memory while it runs.
// Start: dotnet run -- --urls http://127.0.0.1:5080 --API_KEY=<key> --API_USER=<user> (the values in src/Web.config).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var data = new Store(Path.Combine(AppContext.BaseDirectory, "data.json"));

app.Use(async (context, next) =>
{
    if (context.Request.Headers["API_KEY"] != app.Configuration["API_KEY"] || context.Request.Headers["API_USER"] != app.Configuration["API_USER"])
    {
        context.Response.StatusCode = 401;
        return;
    }
    await next();
});

var api = app.MapGroup("/webApi/api");
api.MapGet("Home/PackageTypeList", () => data.Root["PackageTypes"]);
api.MapGet("Home/PackageCategroryList", () => data.Root["PackageCategories"]);
api.MapGet("Home/DepartureCityList", () => data.Root["DepartureCities"]);
api.MapGet("Home/DestinationCityList", () => data.Root["DestinationCities"].AsArray().Select(c => new
{
    CityID = (int)c["CityID"], NameEN = (string)c["NameEN"],
    AirportID = (int)c["CityID"], CityName = (string)c["NameEN"], CountryName = (string)c["CountryName"], IATACode = (string)c["IATACode"]
}));
api.MapGet("Home/GetDailyUmrahPackage", () => data.Packages.Where(p => data.CategoryName(p) == "Umrah" && p.Start >= DateTime.Today).OrderBy(p => p.Start).Select(p => new
{
    ID = p.ID, Days = p.Node["TotalDays"].GetValue<int>(), DepartureDate = p.Start, PackageType = data.TypeName(p),
    Price = p.Rooms.Min(r => (decimal)r["Fare"]), MainImg = (string)p.Node["MainImg"]
}));
api.MapGet("Home/GetFeaturedHotelsCity", () => data.Root["DestinationCities"].AsArray()
    .Where(c => data.Root["Hotels"].AsArray().Any(h => (int)h["CityID"] == (int)c["CityID"]))
    .Select(c => new { CityID = (int)c["CityID"], CityName = (string)c["NameEN"], IATACode = (string)c["IATACode"] }));
api.MapPost("Home/FeaturedHotels", (JsonElement code) => data.Root["Hotels"].AsArray()
    .Where(h => (string)data.City((int)h["CityID"])["IATACode"] == code.GetString())
    .Select(h => new { NameEN = (string)h["NameEN"], StarRating = (decimal)h["StarRating"], CityName = (string)data.City((int)h["CityID"])["NameEN"], AreaDetailsEN = (string)h["AreaDetailsEN"], MainImg = (string)h["MainImg"] }));
api.MapPost("Home/CalendarDates", (JsonObject q) =>
{
    var types = ((string)q["PackageType"] ?? "").Split(',');
    DateTime from = Store.ParseDate((string)q["FromDate"]) ?? DateTime.MinValue, to = Store.ParseDate((string)q["ToDate"]) ?? DateTime.MaxValue;
    return data.Packages.Where(p => (string)p.Node["DepartureCity"] == (string)q["DepartureIATACode"]
            && p.Node["HotelStays"].AsArray().Any(s => (string)data.City((int)data.Hotel((int)s["HotelID"])["CityID"])["IATACode"] == (string)q["DestinationIATACode"])
            && types.Contains(p.Node["PackageTypeID"].ToString()) && p.Node["PackageCategoryID"].ToString() == (string)q["PackageCategory"]
            && p.Start >= from && p.Start <= to && p.Start >= DateTime.Today
            && p.Rooms.Any(r => Store.Fits(r, (int)q["HotelTraveller"]))
            && ((string)q["Flag"] != "P" || p.Flights.Any(f => (int)f["Seats"] >= (int)q["AirlineTraveller"])))
        .Select(p => p.Start.ToString("yyyy-MM-dd")).Distinct().OrderBy(d => d);
});
api.MapPost("BookingSearch/PackageSearchResult", (JsonObject q) =>
{
    var t = new Travellers((string)q["PackageData"]);
    var types = ((string)q["PackageType"] ?? "").Split(',');
    var date = Store.ParseDate((string)q["Date"]);
    var found = new List<object>();
    foreach (var p in data.Packages.Where(p => p.Node["PackageCategoryID"].ToString() == (string)q["PackageCategory"] && types.Contains(p.Node["PackageTypeID"].ToString())
        && (string)p.Node["DepartureCity"] == (string)q["DepartureCity"] && p.Start == date))
    {
        var room = p.Rooms.Where(r => Store.Fits(r, t.Beds)).OrderBy(r => t.RoomPrice(p, r)).FirstOrDefault();
        var flight = (string)q["Flag"] == "P" ? p.Flights.FirstOrDefault(f => (int)f["Seats"] >= t.Seats) : null;
        if (room == null || ((string)q["Flag"] == "P" && flight == null)) continue;
        found.Add(new
        {
            PackageType = data.TypeName(p), PackageCategory = data.CategoryName(p), PackageId = p.ID,
            RoomLowestPrice = t.RoomPrice(p, room), FlightFare = flight == null ? 0 : t.FlightPrice(flight), Room = (string)room["Room"],
            FlightId = flight == null ? 0 : (int)flight["ID"], Highlights = (string)p.Node["Highlights"],
            TotalDays = (int)p.Node["TotalDays"], TotalNights = (int)p.Node["TotalNights"],
            Airlines = flight == null ? "" : string.Join(", ", flight["Going"].AsArray().Concat(flight["Return"].AsArray()).Select(s => (string)s["Airline"]).Distinct()),
            FareCurrency = (string)p.Node["FareCurrency"],
            PackageHotelStayDetails = data.Stays(p).Select(s => new
            {
                PackageId = p.ID, ID = s.HotelStayId, s.CheckIn, s.CheckOut, s.HotelName, s.StarRating, HotelImg = s.MainImg, s.HotelDays, s.HotelNights,
                s.AreaDetails, City = s.CityName, s.GeoLocation, DistanceFrom = s.DistanceFromOne
            })
        });
    }
    return new { Packages = found };
});
api.MapPost("ReviewBooking/CheckHotelAvailability", (JsonObject q) =>
    data.Package((int)q["PackageID"]) is Package p && p.Rooms.Sum(r => (int)r["Rooms"] * (int)r["Beds"]) >= (int)q["HotelPersonCount"] ? 1 : 0);
api.MapPost("ReviewBooking/CheckFlightAvailability", (JsonObject q) =>
    data.Package((int)q["PackageID"])?.Flight((int)q["FlightID"]) is JsonNode f && (int)f["Seats"] >= (int)q["FlightPersonCount"] ? 1 : 0);
api.MapPost("PackageDetail/GetPackageDetailsByID", (JsonObject q) =>
{
    if (data.Package((int)q["PackageID"]) is not Package p) return Results.NotFound();
    var t = new Travellers((string)q["PackageData"]);
    var fares = new JsonObject { ["Child"] = p.Node["ChildFare"].ToString(), ["Infant"] = p.Node["InfantFare"].ToString() };
    foreach (var r in p.Rooms) fares[(string)r["Room"]] = new JsonObject { ["AdultFare"] = r["Fare"].ToString() };
    return Results.Json(new
    {
        PackageDetailsList = new[] { new
        {
            ID = p.ID, PackageCategoryID = (int)p.Node["PackageCategoryID"], PackageTypeID = (int)p.Node["PackageTypeID"],
            PackageStartDate = p.Start, PackageEndDate = p.End, InclusionExclution = (string)p.Node["Inclusions"], Exclusion = (string)p.Node["Exclusions"],
            PackageName = (string)p.Node["PackageName"], PackageTypeName = data.TypeName(p), PackageCategoryName = data.CategoryName(p),
            FlightInventoryId = p.Flights.Select(f => (int)f["ID"]).FirstOrDefault(), Highlights = (string)p.Node["Highlights"],
            TotalDays = (int)p.Node["TotalDays"], TotalNights = (int)p.Node["TotalNights"]
        } },
        HotelDetails = new
        {
            hotelInventoryDetails = new
            {
                HotelInventoryID = p.ID, PackageID = p.ID, StopSellAt = 0, HotelFareData = fares, IsActive = true,
                AvailableRoomTypes = string.Join(",", p.Rooms.Where(r => (int)r["Rooms"] > 0).Select(r => (string)r["Room"])), FareCurrency = (string)p.Node["FareCurrency"]
            },
            hotelStaysDetails = data.Stays(p)
        },
        FlightDetailsList = p.Flights.Select(f => data.FlightDetails(p, f, t)),
        PackageRoomPrice = p.Rooms.Where(r => Store.Fits(r, t.Beds)).Select(r => new
        {
            PackageId = p.ID, TypeLowestPrice = t.RoomPrice(p, r), Room = (string)r["Room"], RoomBedAssignNo = r["Beds"].ToString(),
            FlightId = p.Flights.Select(f => (int)f["ID"]).FirstOrDefault(), RoomSection = (string)r["Room"], FareCurrency = (string)p.Node["FareCurrency"]
        })
    });
});
api.MapPost("PackageDetail/GetPackageDetailsRoomPrice", (JsonObject q) =>
{
    var t = new Travellers((string)q["PackagePlusFlightData"]);
    var p = data.Package((int)q["PackageID"]);
    return p == null ? [] : p.Rooms.Where(r => Store.Fits(r, t.Beds))
        .Select(r => (object)new { PackageId = p.ID, TypeLowestPrice = t.RoomPrice(p, r), Room = (string)r["Room"], FlightId = (long)q["FlightInventoryID"] });
});
api.MapPost("ReviewBooking/SaveLeadTraveler", (JsonObject q) => data.Add(data.LeadTravellers, q));
api.MapPost("ReviewBooking/GetReviewPackageDetailsByID", (JsonObject q) =>
{
    var t = new Travellers((string)q["PackageData"]);
    var p = data.Package((int)q["PackageID"]);
    var room = p?.Rooms.FirstOrDefault(r => (string)r["Room"] == (string)q["SelectedRoom"]);
    if (room == null) return Results.NotFound();
    var flight = p.Flight((int)q["FlightID"]);
    var breakdown = new List<object>();
    void Line(string description, int count, decimal fare) { if (count > 0) breakdown.Add(new { Description = description, Amount = fare.ToString("0.00", CultureInfo.InvariantCulture), Total = (count * fare).ToString("0.00", CultureInfo.InvariantCulture) }); }
    Line(t.Adults + " Adult(s), " + (string)room["Room"] + " room", t.Adults, (decimal)room["Fare"]);
    Line(t.ChildrenWithBed + " Child(ren) with bed, " + (string)room["Room"] + " room", t.ChildrenWithBed, (decimal)room["Fare"]);
    Line(t.ChildrenWithoutBed + " Child(ren) without bed", t.ChildrenWithoutBed, (decimal)p.Node["ChildFare"]);
    Line(t.Infants + " Infant(s)", t.Infants, (decimal)p.Node["InfantFare"]);
    return Results.Json(new
    {
        reviewPackageData = new
        {
            PackageID = p.ID, FlightID = flight == null ? 0 : (int)flight["ID"], PackageCategory = data.CategoryName(p), PackageType = data.TypeName(p),
            PackageName = (string)p.Node["PackageName"], PackageStartDate = p.Start, PackageEndDate = p.End, AdultCount = t.Adults,
            ChildCountwithOutBed = t.ChildrenWithoutBed, ChildCountwithBed = t.ChildrenWithBed, InfantCount = t.Infants,
            TotalDays = (int)p.Node["TotalDays"], TotalNights = (int)p.Node["TotalNights"], Flag = (string)q["Flag"]
        },
        hotelStaysDetails = data.Stays(p),
        flightDetails = flight == null ? null : data.FlightDetails(p, flight, t),
        PackageRoomPrice = new
        {
            PackageId = p.ID, RoomPrice = t.RoomPrice(p, room), Room = (string)room["Room"], FlightId = flight == null ? 0 : (int)flight["ID"],
            RoomSection = (string)room["Room"], FareCurrency = (string)p.Node["FareCurrency"], breakdownPrice = breakdown
        },
        CountryCodeList = data.Root["CountryCodes"]
    });
});
api.MapPost("BookingFareRules/BookingCancellationRules", (JsonObject q) => new
{
    CancellationRulesDetails = data.Rules("CancellationRules", (string)q["PackageCategory"], (string)q["PackageType"]),
    DateChangeRulesDetails = data.Rules("DateChangeRules", (string)q["PackageCategory"], (string)q["PackageType"])
});
api.MapPost("BookingFareRules/BookingPaymentRules", (JsonObject q) =>
{
    var rule = data.Rules("PaymentRules", (string)q["PackageCategory"], (string)q["PackageType"]).FirstOrDefault();
    if (rule == null) return [];
    decimal total = (decimal)q["TotalBookingAmount"], left = total;
    var start = (DateTime)q["PackageStartDate"];
    var instalments = rule["Instalments"].AsArray();
    return instalments.Select((i, n) =>
    {
        var amount = n == instalments.Count - 1 ? left : Math.Round(total * (decimal)i["Percent"] / 100, 2);
        left -= amount;
        var due = start.AddDays(-(int)i["DaysBefore"]);
        return (object)new { PackageId = 0, DueDate = due < DateTime.Today ? DateTime.Today : due, DueAmount = amount, IsPaid = false, PaymentPolicyId = (int)rule["ID"], PayableAmount = amount, PackageStartDate = start };
    }).ToList();
});
api.MapPost("Booking/ConfirmBooking", (JsonObject q) =>
{
    lock (data)
    {
        var t = new Travellers(q["bookingTravelerDetailsParameters"].AsArray());
        var p = data.Package((int)q["packageId"]);
        var room = p?.Rooms.FirstOrDefault(r => (string)r["Room"] == (string)q["RoomType"]);
        var flight = (string)q["BookingType"] == "P" ? p?.Flight((int)q["FlightID"]) : null;
        if (room == null || !Store.Fits(room, t.Beds) || ((string)q["BookingType"] == "P" && (flight == null || (int)flight["Seats"] < t.Seats)))
            return Results.Conflict("The package is not available for these travellers.");
        room["Rooms"] = (int)room["Rooms"] - Store.RoomsNeeded(room, t.Beds);
        if (flight != null) flight["Seats"] = (int)flight["Seats"] - t.Seats;
        var amount = t.RoomPrice(p, room) + (flight == null ? 0 : t.FlightPrice(flight));
        q["BookingAmount"] = amount;
        return Results.Json(new { BookingId = data.Add(data.Bookings, q), Status = (string)q["BookingMode"] == "Offline" ? "On Request" : "Confirmed", BookingAmount = amount });
    }
});
api.MapPost("BookingPayments/PaymentRequest", (JsonObject q) => data.Add(data.Payments, q).ToString());
api.MapPost("ErrorLogInfo/SaveErrorLogInfo", (JsonObject q) => data.Add(data.ErrorLogs, q) > 0);
api.MapGet("ErrorLogInfo/ErrorLogList", () => data.ErrorLogs);
api.MapGet("ReviewBooking/LeadTravelerList", () => data.LeadTravellers);
api.MapGet("BookingCenter/BookingCenterList", () => data.Root["BookingCenters"]);
app.Run();

class Package(JsonNode node)
{
    public JsonNode Node = node;
    public int ID = (int)node["ID"];
    public DateTime Start = DateTime.Today.AddDays((int)node["StartsInDays"]);
    public DateTime End => Start.AddDays((int)Node["TotalNights"]);
    public JsonArray Rooms => Node["Rooms"].AsArray();
    public JsonArray Flights => Node["Flights"].AsArray();
    public JsonNode Flight(int id) => Flights.FirstOrDefault(f => (int)f["ID"] == id);
}

class Travellers
{
    public int Adults, ChildrenWithoutBed, ChildrenWithBed, Infants;
    public int Beds => Adults + ChildrenWithBed;
    public int Seats => Adults + ChildrenWithBed + ChildrenWithoutBed;

    // "2 Adults,1 ChildrensWithOutBed,1 ChildrensWithBed,0 Infant,[4] ChildrensWithOutBedAge,[9] ChildrensWithBedAge"
    public Travellers(string text)
    {
        var m = Regex.Match(text ?? "", @"(\d+) Adults,(\d+) ChildrensWithOutBed,(\d+) ChildrensWithBed,(\d+) Infant");
        if (!m.Success) return;
        Adults = int.Parse(m.Groups[1].Value); ChildrenWithoutBed = int.Parse(m.Groups[2].Value);
        ChildrenWithBed = int.Parse(m.Groups[3].Value); Infants = int.Parse(m.Groups[4].Value);
    }

    // The booking's traveller list; a booking person who is not the lead passenger books for the others and does not travel.
    public Travellers(JsonArray list)
    {
        foreach (var x in list.Where(x => !((bool)x["IsBookingPerson"] && (int)x["IsLeadPassenger"] == 0)))
        {
            switch ((string)x["PassangerType"])
            {
                case "Adult": Adults++; break;
                case "Infant": Infants++; break;
                default: if ((int)x["IsBed"] == 1) ChildrenWithBed++; else ChildrenWithoutBed++; break;
            }
        }
    }

    public decimal RoomPrice(Package p, JsonNode room) =>
        Beds * (decimal)room["Fare"] + ChildrenWithoutBed * (decimal)p.Node["ChildFare"] + Infants * (decimal)p.Node["InfantFare"];

    public decimal FlightPrice(JsonNode f) =>
        Adults * (decimal)f["AdultFare"] + (ChildrenWithBed + ChildrenWithoutBed) * (decimal)f["ChildFare"] + Infants * (decimal)f["InfantFare"];
}

class Store
{
    public JsonNode Root;
    public List<Package> Packages;
    public List<JsonObject> LeadTravellers = new(), Bookings = new(), Payments = new(), ErrorLogs = new();

    public Store(string path)
    {
        Root = JsonNode.Parse(File.ReadAllText(path));
        Packages = Root["Packages"].AsArray().Select(p => new Package(p)).ToList();
    }

    public static int RoomsNeeded(JsonNode room, int beds) => (beds + (int)room["Beds"] - 1) / (int)room["Beds"];
    public static bool Fits(JsonNode room, int beds) => beds > 0 && RoomsNeeded(room, beds) <= (int)room["Rooms"];

    public static DateTime? ParseDate(string text) =>
        DateTime.TryParseExact(text, new[] { "dd/MM/yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

    public int Add(List<JsonObject> list, JsonObject item)
    {
        lock (list) { list.Add(item); return list.Count; }
    }

    public Package Package(int id) => Packages.FirstOrDefault(p => p.ID == id);
    public JsonNode Hotel(int id) => Root["Hotels"].AsArray().First(h => (int)h["ID"] == id);
    public JsonNode City(int id) => Root["DestinationCities"].AsArray().First(c => (int)c["CityID"] == id);
    JsonNode Airport(string code) => Root["Airports"].AsArray().First(a => (string)a["IATACode"] == code);
    public string TypeName(Package p) => (string)Root["PackageTypes"].AsArray().First(t => (int)t["ID"] == (int)p.Node["PackageTypeID"])["NameEN"];
    public string CategoryName(Package p) => (string)Root["PackageCategories"].AsArray().First(t => (int)t["ID"] == (int)p.Node["PackageCategoryID"])["NameEN"];

    // Rules of a category, and of a type where the rule names one (case-insensitive names).
    public IEnumerable<JsonNode> Rules(string list, string category, string type) => Root[list].AsArray().Where(r =>
        string.Equals((string)r["PackageCategory"], category, StringComparison.OrdinalIgnoreCase)
        && (r["PackageType"] == null || string.Equals((string)r["PackageType"], type, StringComparison.OrdinalIgnoreCase)));

    public record Stay(long HotelStayId, int HotelStayOrder, string HotelName, decimal StarRating, string AreaDetails, string Address, DateTime CheckIn, DateTime CheckOut,
        int HotelDays, int HotelNights, string MainImg, string GeoLocation, decimal DistanceFromOne, int CityID, string CityName, string CountryName);

    public List<Stay> Stays(Package p)
    {
        var checkIn = p.Start;
        return p.Node["HotelStays"].AsArray().Select((s, i) =>
        {
            var h = Hotel((int)s["HotelID"]);
            var city = City((int)h["CityID"]);
            var stay = new Stay(p.ID * 10 + i + 1, i + 1, (string)h["NameEN"], (decimal)h["StarRating"], (string)h["AreaDetailsEN"], (string)h["Address"], checkIn,
                checkIn.AddDays((int)s["Nights"]), (int)s["Nights"] + 1, (int)s["Nights"], (string)h["MainImg"], (string)h["GeoLocation"], (decimal)h["DistanceFromOne"],
                (int)city["CityID"], (string)city["NameEN"], (string)city["CountryName"]);
            checkIn = stay.CheckOut;
            return stay;
        }).ToList();
    }

    public object FlightDetails(Package p, JsonNode f, Travellers t)
    {
        object Segments(string leg, DateTime date) => f[leg].AsArray().Select((s, i) =>
        {
            var from = Airport((string)s["From"]);
            var to = Airport((string)s["To"]);
            var departs = TimeSpan.Parse((string)s["Departs"]);
            var arrives = TimeSpan.Parse((string)s["Arrives"]);
            var arrivalDate = date.AddDays((bool)s["NextDay"] ? 1 : 0);
            var segment = new JsonObject
            {
                ["ID"] = (int)f["ID"] * 10 + i + 1, ["DepartureDate"] = date.Add(departs), ["DepartureAirport"] = (string)from["AirportName"],
                ["DepartureName"] = (string)from["CityName"], ["DepartureIATACode"] = (string)s["From"],
                ["ArrivalDate"] = arrivalDate.Add(arrives), ["ArrivalAirport"] = (string)to["AirportName"],
                ["ArrivalName"] = (string)to["CityName"], ["ArrivalIATACode"] = (string)s["To"], ["FlightDuration"] = (string)s["Duration"],
                ["AirlineName"] = (string)s["Airline"], ["AirlineIATACode"] = (string)s["AirlineCode"], ["MarketingAirlineName"] = (string)s["Airline"],
                ["MarketingAirlineIATACode"] = (string)s["AirlineCode"], ["OperatingAirlineName"] = (string)s["Airline"], ["OperatingAirlineIATACode"] = (string)s["AirlineCode"],
                ["FlightNumber"] = (int)s["FlightNumber"], ["IsNextDay"] = (bool)s["NextDay"], ["DepartureTime"] = departs.ToString(), ["ArrivalTime"] = arrives.ToString(),
                ["FlightInvenID"] = (int)f["ID"], [leg == "Going" ? "GoingSegmentOrder" : "ReturnSegmentOrder"] = i + 1
            };
            date = arrivalDate;
            return segment;
        }).ToList();
        return new
        {
            ID = (int)f["ID"], PackageID = p.ID, TotalFlightCost = t.FlightPrice(f), ItineraryName = (string)f["ItineraryName"], StopSellAt = 0,
            FareCurrency = (string)p.Node["FareCurrency"], flightGoingSegmentList = Segments("Going", p.Start), flightReturnSegmentList = Segments("Return", p.End)
        };
    }
}
