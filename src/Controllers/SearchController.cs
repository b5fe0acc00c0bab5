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
        string API_KEY = ConfigurationManager.AppSettings["API_KEY"].ToString();
        string API_USER = ConfigurationManager.AppSettings["API_USER"].ToString();
        string API_URL = ConfigurationManager.AppSettings["API_URL"].ToString();
        [HttpGet]
        public ActionResult Index()
        {
            SearchParameters search = TempData["SearchData"] as SearchParameters;
            SearchData searchdata = new SearchData();            
            try
            {
                PackageSearchData PSEARCH = new PackageSearchData();
                //To Retain the TempData for further processing...    
                TempData.Keep();
                //Get HomeModal Data For Binding DropDowns....
                searchdata.homeModal=GetHomeData();
                //Populate the Package Search Data....
                PSEARCH = SearchData(search);
                searchdata.packagesForSort = PSEARCH.Packages;
                //Passing other data which need to process the sorting Functionality....
                searchdata.searchParameters = search;
            }
            catch (Exception ex)
            {
                //To Catch and Save Error details in DB as well as Directory from library....
                ErrorLog er1 = new ErrorLog();
                er1.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
            return View(searchdata);
        }
        public HomeModal GetHomeData()
        {
            HomeModal hp = new HomeModal();
            using (var handler = new HttpClient())
            {
                handler.BaseAddress = new Uri(API_URL + "Home/PackageTypeList");
                handler.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                handler.DefaultRequestHeaders.Add("API_USER", API_USER);
                handler.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                HttpResponseMessage response = handler.GetAsync(handler.BaseAddress).Result;
                List<PackageType> pt = new List<PackageType>();
                if (response.IsSuccessStatusCode)
                {
                    var resString = response.Content.ReadAsStringAsync().Result;
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    pt = JsonConvert.DeserializeObject<List<PackageType>>(Convert.ToString(test));
                }
                var pretain = handler.GetAsync(API_URL + "Home/PackageCategroryList").Result;
                List<PackageCategory> ret = new List<PackageCategory>();
                if (pretain.IsSuccessStatusCode)
                {
                    var resString = pretain.Content.ReadAsStringAsync().Result;
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    ret = JsonConvert.DeserializeObject<List<PackageCategory>>(Convert.ToString(test));
                }
                var aret = handler.GetAsync(API_URL + "Home/DepartureCityList").Result;
                List<DepartureCity> dtret = new List<DepartureCity>();
                if (aret.IsSuccessStatusCode)
                {
                    var resString = aret.Content.ReadAsStringAsync().Result;
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    dtret = JsonConvert.DeserializeObject<List<DepartureCity>>(Convert.ToString(test));
                }
                var dret = handler.GetAsync(API_URL + "Home/DestinationCityList").Result;
                List<DestinationCity> dsret = new List<DestinationCity>();
                if (dret.IsSuccessStatusCode)
                {
                    var resString = dret.Content.ReadAsStringAsync().Result;
                    dynamic test = JsonConvert.DeserializeObject(resString);
                    dsret = JsonConvert.DeserializeObject<List<DestinationCity>>(Convert.ToString(test));
                }
                hp.PackageTypeList = pt;
                hp.PackageCategoryList = ret;
                hp.DepartureCityList = dtret;
                hp.DestinationCityList = dsret;
            }
            return hp;
        }
        public PackageSearchData SearchData(SearchParameters searchParameters)
        {
            //Temp Save the SearchParameter In TempData for Further usage....
            TempData["SearchData"] = searchParameters;
            //To Retain the TempData for further processing...
            TempData.Keep();
            PackageSearchData pkdata = new PackageSearchData();
            if (searchParameters != null)
            {
                //Processing the String For Binding to List....
                string packtype = searchParameters.PackageCategories;
                string categroies = string.Join(",", searchParameters.PackageTypes);
                string departcity = searchParameters.DepartureCity;
                string childerawith = "";
                if (searchParameters.ChildWithBedAge != null)
                {
                    childerawith = String.Join(",", searchParameters.ChildWithBedAge);
                }
                string childerawithout = "";
                if (searchParameters.ChildWithoutBedAge != null)
                {
                    childerawithout = String.Join(",", searchParameters.ChildWithoutBedAge);
                }
                //To Bind the Data to Array List....
                GetBookingSearchDataClass objcls = new GetBookingSearchDataClass();
                objcls.Date = Convert.ToDateTime(searchParameters.PackageStartDate).ToString("dd/MM/yyyy");
                objcls.DepartureCity = departcity;
                objcls.PackageCategory = packtype;
                objcls.PackageType = categroies;
                objcls.PackageData = searchParameters.AdultCount+" Adults,"+searchParameters.ChildWithOutBedCount+ " ChildrensWithOutBed,"+searchParameters.ChildWithBedCount+" ChildrensWithBed,"+searchParameters.InfantCount+" Infant,["+childerawithout.TrimEnd(',')+"] ChildrensWithOutBedAge,["+ childerawith.TrimEnd(',')+"] ChildrensWithBedAge";
                objcls.Flag = searchParameters.Flag;
                //To Convert Cls To JSON and PassIng to WEBAPI PARA For Getting Data....
                string data = JsonConvert.SerializeObject(objcls);
                var content = new StringContent(data, System.Text.Encoding.UTF8, "application/json");

                using (var handler = new HttpClient())
                {
                    handler.BaseAddress = new Uri(API_URL + "BookingSearch/PackageSearchResult");
                    handler.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    handler.DefaultRequestHeaders.Add("API_USER", API_USER);
                    handler.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                    HttpResponseMessage response = handler.PostAsync(handler.BaseAddress,content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var resString = response.Content.ReadAsStringAsync().Result;
                        dynamic test = JsonConvert.DeserializeObject(resString);
                        pkdata = JsonConvert.DeserializeObject<PackageSearchData>(Convert.ToString(test));
                    }
                }
            }
            return pkdata;
        }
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
                return View("Error");
            }
            return Json(new KeyValuePair<string, string>("Redirect", Url.Action("Index", "PackageDetails")), JsonRequestBehavior.AllowGet);
        }
    }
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
    public class PackageSearchData
    {
        public List<Models.SearchData.PackagesForSort> Packages { get; set; }
    }
}
