/*
 * Shows the details of the daily Umrah package chosen on the home page. It takes the request kept
 * in TempData and asks the back-end API for that package priced for one adult. It then gives the
 * API's answer, with the request attached, to the view. Any failure is logged to the error log
 * file and ends in the Error view.
 */
using B2CPortal.Common;
using B2CPortal.Models.FeaturedPackage;
using B2CPortal.Models.Home;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Mvc;

namespace B2CPortal.Controllers
{
    public class FeaturedPackageController : Controller
    {
        private string API_KEY = ConfigurationManager.AppSettings["API_KEY"].ToString();
        private string API_USER = ConfigurationManager.AppSettings["API_USER"].ToString();
        private string API_URL = ConfigurationManager.AppSettings["API_URL"].ToString();

        // The daily Umrah package that Home/PostUmrahPackageDetails kept in TempData["UmrahPackageDetails"].
        public ActionResult Index()
        {
            try
            {
                // TempData holds the request for one read only, so opening this page directly
                // leaves it null and the next line throws into the catch.
                RequestParam requestParam = TempData["UmrahPackageDetails"] as RequestParam;
                PackageDetailInputParameters inputParameter = new PackageDetailInputParameters();
                inputParameter.PackageID = requestParam.PackageID;
                // This is a fixed mix of one adult and no children or infants, in the text format
                // the package-detail API takes.
                inputParameter.PackageData = "1 Adults,0 ChildrensWithOutBed,0 ChildrensWithBed,0 Infant,[] ChildrensWithOutBedAge,[] ChildrensWithBedAge";
                inputParameter.Flag = requestParam.RequestType;
                PackageDetailsData model = new PackageDetailsData();
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                    var inputContent = new StringContent(JsonConvert.SerializeObject(inputParameter), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = client.PostAsync(API_URL + "PackageDetail/GetPackageDetailsByID", inputContent).Result;
                    // A non-success answer throws here, so the view only ever gets a model that
                    // the API returned.
                    response.EnsureSuccessStatusCode();
                    model = JsonConvert.DeserializeObject<PackageDetailsData>(response.Content.ReadAsStringAsync().Result);
                }
                // This is set after deserialising, because the deserialised object replaces the
                // model created above.
                model.requestparam = requestParam;
                return View(model);
            }
            catch (Exception ex)
            {
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
        }
    }
}
