/*
 * Lets a customer pick a booking centre and book offline there. Index fetches the centres from the
 * back-end API and shows them. ConfirmBooking takes the booking parameters kept in session,
 * fetches the centres again to find the chosen one, posts the booking to the API and passes the
 * outcome to BookingInfo through TempData. Any exception is written to the error log file and ends
 * in the Error view.
 */
using B2CPortal.Common;
using B2CPortal.Models.BookingCenter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Mvc;

namespace B2CPortal.Controllers
{
    public class BookingCenterController : Controller
    {
        /// <summary>
        /// These are read when the controller is constructed; a missing key gives null, and
        /// ToString then throws before any action runs.
        /// </summary>
        private string API_KEY = ConfigurationManager.AppSettings["API_KEY"].ToString();
        private string API_USER = ConfigurationManager.AppSettings["API_USER"].ToString();
        private string API_URL = ConfigurationManager.AppSettings["API_URL"].ToString();

        // The booking centres to book at offline (ReviewBooking/GoBookingCenterPage sends the customer here).
        public ActionResult Index()
        {
            BookingCenterList bookingCenterList = new BookingCenterList();
            try
            {
                bookingCenterList.BookingCenterDetails = GetBookingCenters();
            }
            catch (Exception ex)
            {
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
            return View(bookingCenterList);
        }

        // Books the package held in Session["BookingCenterData"] in offline mode at the chosen booking centre.
        [HttpPost]
        public ActionResult ConfirmBooking(int BookingCenterID)
        {
            try
            {
                // The session must already hold a BookingParameters; if it does not, the cast
                // gives null and the next line throws into the catch.
                BookingParameters bookingParameters = Session["BookingCenterData"] as BookingParameters;
                bookingParameters.BookingCenterID = BookingCenterID;
                // The list is fetched from the API again, and an ID it does not contain sends the
                // customer back to Index.
                BookingCenterDetails bookingCenter = GetBookingCenters().FirstOrDefault(x => x.BookingCenterID == BookingCenterID);
                if (bookingCenter == null)
                {
                    return RedirectToAction("Index");
                }

                BookingSuccess bookingSuccess = new BookingSuccess();
                // The lead traveller is the first entry with IsLeadPassenger 1; if there is none,
                // building the name throws and the Error view is shown.
                BookingTravelerDetailsParameters LeadTravelerDetails = bookingParameters.bookingTravelerDetailsParameters.Where(x => x.IsLeadPassenger == 1).FirstOrDefault();
                bookingSuccess.LeadTravelerName = LeadTravelerDetails.GivenName + " " + LeadTravelerDetails.SurName;
                bookingSuccess.LeadTravelerEmail = LeadTravelerDetails.EmailAddress;
                // The code and number are joined without a separator, so +91 and 9800000000 give
                // +919800000000.
                bookingSuccess.LeadTravelerContactNo = LeadTravelerDetails.ContactNoCountryCode + LeadTravelerDetails.ContactNo;
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                    var inputContent = new StringContent(JsonConvert.SerializeObject(bookingParameters), Encoding.UTF8, "application/json");
                    // This blocks until the API answers; the path is appended directly, so API_URL
                    // must end with a slash.
                    HttpResponseMessage responseMessage = client.PostAsync(API_URL + "Booking/ConfirmBooking", inputContent).Result;
                    // Any non-success status is reported as a Failed booking rather than thrown.
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        // Only BookingId is read, using the response type that
                        // ReviewBookingController declares.
                        var data = JsonConvert.DeserializeObject<ReviewBookingController.BookingResponse>(responseMessage.Content.ReadAsStringAsync().Result);
                        bookingSuccess.BookingID = data.BookingId;
                        bookingSuccess.BookingStatus = "Success";
                        bookingSuccess.Message = "Booking with ID : " + data.BookingId + " made offline at " + bookingCenter.Name + "; pay at the booking centre";
                    }
                    else
                    {
                        bookingSuccess.BookingStatus = "Failed";
                        bookingSuccess.Message = "Booking Failed";
                    }
                }
                // TempData lasts only until the next request reads it, so these values reach
                // BookingInfo through this redirect, which reads both keys.
                TempData["ConfirmResponse"] = bookingSuccess;
                TempData["BookingCenterInfo"] = bookingCenter;
                return RedirectToAction("BookingInfo", "BookingInfo");
            }
            catch (Exception ex)
            {
                ErrorLog error = new ErrorLog();
                error.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
        }

        /// <summary>
        /// A non-success answer makes EnsureSuccessStatusCode throw, and both callers turn that
        /// into the Error view.
        /// </summary>
        private List<BookingCenterDetails> GetBookingCenters()
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                HttpResponseMessage response = client.GetAsync(API_URL + "BookingCenter/BookingCenterList").Result;
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<List<BookingCenterDetails>>(response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
