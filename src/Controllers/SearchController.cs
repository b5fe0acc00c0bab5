/*
 * Shows package search results and hands a chosen package on to the details page. Index takes the
 * SearchParameters left in TempData under "SearchData", fills the filter dropdowns through
 * GetHomeData, gets matching packages through SearchData, and renders both with the parameters for
 * sorting. PostPackageDetails adds the chosen package and flight to those parameters, stores them
 * under "CheckAvailability" and answers with a JSON redirect to PackageDetails. TempData.Keep is
 * called so the stored entries survive into the next request; errors are logged through ErrorLog
 * and shown with the Error view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using System.Web;
using System.Web.Mvc;
using System.Configuration;
using Newtonsoft.Json;
using B2CPortal.Common;
using B2CPortal.Models.Home;
using B2CPortal.Views.ViewModel;
namespace B2CPortal.Controllers
{
    public class SearchController : Controller
    {
        /// <summary>
        /// Read from appSettings each time a controller is created; API_URL is used as a plain
        /// prefix, so it must end with '/' for paths such as Home/PackageTypeList to join
        /// correctly.
        /// </summary>
        string API_KEY = ConfigurationManager.AppSettings["API_KEY"].ToString();
        string API_USER = ConfigurationManager.AppSettings["API_USER"].ToString();
        string API_URL = ConfigurationManager.AppSettings["API_URL"].ToString();
        [HttpGet]
        public ActionResult Index()
        {
            // Null when nothing is stored under SearchData or it is another type; SearchData then
            // skips the API call.
            SearchParameters search = TempData["SearchData"] as SearchParameters;
            SearchData searchdata = new SearchData();            
            try
            {
                PackageSearchData packageSearchData = new PackageSearchData();
                //To Retain the TempData for further processing...    
                TempData.Keep();
                //Get HomeModal Data For Binding DropDowns....
                searchdata.homeModal=GetHomeData();
                //Populate the Package Search Data....
                packageSearchData = SearchData(search);
                // Packages stays null when there were no parameters or the search call did not
                // succeed, and the view receives it that way.
                searchdata.packagesForSort = packageSearchData.Packages;
                //Passing other data which need to process the sorting Functionality....
                searchdata.searchParameters = search;
            }
            catch (Exception ex)
            {
                //To Catch and Save Error details in DB as well as Directory from library....
                ErrorLog er1 = new ErrorLog();
                er1.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                // Any failure, including a network error raised through .Result, ends here and
                // shows the Error view.
                return View("Error");
            }
            return View(searchdata);
        }
        /// <summary>
        /// Calls four list endpoints one after another on one client and fills a HomeModal; a list
        /// whose call returns a non-success status stays empty, while a network failure throws to
        /// the caller.
        /// </summary>
        public HomeModal GetHomeData()
        {
            HomeModal homeData = new HomeModal();
            using (var client = new HttpClient())
            {
                // The base address is the full first URL; the other three calls pass absolute
                // URLs, so it serves only the first request.
                client.BaseAddress = new Uri(API_URL + "Home/PackageTypeList");
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                HttpResponseMessage response = client.GetAsync(client.BaseAddress).Result;
                List<PackageType> packageTypes = new List<PackageType>();
                if (response.IsSuccessStatusCode)
                {
                    var resString = response.Content.ReadAsStringAsync().Result;
                    // The reply is parsed to a generic token, written back to JSON text and then
                    // read into the typed list.
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    packageTypes = JsonConvert.DeserializeObject<List<PackageType>>(Convert.ToString(test));
                }
                var responsePackageCategory = client.GetAsync(API_URL + "Home/PackageCategroryList").Result;
                List<PackageCategory> packageCategories = new List<PackageCategory>();
                if (responsePackageCategory.IsSuccessStatusCode)
                {
                    var resString = responsePackageCategory.Content.ReadAsStringAsync().Result;
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    packageCategories = JsonConvert.DeserializeObject<List<PackageCategory>>(Convert.ToString(test));
                }
                var responseDeparture = client.GetAsync(API_URL + "Home/DepartureCityList").Result;
                List<DepartureCity> departureCities = new List<DepartureCity>();
                if (responseDeparture.IsSuccessStatusCode)
                {
                    var resString = responseDeparture.Content.ReadAsStringAsync().Result;
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    departureCities = JsonConvert.DeserializeObject<List<DepartureCity>>(Convert.ToString(test));
                }
                var responseDestination = client.GetAsync(API_URL + "Home/DestinationCityList").Result;
                List<DestinationCity> destinationCities = new List<DestinationCity>();
                if (responseDestination.IsSuccessStatusCode)
                {
                    var resString = responseDestination.Content.ReadAsStringAsync().Result;
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    destinationCities = JsonConvert.DeserializeObject<List<DestinationCity>>(Convert.ToString(test));
                }
                homeData.PackageTypeList = packageTypes;
                homeData.PackageCategoryList = packageCategories;
                homeData.DepartureCityList = departureCities;
                homeData.DestinationCityList = destinationCities;
            }
            return homeData;
        }
        /// <summary>
        /// Builds the search request from the parameters, posts it to
        /// BookingSearch/PackageSearchResult and returns the reply; with null parameters it returns
        /// an object whose Packages is null.
        /// </summary>
        public PackageSearchData SearchData(SearchParameters searchParameters)
        {
            //Temp Save the SearchParameter In TempData for Further usage....
            TempData["SearchData"] = searchParameters;
            //To Retain the TempData for further processing...
            TempData.Keep();
            // The parameters were stored in TempData before the null check, so a null argument
            // also replaces any earlier search.
            PackageSearchData packageSearchData = new PackageSearchData();
            if (searchParameters != null)
            {
                //Processing the String For Binding to List....
                string packageCategory = searchParameters.PackageCategories;
                // PackageTypes must not be null, since String.Join throws on a null collection;
                // the child age lists are checked first and become empty strings.
                string packageType = string.Join(",", searchParameters.PackageTypes);
                string departcity = searchParameters.DepartureCity;
                string childWithBedAge = "";
                if (searchParameters.ChildWithBedAge != null)
                {
                    childWithBedAge = String.Join(",", searchParameters.ChildWithBedAge);
                }
                string childWithoutBedAge = "";
                if (searchParameters.ChildWithoutBedAge != null)
                {
                    childWithoutBedAge = String.Join(",", searchParameters.ChildWithoutBedAge);
                }
                //To Bind the Data to Array List....
                GetBookingSearchDataClass bookingSearchData = new GetBookingSearchDataClass();
                // Parsed with the current culture and sent as two-digit day, two-digit month and
                // four-digit year; the '/' in the format is the culture's date separator.
                bookingSearchData.Date = Convert.ToDateTime(searchParameters.PackageStartDate).ToString("dd/MM/yyyy");
                bookingSearchData.DepartureCity = departcity;
                bookingSearchData.PackageCategory = packageCategory;
                bookingSearchData.PackageType = packageType;
                // Packs counts and ages into one string; with 2 adults, 1 child without bed aged 5
                // and nothing else it gives "2 Adults,1 ChildrensWithOutBed,0 ChildrensWithBed,0
                // Infant,[5] ChildrensWithOutBedAge,[] ChildrensWithBedAge".
                bookingSearchData.PackageData = searchParameters.AdultCount+" Adults,"+searchParameters.ChildWithOutBedCount+ " ChildrensWithOutBed,"+searchParameters.ChildWithBedCount+" ChildrensWithBed,"+searchParameters.InfantCount+" Infant,["+childWithoutBedAge.TrimEnd(',')+"] ChildrensWithOutBedAge,["+ childWithBedAge.TrimEnd(',')+"] ChildrensWithBedAge";
                bookingSearchData.Flag = searchParameters.Flag;
                //To Convert Cls To JSON and PassIng to WEBAPI PARA For Getting Data....
                string data = JsonConvert.SerializeObject(bookingSearchData);
                var content = new StringContent(data, System.Text.Encoding.UTF8, "application/json");

                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(API_URL + "BookingSearch/PackageSearchResult");
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                    // A non-success status leaves packageSearchData as created, with Packages
                    // null.
                    HttpResponseMessage response = client.PostAsync(client.BaseAddress,content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var resString = response.Content.ReadAsStringAsync().Result;
                        dynamic test = JsonConvert.DeserializeObject(resString);
                        packageSearchData = JsonConvert.DeserializeObject<PackageSearchData>(Convert.ToString(test));
                    }
                }
            }
            return packageSearchData;
        }
        /// <summary>
        /// Answers with a JSON key/value pair whose Key is "Redirect" and whose Value is the URL to
        /// open; without stored search parameters that URL is the home page.
        /// </summary>
        [HttpGet]
        public ActionResult PostPackageDetails(int packageID,int flightID)
        {
            try
            {
                SearchParameters search = TempData["SearchData"] as SearchParameters;
                //To Retain the TempData for further processing...
                TempData.Keep();
                if (search == null)
                {
                    return Json(new KeyValuePair<string, string>("Redirect", Url.Action("Index", "home")), JsonRequestBehavior.AllowGet);
                }
                // This changes the object held under SearchData itself, so both TempData keys then
                // refer to the same parameters.
                search.FlightID = flightID;
                search.PackageID = packageID;
                //Temp Save the SearchParameter In TempData for Further usage....
                TempData["CheckAvailability"] = search;
            }
            catch (Exception ex)
            {
                //To Catch and Save Error details in DB as well as Directory from library....
                ErrorLog er1 = new ErrorLog();
                er1.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                // An error answers with the Error view rather than the JSON pair.
                return View("Error");
            }
            return Json(new KeyValuePair<string, string>("Redirect", Url.Action("Index", "PackageDetails")), JsonRequestBehavior.AllowGet);
        }
    }
    /// <summary>
    /// Body posted to the search endpoint; Date and PackageData are preformatted strings built in
    /// SearchData.
    /// </summary>
    [Serializable]
    public class GetBookingSearchDataClass
    {
        public string Date { get; set; }
        public string DepartureCity { get; set; }
        public string PackageCategory { get; set; }
        public string PackageType { get; set; }
        public string PackageData { get; set; }
        public string Flag { get; set; }
    }
    /// <summary>
    /// Target for the search reply; Packages is null until a successful reply fills it.
    /// </summary>
    public class PackageSearchData
    {
        public List<Models.SearchData.PackagesForSort> Packages { get; set; }
    }
}
