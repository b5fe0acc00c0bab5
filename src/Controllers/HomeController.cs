/*
 * Builds the portal's home and search-support responses by calling a remote HTTP API. Index makes
 * six blocking calls in sequence to fill one HomeModal for the home view. The smaller actions each
 * fetch one list and return it as a JSON string or a partial view, for use by client-side script.
 * SearchData and PostUmrahPackageDetails only put the user's choice into TempData and send the
 * browser on to the Search or FeaturedPackage controller, which read it. Every outgoing request
 * carries the same API_KEY and API_USER headers taken from configuration.
 */
using B2CPortal.Common;
using B2CPortal.Models.Home;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.Mvc;

namespace B2CPortal.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Read from appSettings each time a controller instance is built. If a key is absent,
        /// AppSettings returns null and ToString throws, so the controller cannot be constructed.
        /// </summary>
        private string API_KEY = ConfigurationManager.AppSettings["API_KEY"].ToString();
        private string API_USER = ConfigurationManager.AppSettings["API_USER"].ToString();
        /// <summary>
        /// Base of every endpoint URL below, joined by plain string concatenation, so it must end
        /// with a slash.
        /// </summary>
        private string API_URL = ConfigurationManager.AppSettings["API_URL"].ToString();
        /// <summary>
        /// Applies to Index only; the actions below handle their own exceptions or let them
        /// propagate.
        /// </summary>
        [HandleError]

        public ActionResult Index()
        {
            // Returned as built so far only when every call succeeds; any exception inside the try
            // sends the user to the Error view instead.
            HomeModal homeData = new HomeModal();
            try
            {
                // One client serves all six calls, so the headers added once below go on every
                // request it sends.
                using (var client = new HttpClient())
                {
                    // The base address is the full first endpoint, and the first GET requests it
                    // directly. The later calls pass absolute URLs, which override it.
                    client.BaseAddress = new Uri(API_URL + "Home/PackageTypeList");
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(
                        new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));

                    // Result blocks the request thread until the response arrives, so the calls
                    // run one after another, never in parallel.
                    HttpResponseMessage response = client.GetAsync(client.BaseAddress).Result;

                    // Starts empty so a non-success status gives the view an empty list rather
                    // than null.
                    List<PackageType> PackageTypes = new List<PackageType>();
                    if (response.IsSuccessStatusCode)
                    {
                        var responseString = response.Content.ReadAsStringAsync().Result;
                        // The untyped parse returns a JToken. Converting it back to text yields
                        // the inner JSON when the body is a quoted JSON string, or the array
                        // itself when it is not, so the typed parse below works for either body
                        // shape.
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        PackageTypes = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PackageType>>(Convert.ToString(data));
                    }

                    // A failed status leaves the list empty, but a network error or malformed JSON
                    // throws and lands in the catch below.
                    HttpResponseMessage responsePackageCategory = client.GetAsync(API_URL + "Home/PackageCategroryList").Result;
                    List<PackageCategory> PackageCategory = new List<PackageCategory>();
                    if (responsePackageCategory.IsSuccessStatusCode)
                    {
                        var responseString = responsePackageCategory.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        PackageCategory = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PackageCategory>>(Convert.ToString(data));
                    }

                    HttpResponseMessage responseDestination = client.GetAsync(API_URL + "Home/DestinationCityList").Result;
                    List<DestinationCity> DestinationList = new List<DestinationCity>();
                    if (responseDestination.IsSuccessStatusCode)
                    {
                        var responseString = responseDestination.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        DestinationList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DestinationCity>>(Convert.ToString(data));
                    }

                    HttpResponseMessage responseUmrah = client.GetAsync(API_URL + "Home/GetDailyUmrahPackage").Result;
                    List<DailyUmrahPackageList> UmrahList = new List<DailyUmrahPackageList>();
                    if (responseUmrah.IsSuccessStatusCode)
                    {
                        var responseString = responseUmrah.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        UmrahList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DailyUmrahPackageList>>(Convert.ToString(data));
                    }
                    HttpResponseMessage responseCity = client.GetAsync(API_URL + "Home/GetFeaturedHotelsCity").Result;
                    List<HotelCityNameList> CityList = new List<HotelCityNameList>();
                    if (responseCity.IsSuccessStatusCode)
                    {
                        var responseString = responseCity.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        CityList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HotelCityNameList>>(Convert.ToString(data));
                    }

                    // Serializing a string yields a quoted JSON string literal, so the POST body
                    // is the fixed code in quotes, not a JSON object.
                    var parameter = Newtonsoft.Json.JsonConvert.SerializeObject("QCA");
                    var inputContent = new StringContent(parameter, Encoding.UTF8, "application/json");
                    HttpResponseMessage response1 = client.PostAsync(API_URL + "Home/FeaturedHotels", inputContent).Result;
                    List<HomeHotelDetails> Details = new List<HomeHotelDetails>();

                    if (response1.IsSuccessStatusCode)
                    {                        
                        var responseString = response1.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        Details = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HomeHotelDetails>>(Convert.ToString(data));
                    }

                    // Assigned only after all six calls finish. An exception in any of them skips
                    // these lines and none of the data is shown.
                    homeData.PackageTypeList = PackageTypes;
                    homeData.PackageCategoryList = PackageCategory;
                    homeData.DestinationCityList = DestinationList;
                    homeData.DailyUmrahPackageList = UmrahList;
                    homeData.HotelCityNameList = CityList;
                    homeData.HomeHotelDetails = Details;
                }
            }
            catch(Exception ex)
            {
                // Writes the exception to a text file under the site's Error_log folder, resolved
                // to a physical path through Server.MapPath.
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
            return View(homeData);
        }

        /// <summary>
        /// Called from script. The caller reads the Redirect URL from the JSON reply and navigates
        /// to it.
        /// </summary>
        [HttpPost]
        public ActionResult SearchData(SearchParameters searchParameters)
        {            
            try
            {
                // Stored for the Search controller's Index to read on the next request. Keep marks
                // every TempData entry to survive that read as well.
                TempData["SearchData"] = searchParameters;
                TempData.Keep();
            }
            catch (Exception ex)
            {
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
            // Returns the target URL instead of an HTTP redirect because the request is an AJAX
            // POST.
            return Json(new { Redirect = Url.Action("Index", "Search") });
        }

        [HttpGet]
        public ActionResult HomeHotelDetails(string CityIATACode)
        {
            List<HomeHotelDetails> Details = new List<HomeHotelDetails>();         
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(API_URL + "Home/FeaturedHotels");
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(                    
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));

                // Trim strips surrounding spaces before the code is sent as a JSON string literal.
                // A null CityIATACode throws at this point.
                var parameter = Newtonsoft.Json.JsonConvert.SerializeObject(CityIATACode.Trim());
                var inputContent = new StringContent(parameter, Encoding.UTF8, "application/json");
                HttpResponseMessage response1 = client.PostAsync(client.BaseAddress, inputContent).Result;

                if (response1.IsSuccessStatusCode)
                {
                    var responseString = response1.Content.ReadAsStringAsync().Result;
                    object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                    Details = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HomeHotelDetails>>(Convert.ToString(data));
                }
            }
            // On a failed status the partial view is rendered with an empty list.
            return PartialView("~/Views/Shared/HomeHotelDetails.cshtml", Details);
        }

        [HttpGet]
        public string GetAllDeparture()
        {
            List<DepartureCity> Departure = new List<DepartureCity>();
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(API_URL + "Home/DepartureCityList");
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                HttpResponseMessage response1 = client.GetAsync(API_URL + "Home/DepartureCityList").Result;
                if (response1.IsSuccessStatusCode)
                {
                    var responseString = response1.Content.ReadAsStringAsync().Result;
                    object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                    Departure = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DepartureCity>>(Convert.ToString(data));
                }
            }

            // Re-serializes the typed list, so the reply holds only the properties DepartureCity
            // declares.
            return Newtonsoft.Json.JsonConvert.SerializeObject(Departure);
        }

        [HttpGet]
        public string GetAllDestination()
        {
            // Destination entries are parsed with the DepartureCity type, so only properties that
            // type declares reach the caller.
            List<DepartureCity> Destination = new List<DepartureCity>();
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(API_URL + "Home/DestinationCityList");
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                HttpResponseMessage response1 = client.GetAsync(API_URL + "Home/DestinationCityList").Result;
                if (response1.IsSuccessStatusCode)
                {
                    var responseString = response1.Content.ReadAsStringAsync().Result;
                    object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                    Destination = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DepartureCity>>(Convert.ToString(data));
                }
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(Destination);
        }

        [HttpPost]
        public string CalendarDates(SearchCalendarParameters searchCalendarParameters)
        {
            CalendarParameters calendar = new CalendarParameters();
            calendar.DepartureIATACode = searchCalendarParameters.DepartureIATACode;
            calendar.DestinationIATACode = searchCalendarParameters.DestinationIATACode;
            // Flattens the selected package types into one comma-separated string. For example,
            // ["1","3"] becomes "1,3".
            calendar.PackageType = string.Join(",", searchCalendarParameters.PackageType);
            calendar.AirlineTraveller = searchCalendarParameters.AirlineTraveller;
            calendar.HotelTraveller = searchCalendarParameters.HotelTraveller;
            calendar.PackageCategory = searchCalendarParameters.PackageCategory;
            // Null dates are replaced by empty strings, so the API always receives a string for
            // FromDate and ToDate, never null.
            if (searchCalendarParameters.FromDate == null)
            {
                calendar.FromDate = "";
            }
            else
            {
                calendar.FromDate = searchCalendarParameters.FromDate;
            }
            if (searchCalendarParameters.ToDate == null)
            {
                calendar.ToDate = "";
            }
            else
            {
                calendar.ToDate = searchCalendarParameters.ToDate;
            }
            calendar.Flag = searchCalendarParameters.Flag;
            // Property names of CalendarParameters become the JSON keys the API receives.
            var Jsonstring = Newtonsoft.Json.JsonConvert.SerializeObject(calendar);
            var inputContent = new StringContent(Jsonstring, Encoding.UTF8, "application/json");
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(API_URL + "Home/CalendarDates");
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));

                HttpResponseMessage response1 = client.PostAsync(client.BaseAddress, inputContent).Result;
                // Throws HttpRequestException on a non-success status. Nothing here catches it, so
                // the caller gets a server error rather than empty data.
                response1.EnsureSuccessStatusCode();
                var responseString = response1.Content.ReadAsStringAsync().Result;

                object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                // Converting the token back to text gives the inner JSON when the API returned a
                // quoted string, and the JSON itself otherwise.
                return data.ToString();
            }                                                                          
        }

        [HttpGet]
        public ActionResult PostUmrahPackageDetails(string PackageID, string RequestType)
        {
            try
            {
                RequestParam request = new RequestParam();
                // Convert.ToInt64 maps a null string to 0. Non-numeric text throws
                // FormatException, which the catch turns into the Error view.
                request.PackageID = Convert.ToInt64(PackageID);
                request.RequestType = RequestType;
                TempData["UmrahPackageDetails"] = request;
                // Keeps the entry alive past the read that FeaturedPackage makes on the next
                // request.
                TempData.Keep();
            }
            catch (Exception ex)
            {
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
            // Route matching is case-insensitive, so "index" reaches the Index action.
            return RedirectToAction("index", "FeaturedPackage");
        }

        [Serializable]
        public class CalendarParameters
        {
            public string DepartureIATACode { get; set; }
            public string DestinationIATACode { get; set; }
            public string PackageType { get; set; }
            public int AirlineTraveller { get; set; }
            public int HotelTraveller { get; set; }
            public string PackageCategory { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string Flag { get; set; }
        }

        public class ErrorRequestParam
        {
            public Exception Ex { get; set; }
            public int UserID { get; set; }
        }

        [HttpGet]
        public string DepartureByCityName(string CityName)
        {
            List<DepartureCity> Departure = new List<DepartureCity>();
            try
            {                
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(API_URL + "Home/GetHomeHotelDetails");
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(
                        new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                    // The absolute DepartureCityList URL is what gets requested; the BaseAddress
                    // set above plays no part in this call.
                    HttpResponseMessage response1 = client.GetAsync(API_URL + "Home/DepartureCityList").Result;
                    if (response1.IsSuccessStatusCode)
                    {
                        var responseString = response1.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        Departure = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DepartureCity>>(Convert.ToString(data));
                        // Case-sensitive exact equality, so "Lahore" does not match "lahore". No
                        // match yields "[]".
                        Departure = Departure.Where(x => x.CityName == CityName).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged but not rethrown, and the list is still serialized below,
                // normally as "[]".
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
            }           
            return Newtonsoft.Json.JsonConvert.SerializeObject(Departure);
        }
    }
}
