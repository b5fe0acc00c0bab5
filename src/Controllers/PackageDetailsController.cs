/*
 * Runs the step between search results and booking review. Index reads the search stored in
 * TempData under "CheckAvailability", asks the API whether hotel and flight capacity exist, and
 * then either loads the package details through CheckAvailability or sends the user back to
 * Search. CheckAvailability fills its model with one detail call plus the lookup lists from
 * GetDefaultPageLoadData. GetRoomDetails and PostReviewPage are later calls from the details page
 * that read the same TempData entry. Each read is followed by Keep, which is why that entry lasts
 * across the calls. PostReviewPage writes the chosen flight, package and rooms back into it before
 * the review page takes over.
 */
using B2CPortal.Common;
using B2CPortal.Models.Home;
using B2CPortal.Models.PackageDetails;
using B2CPortal.ViewModels;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Text;
using System.Web.Mvc;

namespace B2CPortal.Controllers
{
    public class PackageDetailsController : Controller
    {
        private string API_KEY = ConfigurationManager.AppSettings["API_KEY"].ToString();
        private string API_USER = ConfigurationManager.AppSettings["API_USER"].ToString();
        private string API_URL = ConfigurationManager.AppSettings["API_URL"].ToString();
        // GET: PackageDetails

        public ActionResult Index()
        {
            
            try
            {
                // Null when no earlier step stored the search. The next property access then
                // throws, and the catch shows the Error view.
                SearchParameters searchParameter = TempData["CheckAvailability"] as SearchParameters;
                CheckAvailabilityParameter parameters = new CheckAvailabilityParameter();
                PackageDetailsData model = new PackageDetailsData();

                bool validForHotel = false;
                bool validForFlight = false;
                parameters.PackageID = searchParameter.PackageID;
                parameters.FlightID = searchParameter.FlightID;
                // Hotel capacity counts adults plus children who need a bed; flight seats count
                // adults plus ChildCount. Infants enter neither count. For example, 2 adults, 1
                // child with bed and ChildCount 2 gives HotelPersonCount 3 and FlightPersonCount
                // 4.
                parameters.HotelPersonCount = searchParameter.AdultCount + searchParameter.ChildWithBedCount;
                parameters.FlightPersonCount = searchParameter.AdultCount + searchParameter.ChildCount;
                


                // No BaseAddress is set because both calls below use absolute URLs.
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(
                                 new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                    var parameter = Newtonsoft.Json.JsonConvert.SerializeObject(parameters);
                    var inputContent = new StringContent(parameter, Encoding.UTF8, "application/json");

                    HttpResponseMessage response1 = client.PostAsync(API_URL + "ReviewBooking/CheckHotelAvailability", inputContent).Result;
                    if (response1.IsSuccessStatusCode)
                    {
                        var responseString = response1.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        // The API answers with a number that is converted to int and then to bool,
                        // so 0 means unavailable and any other value means available. A failed
                        // status leaves the flag false.
                        validForHotel = Convert.ToBoolean(Convert.ToInt32(data));
                    }

                    // On .NET Framework, HttpClient disposes request content once it is sent, so
                    // the same JSON text is wrapped in a new StringContent for the second POST.
                    var inputContent1 = new StringContent(parameter, Encoding.UTF8, "application/json");

                    HttpResponseMessage response2 = client.PostAsync(API_URL + "ReviewBooking/CheckFlightAvailability", inputContent1).Result;
                    if (response2.IsSuccessStatusCode)
                    {
                        var responseString = response2.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        validForFlight = Convert.ToBoolean(Convert.ToInt32(data));
                    }
                }
                                

                // With flights included (IncludeFlights == 1), both checks must pass. Without
                // flights, only the hotel check counts. For example, IncludeFlights 0 with hotel
                // true and flight false still shows the details, while IncludeFlights 1 with the
                // same flags redirects to Search.
                if (searchParameter.IncludeFlights == 1 && validForFlight && validForHotel)                   
                {
                    model = CheckAvailability(searchParameter);
                    TempData.Keep();
                    return View(model);
                }
                else
                {
                    if (validForHotel && searchParameter.IncludeFlights != 1)
                    {
                        model = CheckAvailability(searchParameter);
                        TempData.Keep();
                        return View(model);
                    }
                    else
                    {
                        // Stores the search again under the same key so the Search page can
                        // rebuild the results after this read.
                        TempData["CheckAvailability"] = searchParameter;
                        TempData.Keep();
                        return RedirectToAction("Index", "Search");
                    }
                }
            }
            catch(Exception ex)
            {
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }


        }

        /// <summary>
        /// Builds the package-detail request from the search, posts it, and attaches the lookup
        /// lists and the original search to the result. Exceptions are not caught here; Index's
        /// catch handles them.
        /// </summary>
        public PackageDetailsData CheckAvailability(SearchParameters searchParameters)
        {
            PackageDetailInputParameters inputParameter = new PackageDetailInputParameters();
            string childwithbed = "";
            string childwithoutbed = "";
            // Age lists are optional. When absent, their bracketed slots in PackageData stay
            // empty, as in "[]".
            if (searchParameters.ChildWithBedAge != null)
            {
                childwithbed = string.Join(",", searchParameters.ChildWithBedAge);
            }
            if (searchParameters.ChildWithoutBedAge != null)
            {
                childwithoutbed = string.Join(",", searchParameters.ChildWithoutBedAge);
            }
            inputParameter.PackageID = searchParameters.PackageID;
            // Packs the party into one text field. For example, 2 adults, 1 child without bed aged
            // 5, 1 child with bed aged 8 and no infants gives "2 Adults,1 ChildrensWithOutBed,1
            // ChildrensWithBed,0 Infant,[5] ChildrensWithOutBedAge,[8] ChildrensWithBedAge".
            inputParameter.PackageData = searchParameters.AdultCount + " Adults," + searchParameters.ChildWithOutBedCount + " ChildrensWithOutBed," + searchParameters.ChildWithBedCount + " ChildrensWithBed," + searchParameters.InfantCount+" Infant,["+ childwithoutbed.TrimEnd(',') + "] ChildrensWithOutBedAge,[" + childwithbed.TrimEnd(',')+"] ChildrensWithBedAge";
            inputParameter.DepartureCityIATACode = searchParameters.DepartureCity;
            inputParameter.Flag = searchParameters.Flag;
            PackageDetailsData model = new PackageDetailsData();
            if (searchParameters != null)
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    var parameter = Newtonsoft.Json.JsonConvert.SerializeObject(inputParameter);
                    var inputContent = new StringContent(parameter, Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Accept.Add(
                                 new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));

                    HttpResponseMessage response1 = client.PostAsync(API_URL + "PackageDetail/GetPackageDetailsByID", inputContent).Result;
                    if (response1.IsSuccessStatusCode)
                    {
                        var responseString = response1.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        // On a failed status the model stays the empty instance created above.
                        model = Newtonsoft.Json.JsonConvert.DeserializeObject<PackageDetailsData>(Convert.ToString(data));
                    }
                    // Makes three more blocking API calls. The lookup lists and the search are
                    // attached whatever the detail call returned.
                    model.listOfDefaultData = GetDefaultPageLoadData();
                    model.listOfDefaultData.searchParameters = searchParameters;
                }
            }
            return model;
        }

        /// <summary>
        /// Returns room prices as a JSON string for the chosen package and flight. It yields "[]"
        /// when no search is in TempData or the call fails.
        /// </summary>
        public string GetRoomDetails(int PackageID, int FlightID)
        {
            var model = new List<RoomDetails>();
            SearchParameters searchParameter = TempData["CheckAvailability"] as SearchParameters;
            // Keeps the search available for PostReviewPage after this read.
            TempData.Keep();
            if (searchParameter != null)
            {
                string childminage = "";
                string childmaxage = "";
                string infantage = "";
                string PackageCategory = string.Join(",", new String[] { searchParameter.PackageCategories });
                string PackageType = string.Join(",", searchParameter.PackageTypes);
                string departurecity = string.Join(",", new String[] { searchParameter.DepartureCity });
                string childwithoutbedage = "";
                string childwithbedage = "";                
                // Each entry has the form "age|flag", and a flag of "1" means the child needs a
                // bed. For example, ["5|1","8|0"] gives with-bed ages "5," and without-bed ages
                // "8,", whose trailing commas are trimmed below. An entry without '|' throws
                // IndexOutOfRangeException, which nothing here catches.
                if (searchParameter.ChildAgeAndBedData != null)
                {
                    foreach (var childAgeData in searchParameter.ChildAgeAndBedData)
                    {
                        if (childAgeData.Split('|')[1] == "1")
                        {
                            childwithbedage = childwithbedage + childAgeData.Split('|')[0] + ",";
                        }
                        else
                        {
                            childwithoutbedage = childwithoutbedage + childAgeData.Split('|')[0] + ",";
                        }
                    }
                }
                using (var client = new HttpClient())
                {
                    CheckAvailabilityParameters inputParams = new CheckAvailabilityParameters();
                    inputParams.PackageID = PackageID;
                    inputParams.FlightInventoryID = FlightID;
                    // Same party format as CheckAvailability's PackageData, but the ages come from
                    // ChildAgeAndBedData rather than the two age lists.
                    inputParams.PackagePlusFlightData = searchParameter.AdultCount + " Adults," + searchParameter.ChildWithOutBedCount + " ChildrensWithOutBed," + searchParameter.ChildWithBedCount + " ChildrensWithBed," + searchParameter.InfantCount+" Infant,["+ childwithoutbedage.TrimEnd(',')+"] ChildrensWithOutBedAge,["+ childwithbedage.TrimEnd(',')+"] ChildrensWithBedAge";

                    // Sent as empty strings, not null, so the API always receives both fields.
                    inputParams.PackageData = "";
                    inputParams.Flag = "";
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(
                                 new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));

                    var parameter = Newtonsoft.Json.JsonConvert.SerializeObject(inputParams);
                    var inputContent = new StringContent(parameter, Encoding.UTF8, "application/json");

                    HttpResponseMessage response1 = client.PostAsync(API_URL + "PackageDetail/GetPackageDetailsRoomPrice", inputContent).Result;
                    if (response1.IsSuccessStatusCode)
                    {
                        var responseString = response1.Content.ReadAsStringAsync().Result;
                        object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                        model = Newtonsoft.Json.JsonConvert.DeserializeObject<List<RoomDetails>>(Convert.ToString(data));
                    }
                }
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(model);
        }


        /// <summary>
        /// Loads package types, package categories and destination cities using the same calls as
        /// HomeController.Index. Each list stays empty on a failed status, and exceptions propagate
        /// to the caller.
        /// </summary>
        public ListOfDefaultData GetDefaultPageLoadData()
        {
            ListOfDefaultData listOfDefaultData = new ListOfDefaultData();
            using (var client = new HttpClient())
            {
                // Only the first GET relies on this base address; the other two pass absolute
                // URLs.
                client.BaseAddress = new Uri(API_URL + "Home/PackageTypeList");
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));

                HttpResponseMessage response = client.GetAsync(client.BaseAddress).Result;
                var PackageType = new List<Models.Home.PackageType>();
                if (response.IsSuccessStatusCode)
                {
                    var responseString = response.Content.ReadAsStringAsync().Result;
                    object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                    PackageType = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Home.PackageType>>(Convert.ToString(data));
                }

                HttpResponseMessage responsePackageCategory = client.GetAsync(API_URL + "Home/PackageCategroryList").Result;
                var PackageCategory = new List<Models.Home.PackageCategory>();
                if (responsePackageCategory.IsSuccessStatusCode)
                {
                    var responseString = responsePackageCategory.Content.ReadAsStringAsync().Result;
                    object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                    PackageCategory = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Home.PackageCategory>>(Convert.ToString(data));
                }

                HttpResponseMessage responseDestination = client.GetAsync(API_URL + "Home/DestinationCityList").Result;
                var DestinationList = new List<Models.Home.DestinationCity>();
                if (responseDestination.IsSuccessStatusCode)
                {
                    var responseString = responseDestination.Content.ReadAsStringAsync().Result;
                    object data = Newtonsoft.Json.JsonConvert.DeserializeObject(responseString);
                    DestinationList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Home.DestinationCity>>(Convert.ToString(data));
                }

                listOfDefaultData.PackageTypelist = PackageType;
                listOfDefaultData.PackageCategoryList = PackageCategory;
                listOfDefaultData.DestinationCityList = DestinationList;
                return listOfDefaultData;
            }
        }
        

        [HttpGet]
        public ActionResult PostReviewPage(int packageID, int flightID, string RoomSelection)
        {
            try
            {
                // Missing TempData makes the next assignment throw. The catch then returns the
                // Error view as HTML rather than the JSON the caller expects.
                SearchParameters searchParameter = TempData["CheckAvailability"] as SearchParameters;
                TempData.Keep();
                searchParameter.FlightID = flightID;
                searchParameter.PackageID = packageID;
                searchParameter.RoomSelection = RoomSelection;
                // Writes the updated search back so ReviewBooking reads the chosen flight, package
                // and rooms.
                TempData["CheckAvailability"] = searchParameter;
                TempData.Keep();
                // JsonRequestBehavior.AllowGet is required because MVC refuses to return JSON to a
                // GET request without it.
                return Json(new { Redirect = Url.Action("Index", "ReviewBooking") }, JsonRequestBehavior.AllowGet);                
            }
            catch (Exception ex)
            {
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }          
        }
    }

    [Serializable]
    public class CheckAvailabilityParameters
    {
        public Int64 PackageID { get; set; }
        public Int64 FlightInventoryID { get; set; }
        public string PackagePlusFlightData { get; set; }
        public string PackageData { get; set; }
        public string Flag { get; set; }
    }

    [Serializable]
    public class CheckAvailabilityParameter
    {
        public int PackageID { get; set; }
        public int FlightID { get; set; }
        public int FlightPersonCount { get; set; }
        public int HotelPersonCount { get; set; }
    }

    /// <summary>
    /// JSON body for PackageDetail/GetPackageDetailsByID, filled by CheckAvailability from the
    /// stored search.
    /// </summary>
    public class PackageDetailInputParameters
    {
        public Int64 PackageID { get; set; }
        public string PackageData { get; set; }
        public string DepartureCityIATACode { get; set; }
        public string Flag { get; set; }
    }
}
