/*
 * Runs the review step of a package booking. It reloads the search held in
 * TempData["CheckAvailability"], records the visit with the backend and checks hotel and flight
 * availability. It then either renders the review page or sends the user back to package details.
 * The review model, including the gateway order made by GetPGData, is kept in
 * Session["ReviewData"] so that IsPaymentVerified can later check the checkout result against it.
 * GoBookingCenterPage and ConfirmBooking build the same traveller list from the search counts: the
 * first stores it for an offline booking, the second books online and then records the payment
 * through PaymentRequest. Every call to API_URL is a blocking JSON POST that carries the API_KEY
 * and API_USER headers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Web.Mvc;
using B2CPortal.Common;
using B2CPortal.Models.BookingCenter;
using B2CPortal.Models.CancellationPolicy;
using B2CPortal.Models.Home;
using B2CPortal.Models.PaymentPolicy;
using B2CPortal.Models.ReviewBooking;
using B2CPortal.ViewModels;
using Newtonsoft.Json;
using System.Data;
using System.Text.RegularExpressions;


namespace B2CPortal.Controllers
{
    /// <summary>
    /// State between requests lives only in TempData and Session. TempData["CheckAvailability"]
    /// must already hold a SearchParameters from an earlier page, and the actions that read it call
    /// TempData.Keep() so it survives into the next request. Index writes Session["ReviewData"] and
    /// IsPaymentVerified reads it. GoBookingCenterPage and ConfirmBooking both write
    /// Session["BookingCenterData"]. Caught exceptions are written through ErrorLog to
    /// ~/Error_log/errorlog.txt.
    /// </summary>
    public class ReviewBookingController : Controller
    {
        // Start API Call Function Zone...
        string API_KEY = System.Configuration.ConfigurationManager.AppSettings["API_KEY"].ToString();
        /// <summary>
        /// API_KEY, API_USER and API_URL are read from appSettings by field initializers, so every
        /// new controller instance reads them again. A missing key makes ToString() throw a
        /// NullReferenceException while the controller is being constructed.
        /// </summary>
        string API_USER = System.Configuration.ConfigurationManager.AppSettings["API_USER"].ToString();
        /// <summary>
        /// Endpoint paths are joined to API_URL by plain concatenation, as in API_URL +
        /// "ReviewBooking/CheckHotelAvailability". The configured value must therefore already end
        /// with its path separator and be absolute, because two actions also pass the joined text
        /// to new Uri(...).
        /// </summary>
        string API_URL = System.Configuration.ConfigurationManager.AppSettings["API_URL"].ToString();

        // Reviewpage Desinging part Api Call Action
        public class ReviewBookingAPIParameters
        {
            /// <summary>
            /// Request body for ReviewBooking/GetReviewPackageDetailsByID, filled by
            /// GetReviewPageData from the stored search; PackageData carries the whole party
            /// description as one text value.
            /// </summary>
            public int PackageID { get; set; }
            public int FlightID { get; set; }
            public string PackageData { get; set; }
            public string SelectedRoom { get; set; }
            public string Flag { get; set; }
        }

        //For Booking rules API
        public class Parameters
        {
            /// <summary>
            /// Body for BookingFareRules/BookingCancellationRules; CancellationDateChangePolicy
            /// copies its first three arguments into these properties unchanged.
            /// </summary>
            public string PackageCategory { get; set; }
            public string PackageType { get; set; }
            public string Flag { get; set; }
        }

        /// <summary>
        /// Response shape of the cancellation-rules call. Both lists stay null when the call does
        /// not succeed, and CancellationDateChangePolicy then throws on its first foreach and
        /// renders the Error partial.
        /// </summary>
        public class BookingRulesInfo
        {
            /// <summary>
            /// Each entry supplies IsPermmited, three cost values and ConditionInText, which
            /// CancellationDateChangePolicy turns into display rows.
            /// </summary>
            public List<B2CPortal.Models.CancellationPolicy.CancellationPolicy> CancellationRulesDetails { get; set; }
            public List<B2CPortal.Models.CancellationPolicy.DateChangePolicy> DateChangeRulesDetails { get; set; }
        }

        /// <summary>
        /// Body for BookingFareRules/BookingPaymentRules, built field by field from the
        /// BookingAmountDueStructure action's arguments; only PackageStartDate is converted, from
        /// text, on the way in.
        /// </summary>
        public class PaymentPolicyParameters
        {
            public string PackageCategory { get; set; }
            public string PackageType { get; set; }
            public DateTime PackageStartDate { get; set; }
            public decimal TotalBookingAmount { get; set; }
            public string Flag { get; set; }
            public int IsHybridBooking { get; set; }
            public decimal TotalFlightCost { get; set; }
            public int PersonCount { get; set; }
        }

        /// <summary>
        /// Response of Booking/ConfirmBooking. BookingId becomes the payment TransactionID, and
        /// BookingAmount is the amount that PaymentRequest records and that IsPaymentVerified
        /// checks against the gateway order.
        /// </summary>
        public class BookingResponse
        {
            public long BookingId { get; set; }
            public string Status { get; set; }
            public decimal BookingAmount { get; set; }
        }

        /// <summary>
        /// Model bound from the ConfirmBooking post. The lead and booker fields feed the traveller
        /// list, and the three Razorpay fields and PaymentStatus come from the checkout.
        /// ConfirmBooking overwrites BookingID with the id the booking API returns before
        /// PaymentRequest reads it.
        /// </summary>
        public class TravelerDataOnline
        {
            public long BookingID { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string DOB { get; set; }
            public string Gender { get; set; }
            public string Email { get; set; }
            public string CountryCode { get; set; }
            public string ContactNo { get; set; }
            public string LeadFirstName { get; set; }
            public string LeadLastName { get; set; }
            public string LeadDOB { get; set; }
            public string LeadGender { get; set; }
            public string LeadEmail { get; set; }
            public string LeadCountryCode { get; set; }
            public string LeadContactNo { get; set; }
            /// <summary>
            /// Expected to be "mainguest" or "someoneelse"; any other value, including null, adds
            /// no named traveller and every adult seat becomes a placeholder.
            /// </summary>
            public string IsBookingPerson { get; set; }
            public string ModeOfPayment { get; set; }
            public string Razorpay_payment_id { get; set; }
            public string Razorpay_order_id { get; set; }
            public string Razorpay_signature { get; set; }
            /// <summary>
            /// Only the exact text "Success" counts as paid, and only after IsPaymentVerified
            /// agrees; PaymentRequest rewrites this property to "Failed" when the check fails.
            /// </summary>
            public string PaymentStatus { get; set; }
            public long BookingAmount { get; set; }
        }
        // End API Call Function Zone...

        //Review Page Index Method
        public ActionResult Index()
        {
            // Any exception below is logged and the shared Error view is shown. This includes the
            // NullReferenceException raised when TempData holds no search, which
            // SaveLeadTravellerData is the first to dereference.
            try
            {
                SearchParameters searchParameters = TempData["CheckAvailability"] as SearchParameters;
                // Keep stops the entry from expiring at the end of this request, because
                // GoBookingCenterPage, ConfirmBooking and PaymentRequest read the same search
                // later.
                TempData.Keep();

                PackageReviewInfo packageReviewInfo = new PackageReviewInfo();

                //Entry of lead traveller data
                SaveLeadTravellerData(searchParameters);


                // Both flags start false, so a non-success reply from either availability endpoint
                // counts as not available. The lead record saved just above is posted before this
                // check, so it is stored even when the visit ends in a redirect.
                var hotelFlag = false;
                var flightFlag = false;
                CheckAvailabilityParameter parameters = new CheckAvailabilityParameter();
                parameters.PackageID = searchParameters.PackageID;
                parameters.FlightID = searchParameters.FlightID;
                // Hotel capacity counts adults plus children taking a bed, while flights count
                // adults plus ChildCount; infants are in neither. Example: AdultCount 2,
                // ChildWithBedCount 1 and ChildCount 2 give HotelPersonCount 3 and
                // FlightPersonCount 4.
                parameters.HotelPersonCount = searchParameters.AdultCount + searchParameters.ChildWithBedCount;
                parameters.FlightPersonCount = searchParameters.AdultCount + searchParameters.ChildCount;
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue("text/plain"));
                    // One JSON body serves both availability endpoints; each post below gets its
                    // own StringContent built from the same text.
                    var objClientData = JsonConvert.SerializeObject(parameters);
                    HttpContent inputContent = new System.Net.Http.StringContent(objClientData, UnicodeEncoding.UTF8, "application/json");
                    // .Result blocks the request thread until the backend answers or HttpClient's
                    // default timeout expires; a timeout or connection failure throws into the
                    // catch.
                    HttpResponseMessage responseMessage = client.PostAsync(API_URL + "ReviewBooking/CheckHotelAvailability", inputContent).Result;
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                        dynamic results = JsonConvert.DeserializeObject(responseData);
                        // The reply is read as a number and any non-zero value means available: a
                        // body of 1 gives true, 0 gives false. A non-numeric body makes
                        // Convert.ToInt32 throw, and Index shows the Error view.
                        hotelFlag = Convert.ToBoolean(Convert.ToInt32(results));
                    }
                    HttpContent requestContent = new System.Net.Http.StringContent(objClientData, UnicodeEncoding.UTF8, "application/json");
                    HttpResponseMessage FlightResponseMessage = client.PostAsync(API_URL + "ReviewBooking/CheckFlightAvailability", requestContent).Result;
                    if (FlightResponseMessage.IsSuccessStatusCode)
                    {
                        var FlightResponseData = FlightResponseMessage.Content.ReadAsStringAsync().Result;
                        // Parsed exactly like the hotel reply above.
                        dynamic results1 = JsonConvert.DeserializeObject(FlightResponseData);
                        flightFlag = Convert.ToBoolean(Convert.ToInt32(results1));
                    }
                }
                //End Checking package is Available or soldout code  
                if (searchParameters.IncludeFlights == 1 & flightFlag & hotelFlag)
                {
                    // With flights included, both checks must pass. This branch and the hotel-only
                    // one below build the same review model. A new gateway order is created on
                    // every render that reaches either branch, and the whole model goes into
                    // Session for IsPaymentVerified.
                    packageReviewInfo = GetReviewPageData(searchParameters);
                    // The search Flag is copied onto the review data before GetPGData runs,
                    // because GetPGData picks the amount to charge from it.
                    packageReviewInfo.reviewPackageData.Flag = searchParameters.Flag;
                    packageReviewInfo.PaymentGetwayData = GetPGData(packageReviewInfo);
                    TempData.Keep();
                    Session["ReviewData"] = packageReviewInfo;
                    return View(packageReviewInfo);
                }
                else if (hotelFlag && searchParameters.IncludeFlights != 1)
                {
                    // Hotel-only path: when IncludeFlights is anything other than 1, flightFlag is
                    // ignored.
                    packageReviewInfo = GetReviewPageData(searchParameters);
                    packageReviewInfo.reviewPackageData.Flag = searchParameters.Flag;
                    packageReviewInfo.PaymentGetwayData = GetPGData(packageReviewInfo);
                    Session["ReviewData"] = packageReviewInfo;
                    TempData.Keep();
                    return View(packageReviewInfo);
                }
                else
                {
                    // Reached when the hotel is unavailable, or when flights are included and
                    // either check failed. The search is put back under the same key so the next
                    // page still has it.
                    TempData["CheckAvailability"] = searchParameters;
                    TempData.Keep();
                    return RedirectToAction("Index", "PackageDetails");
                }
            }
            catch (Exception ex)
            {
                ErrorLog objErrorLog = new ErrorLog();
                objErrorLog.SaveErrorinfo(ex, Server.MapPath("~/Error_log/errorlog.txt"));
                return View("Error");
            }
        }

        /// <summary>
        /// Converts the stored search into the review API's request and returns the deserialized
        /// PackageReviewInfo. A null search or a non-success status returns a freshly constructed
        /// PackageReviewInfo with nothing filled from the API, and Index uses that as it is.
        /// </summary>
        public PackageReviewInfo GetReviewPageData(SearchParameters ReviewParameters)
        {
            PackageReviewInfo reviewResults = new PackageReviewInfo();
            if (ReviewParameters != null)
            {
                // Ages are comma-joined, so [5, 8] becomes "5,8"; the TrimEnd(',') below drops
                // trailing commas, which can only appear when the last joined element is empty.
                string childWithBedAge = "";
                string childWithoutBedAge = "";
                if (ReviewParameters.ChildWithBedAge != null)
                {
                    childWithBedAge = string.Join(",", ReviewParameters.ChildWithBedAge);
                }
                if (ReviewParameters.ChildWithoutBedAge != null)
                {
                    childWithoutBedAge = string.Join(",", ReviewParameters.ChildWithoutBedAge);
                }
                ReviewBookingAPIParameters reviewParameters = new ReviewBookingAPIParameters();
                reviewParameters.PackageID = ReviewParameters.PackageID;
                reviewParameters.FlightID = ReviewParameters.FlightID;
                // Example: AdultCount 2, ChildWithOutBedCount 1, ChildWithBedCount 1, InfantCount
                // 0, without-bed ages [4] and with-bed ages [9] give "2 Adults,1
                // ChildrensWithOutBed,1 ChildrensWithBed,0 Infant,[4] ChildrensWithOutBedAge,[9]
                // ChildrensWithBedAge". Changing a label or the order changes what the endpoint
                // receives.
                reviewParameters.PackageData = ReviewParameters.AdultCount + " Adults," + ReviewParameters.ChildWithOutBedCount + " ChildrensWithOutBed," + ReviewParameters.ChildWithBedCount + " ChildrensWithBed," + ReviewParameters.InfantCount + " Infant," + "[" + childWithoutBedAge.TrimEnd(',') + "] ChildrensWithOutBedAge," + "[" + childWithBedAge.TrimEnd(',') + "] ChildrensWithBedAge";
                reviewParameters.SelectedRoom = ReviewParameters.RoomSelection;
                reviewParameters.Flag = ReviewParameters.Flag;
                //Call API to get Review Page Data 
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    var objClientData = JsonConvert.SerializeObject(reviewParameters);
                    HttpContent inputContent = new System.Net.Http.StringContent(objClientData, UnicodeEncoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue("text/plain"));
                    HttpResponseMessage responseMessage = client.PostAsync(API_URL + "ReviewBooking/GetReviewPackageDetailsByID", inputContent).Result;
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                        // The body is parsed first into a dynamic token and then turned back into
                        // text for the typed pass. A JSON string token converts to its inner text,
                        // so the typed deserialization accepts either the object itself or a
                        // string that contains the object's JSON.
                        dynamic results = JsonConvert.DeserializeObject(responseData);
                        reviewResults = JsonConvert.DeserializeObject<PackageReviewInfo>(Convert.ToString(results));
                    }
                }
            }
            return reviewResults;
        }


        //Revert to Search page
        [HttpPost]
        public ActionResult GoToSearch()
        {
            // Reading CheckAvailability without Keep marks it to expire at the end of this
            // request, so from here the search travels only under the SearchData key.
            TempData["SearchData"] = TempData["CheckAvailability"] as SearchParameters;
            return RedirectToAction("Index", "Search");
        }

        //revert to PackageDetails Page
        [HandleError]
        [HttpPost]
        public ActionResult GoToPackageDetails()
        {
            // Keep retains every TempData entry, including the search, for the request that
            // follows the redirect.
            TempData.Keep();
            return RedirectToAction("Index", "PackageDetails");
        }

        /// <summary>
        /// Fetches cancellation and date-change rules for a package and renders them as rows.
        /// Permitted rules show their per-passenger costs, restricted ones show a fixed text, and
        /// each rule's condition text is scanned for day limits. Any failure, from the HTTP call to
        /// parsing a number or DepartureDate, renders the Error partial instead.
        /// </summary>
        public ActionResult CancellationDateChangePolicy(string packageCategory, string packageType, string Flag, string DepartureDate)
        {
            AllTypeBookingPolicies allTypeBookingPolicies = new AllTypeBookingPolicies();
            try
            {
                Parameters reviewParameters = new Parameters();
                BookingRulesInfo reviewResults = new BookingRulesInfo();
                List<CancellationPolicyFinalData> cancellationPolicyFinalData = new List<CancellationPolicyFinalData>();
                List<DateChangePolicyFinalData> dateChangePolicyFinalData = new List<DateChangePolicyFinalData>();
                using (var client = new HttpClient())
                {
                    reviewParameters.PackageCategory = packageCategory;
                    reviewParameters.PackageType = packageType;
                    reviewParameters.Flag = Flag;
                    // The full endpoint is used as BaseAddress and then posted to directly, so the
                    // joined text must form an absolute URI or the Uri constructor throws into the
                    // catch.
                    client.BaseAddress = new Uri(API_URL + "BookingFareRules/BookingCancellationRules");
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue("text/plain"));
                    var objClientData = JsonConvert.SerializeObject(reviewParameters);
                    HttpContent inputContent = new System.Net.Http.StringContent(objClientData, UnicodeEncoding.UTF8, "application/json");
                    HttpResponseMessage responseMessage = client.PostAsync(client.BaseAddress, inputContent).Result;
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                        dynamic results = JsonConvert.DeserializeObject(responseData);
                        reviewResults = JsonConvert.DeserializeObject<BookingRulesInfo>(Convert.ToString(results));
                    }
                }
                // When the call did not succeed, CancellationRulesDetails is still null, so this
                // loop throws and the catch renders the Error partial.
                foreach (B2CPortal.Models.CancellationPolicy.CancellationPolicy policy in reviewResults.CancellationRulesDetails)
                {
                    CancellationPolicyFinalData finalDetails = new CancellationPolicyFinalData();
                    if (policy.IsPermmited)
                    {
                        finalDetails.isPermitted = "YES";
                        finalDetails.adult = policy.AdultCost;
                        finalDetails.child = policy.ChildCost;
                        finalDetails.infant = policy.InfantCost;

                    }
                    else
                    {
                        // Restricted rules still get their day limits below; only the three cost
                        // columns carry the restricted text.
                        finalDetails.isPermitted = "NO";
                        finalDetails.adult = "Cancellation Restricted";
                        finalDetails.child = "Cancellation Restricted";
                        finalDetails.infant = "Cancellation Restricted";
                    }
                    // The split is case-sensitive, so only upper-case AND or OR separates clauses,
                    // and the lower-case "or" inside the phrases tested below stays intact.
                    // Example: "Days Is less than or equals to 30 AND Days Is greater than or
                    // equals 15" gives two clauses.
                    string[] Expression = Regex.Split(policy.ConditionInText, "AND|OR");
                    foreach (string value in Expression)
                    {
                        if (value.Contains("Is less than or equals to"))
                        {
                            // The first run of digits in the clause is the day count: "... equals
                            // to 30" gives 30 and OnORAfter becomes "30 Days". A matching clause
                            // with no digits gives an empty match and Convert.ToInt32("") throws.
                            // DepartureDate must also parse with the server culture whenever a
                            // clause matches.
                            int Days = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(value, @"\d+").Value);
                            DateTime DateOnOrafter = Convert.ToDateTime(DepartureDate).AddDays(-Days);
                            finalDetails.OnORAfter = Days + " Days";
                        }
                        if (value.Contains("Is greater than or equals"))
                        {
                            int Days = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(value, @"\d+").Value);
                            DateTime DateOnOrafter = Convert.ToDateTime(DepartureDate).AddDays(-Days);
                            // Greater-than clauses fill OnORBefore, so the example above yields
                            // OnORAfter "30 Days" and OnORBefore "15 Days". When several clauses
                            // of the same kind occur, the last one wins.
                            finalDetails.OnORBefore = Days + " Days";
                        }
                    }
                    // A rule without a recognised clause shows "---" in each missing column
                    // instead of an empty value.
                    if (string.IsNullOrEmpty(finalDetails.OnORAfter))
                        finalDetails.OnORAfter = "---";
                    if (string.IsNullOrEmpty(finalDetails.OnORBefore))
                        finalDetails.OnORBefore = "---";
                    cancellationPolicyFinalData.Add(finalDetails);
                }

                // Date-change rules go through the same steps as cancellation rules and differ
                // only in the restricted text, so a change to one loop usually needs the same
                // change in the other. A null list throws here just as above.
                foreach (B2CPortal.Models.CancellationPolicy.DateChangePolicy policy in reviewResults.DateChangeRulesDetails)
                {
                    DateChangePolicyFinalData finalDetails = new DateChangePolicyFinalData();
                    if (policy.IsPermmited)
                    {
                        finalDetails.isPermitted = "YES";
                        finalDetails.adult = policy.AdultCost;
                        finalDetails.child = policy.ChildCost;
                        finalDetails.infant = policy.InfantCost;

                    }
                    else
                    {
                        finalDetails.isPermitted = "NO";
                        finalDetails.adult = "DateChange Restricted";
                        finalDetails.child = "DateChange Restricted";
                        finalDetails.infant = "DateChange Restricted";
                    }
                    string[] Expression = Regex.Split(policy.ConditionInText, "AND|OR");
                    foreach (string value in Expression)
                    {
                        if (value.Contains("Is less than or equals to"))
                        {
                            int Days = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(value, @"\d+").Value);
                            DateTime DateOnOrafter = Convert.ToDateTime(DepartureDate).AddDays(-Days);
                            finalDetails.OnORAfter = Days + " Days";
                        }
                        if (value.Contains("Is greater than or equals"))
                        {
                            int Days = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(value, @"\d+").Value);
                            DateTime DateOnOrafter = Convert.ToDateTime(DepartureDate).AddDays(-Days);
                            finalDetails.OnORBefore = Days + " Days";
                        }
                    }
                    if (string.IsNullOrEmpty(finalDetails.OnORAfter))
                        finalDetails.OnORAfter = "---";
                    if (string.IsNullOrEmpty(finalDetails.OnORBefore))
                        finalDetails.OnORBefore = "---";
                    dateChangePolicyFinalData.Add(finalDetails);
                }

                // The lists are attached only after every rule has been processed, so an exception
                // part way through leaves this model unused and the Error partial is returned.
                allTypeBookingPolicies.cancellationPolicyFinalData = cancellationPolicyFinalData;
                allTypeBookingPolicies.dateChangePolicyFinalData = dateChangePolicyFinalData;

            }
            catch (Exception e)
            {
                ErrorLog objErrorLog = new ErrorLog();
                objErrorLog.SaveErrorinfo(e, Server.MapPath("~/Error_log/errorlog.txt"));
                return PartialView("Error");
            }

            return PartialView("CancellationDateChangePolicy", allTypeBookingPolicies);
        }

        /// <summary>
        /// Asks the payment-rules endpoint for a list of BookingAmountDueStructure rows and renders
        /// them as a partial view. Arguments pass through unchanged except PackageStartDate, which
        /// Convert.ToDateTime parses with the server culture: a null string becomes
        /// DateTime.MinValue and text it cannot parse throws into the catch.
        /// </summary>
        public ActionResult BookingAmountDueStructure(string packageCategory, string packageType, string PackageStartDate, decimal TotalBookingAmount, string Flag, int IsHybridBooking, decimal TotalFlightCost, int PersonCount)
        {
            PaymentPolicyParameters paymentPolicyParameters = new PaymentPolicyParameters();
            List<BookingAmountDueStructure> bookingAmountDueStructure = new List<BookingAmountDueStructure>();
            try
            {
                using (var client = new HttpClient())
                {
                    paymentPolicyParameters.PackageCategory = packageCategory;
                    paymentPolicyParameters.PackageType = packageType;
                    paymentPolicyParameters.PackageStartDate = Convert.ToDateTime(PackageStartDate);
                    paymentPolicyParameters.TotalBookingAmount = TotalBookingAmount;
                    paymentPolicyParameters.Flag = Flag;
                    paymentPolicyParameters.IsHybridBooking = IsHybridBooking;
                    paymentPolicyParameters.TotalFlightCost = TotalFlightCost;
                    paymentPolicyParameters.PersonCount = PersonCount;
                    client.BaseAddress = new Uri(API_URL + "BookingFareRules/BookingPaymentRules");
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    var objData = JsonConvert.SerializeObject(paymentPolicyParameters);
                    client.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue("text/plain"));
                    HttpContent inputContent = new System.Net.Http.StringContent(objData, UnicodeEncoding.UTF8, "application/json");
                    HttpResponseMessage responseMessage = client.PostAsync(client.BaseAddress, inputContent).Result;
                    // EnsureSuccessStatusCode throws HttpRequestException on a non-success status.
                    // The check below therefore always passes when it is reached, and failed calls
                    // end in the Error partial.
                    responseMessage.EnsureSuccessStatusCode();
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                        dynamic results = JsonConvert.DeserializeObject(responseData);
                        // Parsed with the same two-step approach as in GetReviewPageData; an empty
                        // JSON array gives the partial an empty list.
                        bookingAmountDueStructure = JsonConvert.DeserializeObject<List<BookingAmountDueStructure>>(Convert.ToString(results));
                    }
                }

            }
            catch (Exception e)
            {
                ErrorLog objErrorLog = new ErrorLog();
                objErrorLog.SaveErrorinfo(e, Server.MapPath("~/Error_log/errorlog.txt"));
                return PartialView("Error");
            }

            return PartialView("BookingAmountDueStructure", bookingAmountDueStructure);
        }

        /// <summary>
        /// Builds the full traveller list for an offline booking from the posted form and the
        /// stored search counts, stores it in Session["BookingCenterData"] and redirects to
        /// BookingCenter. Only the lead and, when booking for someone else, the booker carry real
        /// details; every other seat is a placeholder. There is no try/catch, so a missing search
        /// throws at searchParameters.PackageID and [HandleError] shows the Error view when custom
        /// errors are enabled.
        /// </summary>
        [HandleError]
        [HttpPost]
        public ActionResult GoBookingCenterPage(string inlineRadioOptionsPayment)
        {
            SearchParameters searchParameters = TempData["CheckAvailability"] as SearchParameters;
            TempData.Keep();

            BookingParameters bookingParameters = new BookingParameters();
            bookingParameters.packageId = searchParameters.PackageID;
            bookingParameters.FlightID = searchParameters.FlightID;
            // BookingType carries the search Flag, the same value that GetPGData and
            // PaymentRequest branch on.
            bookingParameters.BookingType = searchParameters.Flag;
            bookingParameters.RoomType = searchParameters.RoomSelection;

            // Request[...] searches the query string, form, cookies and server variables in turn.
            // A key that is not found gives null, which is passed on unchanged, so these keys must
            // match the review page's input names.
            string txtFirstName = Request["firstName"];
            string txtLastName = Request["lastName"];
            string txtDOB = Request["DOB"];
            string ddlGender = Request["genderList"];
            string txtEmail = Request["email"];
            string ddlCountryCode = Request["countryCodeList"];
            string txtContactNo = Request["contactNo"];

            string txtLeadFirstName = Request["LeadfirstName"];
            string txtLeadLastName = Request["LeadlastName"];
            string txtLeadDOB = Request["LeadDOB"];
            string ddlLeadGender = Request["LeadgenderList"];
            string txtLeadEmail = Request["Leademail"];
            string ddlLeadCountryCode = Request["LeadcountryCodeList"];
            string txtLeadContactNo = Request["LeadcontactNo"];

            string IsBookingPerson = Request["inlineRadioOptionsTraveler"];

            List<BookingTravelerDetailsParameters> bookingTravelerDetailsParameters = new List<BookingTravelerDetailsParameters>();

            // AdultCount is a local copy, so the decrements below leave the stored search
            // unchanged.
            int AdultCount = searchParameters.AdultCount;

            // mainguest: the lead traveller is also the booking person, so one adult seat is
            // filled by real details. Example: AdultCount 3 gives the lead plus 2 placeholder
            // adults.
            if (IsBookingPerson == "mainguest")
            {
                BookingTravelerDetailsParameters travelerInfo = new BookingTravelerDetailsParameters();
                travelerInfo.Title = "Mr";
                travelerInfo.PassangerType = "Adult";
                travelerInfo.DOB = txtLeadDOB;
                travelerInfo.GivenName = txtLeadFirstName;
                travelerInfo.SurName = txtLeadLastName;
                travelerInfo.Gender = ddlLeadGender;
                travelerInfo.EmailAddress = txtLeadEmail;
                travelerInfo.ContactNoCountryCode = ddlLeadCountryCode;
                travelerInfo.ContactNo = txtLeadContactNo;
                travelerInfo.IsLeadPassenger = 1;
                travelerInfo.IsBookingPerson = true;
                travelerInfo.Nationality = "IN";
                bookingTravelerDetailsParameters.Add(travelerInfo);

                AdultCount -= 1;
            }
            else if (IsBookingPerson == "someoneelse")
            {
                // someoneelse: the lead and the booker are added as separate adult entries. Only
                // the lead has IsLeadPassenger 1, only the booker has IsBookingPerson true, and
                // the booker's DOB is null with Gender fixed to "M".
                BookingTravelerDetailsParameters travelerInfoLead = new BookingTravelerDetailsParameters();
                travelerInfoLead.Title = "Mr";
                travelerInfoLead.PassangerType = "Adult";
                travelerInfoLead.DOB = txtLeadDOB;
                travelerInfoLead.GivenName = txtLeadFirstName;
                travelerInfoLead.SurName = txtLeadLastName;
                travelerInfoLead.Gender = ddlLeadGender;
                travelerInfoLead.EmailAddress = txtLeadEmail;
                travelerInfoLead.ContactNoCountryCode = ddlLeadCountryCode;
                travelerInfoLead.ContactNo = txtLeadContactNo;
                travelerInfoLead.IsLeadPassenger = 1;
                travelerInfoLead.IsBookingPerson = false;
                travelerInfoLead.Nationality = "IN";
                bookingTravelerDetailsParameters.Add(travelerInfoLead);


                BookingTravelerDetailsParameters travelerInfo = new BookingTravelerDetailsParameters();
                travelerInfo.Title = "Mr";
                travelerInfo.PassangerType = "Adult";
                travelerInfo.DOB = null;
                travelerInfo.GivenName = txtFirstName;
                travelerInfo.SurName = txtLastName;
                travelerInfo.Gender = "M";
                travelerInfo.EmailAddress = txtEmail;
                travelerInfo.ContactNoCountryCode = ddlCountryCode;
                travelerInfo.ContactNo = txtContactNo;
                travelerInfo.IsLeadPassenger = 0;
                travelerInfo.IsBookingPerson = true;
                travelerInfo.Nationality = "IN";
                bookingTravelerDetailsParameters.Add(travelerInfo);

                AdultCount -= 1;
            }

            // Remaining adult seats become placeholders named "Not Provided" with "+91" and null
            // contact details. IsBed is 1 for adults and for children with a bed, and 0 for
            // children without one and for infants, as the loops below set it.
            for (int i = 0; i < AdultCount; i++)
            {
                BookingTravelerDetailsParameters travelerInfoAdult = new BookingTravelerDetailsParameters();
                travelerInfoAdult.Title = "Mr";
                travelerInfoAdult.PassangerType = "Adult";
                travelerInfoAdult.DOB = null;
                travelerInfoAdult.GivenName = "Not Provided";
                travelerInfoAdult.SurName = null;
                travelerInfoAdult.Gender = "M";
                travelerInfoAdult.EmailAddress = null;
                travelerInfoAdult.ContactNoCountryCode = "+91";
                travelerInfoAdult.ContactNo = null;
                travelerInfoAdult.IsLeadPassenger = 0;
                travelerInfoAdult.IsBookingPerson = false;
                travelerInfoAdult.Nationality = "IN";
                travelerInfoAdult.IsBed = 1;
                bookingTravelerDetailsParameters.Add(travelerInfoAdult);
            }

            // Children are split by bed status using the two separate counts, so ChildCount itself
            // is not used in this list; children and infants get the title "Master".
            for (int i = 0; i < searchParameters.ChildWithBedCount; i++)
            {
                BookingTravelerDetailsParameters travelerInfoChild = new BookingTravelerDetailsParameters();
                travelerInfoChild.Title = "Master";
                travelerInfoChild.PassangerType = "Child";
                travelerInfoChild.DOB = null;
                travelerInfoChild.GivenName = "Not Provided";
                travelerInfoChild.SurName = null;
                travelerInfoChild.Gender = "M";
                travelerInfoChild.EmailAddress = null;
                travelerInfoChild.ContactNoCountryCode = "+91";
                travelerInfoChild.ContactNo = null;
                travelerInfoChild.IsLeadPassenger = 0;
                travelerInfoChild.IsBookingPerson = false;
                travelerInfoChild.Nationality = "IN";
                travelerInfoChild.IsBed = 1;
                bookingTravelerDetailsParameters.Add(travelerInfoChild);
            }

            for (int i = 0; i < searchParameters.ChildWithOutBedCount; i++)
            {
                BookingTravelerDetailsParameters travelerInfoChild = new BookingTravelerDetailsParameters();
                travelerInfoChild.Title = "Master";
                travelerInfoChild.PassangerType = "Child";
                travelerInfoChild.DOB = null;
                travelerInfoChild.GivenName = "Not Provided";
                travelerInfoChild.SurName = null;
                travelerInfoChild.Gender = "M";
                travelerInfoChild.EmailAddress = null;
                travelerInfoChild.ContactNoCountryCode = "+91";
                travelerInfoChild.ContactNo = null;
                travelerInfoChild.IsLeadPassenger = 0;
                travelerInfoChild.IsBookingPerson = false;
                travelerInfoChild.Nationality = "IN";
                travelerInfoChild.IsBed = 0;
                bookingTravelerDetailsParameters.Add(travelerInfoChild);
            }

            for (int i = 0; i < searchParameters.InfantCount; i++)
            {
                BookingTravelerDetailsParameters travelerInfoInfant = new BookingTravelerDetailsParameters();
                travelerInfoInfant.Title = "Master";
                travelerInfoInfant.PassangerType = "Infant";
                travelerInfoInfant.DOB = null;
                travelerInfoInfant.GivenName = "Not Provided";
                travelerInfoInfant.SurName = null;
                travelerInfoInfant.Gender = "M";
                travelerInfoInfant.EmailAddress = null;
                travelerInfoInfant.ContactNoCountryCode = "+91";
                travelerInfoInfant.ContactNo = null;
                travelerInfoInfant.IsLeadPassenger = 0;
                travelerInfoInfant.IsBookingPerson = false;
                travelerInfoInfant.Nationality = "IN";
                travelerInfoInfant.IsBed = 0;
                bookingTravelerDetailsParameters.Add(travelerInfoInfant);
            }

            // OrderByDescending is a stable sort, so the lead with IsLeadPassenger 1 moves to the
            // front and all others keep the order in which they were added. If no radio value
            // matched, no entry has 1 and the order does not change.
            bookingTravelerDetailsParameters = bookingTravelerDetailsParameters.OrderByDescending(x => x.IsLeadPassenger).ToList();

            bookingParameters.bookingTravelerDetailsParameters = bookingTravelerDetailsParameters;
            // Apart from where the inputs are read from, BookingMode is the only difference
            // between the BookingParameters this action and ConfirmBooking build.
            bookingParameters.BookingMode = "Offline";
            Session["BookingCenterData"] = bookingParameters;
            return RedirectToAction("Index", "BookingCenter");
        }

        /// <summary>
        /// Called after the client-side checkout. It builds the same traveller list as
        /// GoBookingCenterPage from the posted model, creates the booking through
        /// Booking/ConfirmBooking, then records the payment through PaymentRequest. Every path,
        /// exceptions included, stores a BookingSuccess in TempData["ConfirmResponse"] and returns
        /// JSON whose Redirect points to BookingInfo, where the outcome is shown.
        /// </summary>
        [HttpPost]
        public ActionResult ConfirmBooking(TravelerDataOnline travelerDataOnline)
        {
            BookingSuccess bookingSuccess = new BookingSuccess();
            // TransactionStatus shows the catch block how far the flow got. It stays "Booking
            // Failed" until the booking API answers with success, becomes "Booking Complete" just
            // before the payment is recorded, and then takes the payment status.
            string TransactionStatus = "Booking Failed";
            try
            {
                // A missing search throws on the next line before anything is posted, and the
                // catch then reports a failed booking.
                SearchParameters searchParameters = TempData["CheckAvailability"] as SearchParameters;
                TempData.Keep();

                BookingParameters bookingParameters = new BookingParameters();
                bookingParameters.packageId = searchParameters.PackageID;
                bookingParameters.FlightID = searchParameters.FlightID;
                bookingParameters.BookingType = searchParameters.Flag;
                bookingParameters.RoomType = searchParameters.RoomSelection;

                string txtFirstName = travelerDataOnline.FirstName;
                string txtLastName = travelerDataOnline.LastName;
                string txtEmail = travelerDataOnline.Email;
                string ddlCountryCode = travelerDataOnline.CountryCode;
                string txtContactNo = travelerDataOnline.ContactNo;

                string txtLeadFirstName = travelerDataOnline.LeadFirstName;
                string txtLeadLastName = travelerDataOnline.LeadLastName;
                string txtLeadDOB = travelerDataOnline.LeadDOB;
                string ddlLeadGender = travelerDataOnline.LeadGender;
                string txtLeadEmail = travelerDataOnline.LeadEmail;
                string ddlLeadCountryCode = travelerDataOnline.LeadCountryCode;
                string txtLeadContactNo = travelerDataOnline.LeadContactNo;

                string IsBookingPerson = travelerDataOnline.IsBookingPerson;

                // The list below repeats GoBookingCenterPage's rules exactly, so keep the two in
                // step when changing either.
                List<BookingTravelerDetailsParameters> bookingTravelerDetailsParameters = new List<BookingTravelerDetailsParameters>();

                int AdultCount = searchParameters.AdultCount;

                if (IsBookingPerson == "mainguest")
                {
                    BookingTravelerDetailsParameters travelerInfo = new BookingTravelerDetailsParameters();
                    travelerInfo.Title = "Mr";
                    travelerInfo.PassangerType = "Adult";
                    travelerInfo.DOB = txtLeadDOB;
                    travelerInfo.GivenName = txtLeadFirstName;
                    travelerInfo.SurName = txtLeadLastName;
                    travelerInfo.Gender = ddlLeadGender;
                    travelerInfo.EmailAddress = txtLeadEmail;
                    travelerInfo.ContactNoCountryCode = ddlLeadCountryCode;
                    travelerInfo.ContactNo = txtLeadContactNo;
                    travelerInfo.IsLeadPassenger = 1;
                    travelerInfo.IsBookingPerson = true;
                    travelerInfo.Nationality = "IN";
                    bookingTravelerDetailsParameters.Add(travelerInfo);

                    AdultCount -= 1;
                }
                else if (IsBookingPerson == "someoneelse")
                {
                    BookingTravelerDetailsParameters travelerInfoLead = new BookingTravelerDetailsParameters();
                    travelerInfoLead.Title = "Mr";
                    travelerInfoLead.PassangerType = "Adult";
                    travelerInfoLead.DOB = txtLeadDOB;
                    travelerInfoLead.GivenName = txtLeadFirstName;
                    travelerInfoLead.SurName = txtLeadLastName;
                    travelerInfoLead.Gender = ddlLeadGender;
                    travelerInfoLead.EmailAddress = txtLeadEmail;
                    travelerInfoLead.ContactNoCountryCode = ddlLeadCountryCode;
                    travelerInfoLead.ContactNo = txtLeadContactNo;
                    travelerInfoLead.IsLeadPassenger = 1;
                    travelerInfoLead.IsBookingPerson = false;
                    travelerInfoLead.Nationality = "IN";
                    bookingTravelerDetailsParameters.Add(travelerInfoLead);


                    BookingTravelerDetailsParameters travelerInfo = new BookingTravelerDetailsParameters();
                    travelerInfo.Title = "Mr";
                    travelerInfo.PassangerType = "Adult";
                    travelerInfo.DOB = null;
                    travelerInfo.GivenName = txtFirstName;
                    travelerInfo.SurName = txtLastName;
                    travelerInfo.Gender = "M";
                    travelerInfo.EmailAddress = txtEmail;
                    travelerInfo.ContactNoCountryCode = ddlCountryCode;
                    travelerInfo.ContactNo = txtContactNo;
                    travelerInfo.IsLeadPassenger = 0;
                    travelerInfo.IsBookingPerson = true;
                    travelerInfo.Nationality = "IN";
                    bookingTravelerDetailsParameters.Add(travelerInfo);

                    AdultCount -= 1;
                }

                for (int i = 0; i < AdultCount; i++)
                {
                    BookingTravelerDetailsParameters travelerInfoAdult = new BookingTravelerDetailsParameters();
                    travelerInfoAdult.Title = "Mr";
                    travelerInfoAdult.PassangerType = "Adult";
                    travelerInfoAdult.DOB = null;
                    travelerInfoAdult.GivenName = "Not Provided";
                    travelerInfoAdult.SurName = null;
                    travelerInfoAdult.Gender = "M";
                    travelerInfoAdult.EmailAddress = null;
                    travelerInfoAdult.ContactNoCountryCode = "+91";
                    travelerInfoAdult.ContactNo = null;
                    travelerInfoAdult.IsLeadPassenger = 0;
                    travelerInfoAdult.IsBookingPerson = false;
                    travelerInfoAdult.Nationality = "IN";
                    travelerInfoAdult.IsBed = 1;
                    bookingTravelerDetailsParameters.Add(travelerInfoAdult);
                }

                for (int i = 0; i < searchParameters.ChildWithBedCount; i++)
                {
                    BookingTravelerDetailsParameters travelerInfoChild = new BookingTravelerDetailsParameters();
                    travelerInfoChild.Title = "Master";
                    travelerInfoChild.PassangerType = "Child";
                    travelerInfoChild.DOB = null;
                    travelerInfoChild.GivenName = "Not Provided";
                    travelerInfoChild.SurName = null;
                    travelerInfoChild.Gender = "M";
                    travelerInfoChild.EmailAddress = null;
                    travelerInfoChild.ContactNoCountryCode = "+91";
                    travelerInfoChild.ContactNo = null;
                    travelerInfoChild.IsLeadPassenger = 0;
                    travelerInfoChild.IsBookingPerson = false;
                    travelerInfoChild.Nationality = "IN";
                    travelerInfoChild.IsBed = 1;
                    bookingTravelerDetailsParameters.Add(travelerInfoChild);
                }

                for (int i = 0; i < searchParameters.ChildWithOutBedCount; i++)
                {
                    BookingTravelerDetailsParameters travelerInfoChild = new BookingTravelerDetailsParameters();
                    travelerInfoChild.Title = "Master";
                    travelerInfoChild.PassangerType = "Child";
                    travelerInfoChild.DOB = null;
                    travelerInfoChild.GivenName = "Not Provided";
                    travelerInfoChild.SurName = null;
                    travelerInfoChild.Gender = "M";
                    travelerInfoChild.EmailAddress = null;
                    travelerInfoChild.ContactNoCountryCode = "+91";
                    travelerInfoChild.ContactNo = null;
                    travelerInfoChild.IsLeadPassenger = 0;
                    travelerInfoChild.IsBookingPerson = false;
                    travelerInfoChild.Nationality = "IN";
                    travelerInfoChild.IsBed = 0;
                    bookingTravelerDetailsParameters.Add(travelerInfoChild);
                }

                for (int i = 0; i < searchParameters.InfantCount; i++)
                {
                    BookingTravelerDetailsParameters travelerInfoInfant = new BookingTravelerDetailsParameters();
                    travelerInfoInfant.Title = "Master";
                    travelerInfoInfant.PassangerType = "Infant";
                    travelerInfoInfant.DOB = null;
                    travelerInfoInfant.GivenName = "Not Provided";
                    travelerInfoInfant.SurName = null;
                    travelerInfoInfant.Gender = "M";
                    travelerInfoInfant.EmailAddress = null;
                    travelerInfoInfant.ContactNoCountryCode = "+91";
                    travelerInfoInfant.ContactNo = null;
                    travelerInfoInfant.IsLeadPassenger = 0;
                    travelerInfoInfant.IsBookingPerson = false;
                    travelerInfoInfant.Nationality = "IN";
                    travelerInfoInfant.IsBed = 0;
                    bookingTravelerDetailsParameters.Add(travelerInfoInfant);
                }

                bookingTravelerDetailsParameters = bookingTravelerDetailsParameters.OrderByDescending(x => x.IsLeadPassenger).ToList();

                bookingParameters.bookingTravelerDetailsParameters = bookingTravelerDetailsParameters;
                bookingParameters.BookingMode = "Online";
                // The list goes into Session before the API call, under the key
                // GoBookingCenterPage also writes, so it is there whatever the booking outcome.
                Session["BookingCenterData"] = bookingParameters;

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue("text/plain"));
                    // The whole BookingParameters object, traveller list included, is the request
                    // body.
                    var objData = JsonConvert.SerializeObject(bookingParameters);
                    HttpContent inputContent = new System.Net.Http.StringContent(objData, UnicodeEncoding.UTF8, "application/json");
                    HttpResponseMessage responseMessage = client.PostAsync(API_URL + "Booking/ConfirmBooking", inputContent).Result;

                    // The lead summary is filled before the booking status is checked, so name,
                    // email and contact appear even for a failed booking. When no traveller has
                    // IsLeadPassenger 1, FirstOrDefault returns null and the next line throws into
                    // the catch with TransactionStatus still "Booking Failed".
                    BookingTravelerDetailsParameters LeadTravelerDetails = bookingParameters.bookingTravelerDetailsParameters.Where(x => x.IsLeadPassenger == 1).FirstOrDefault();
                    bookingSuccess.LeadTravelerName = LeadTravelerDetails.GivenName + " " + LeadTravelerDetails.SurName;
                    bookingSuccess.LeadTravelerEmail = LeadTravelerDetails.EmailAddress;
                    // Country code and number are joined with no separator: "+91" and "12345" give
                    // "+9112345".
                    bookingSuccess.LeadTravelerContactNo = LeadTravelerDetails.ContactNoCountryCode + LeadTravelerDetails.ContactNo;
                    BookingResponse data = new BookingResponse();
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        TransactionStatus = "Booking Complete";
                        var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                        dynamic results = JsonConvert.DeserializeObject(responseData);
                        data = JsonConvert.DeserializeObject<BookingResponse>(Convert.ToString(results));
                        // The new booking id replaces the posted BookingID so that PaymentRequest
                        // records the payment against it as TransactionID. The amount passed along
                        // is the one the booking API returned, not a client value.
                        travelerDataOnline.BookingID = data.BookingId;
                        bookingSuccess.BookingID = data.BookingId;
                        PaymentResponse paymentResponse = PaymentRequest(travelerDataOnline,data.BookingAmount);
                        TransactionStatus = paymentResponse.PaymentStatus;
                        bookingSuccess.paymentResponse = paymentResponse;
                        // Only "Success" and "Failed" set a message and status; any other payment
                        // status leaves both unset in the BookingSuccess that BookingInfo
                        // receives.
                        if (paymentResponse.PaymentStatus == "Success")
                        {
                            bookingSuccess.Message = "Booking Successful with ID : " + bookingSuccess.BookingID;
                            bookingSuccess.BookingStatus = "Success";
                        }
                        else if (paymentResponse.PaymentStatus == "Failed")
                        {
                            bookingSuccess.Message = "Booking with ID : " + bookingSuccess.BookingID + " made in request mode but payment is Failed";
                            bookingSuccess.BookingStatus = "Partial Success";
                        }

                        TempData["ConfirmResponse"] = bookingSuccess;
                        TempData.Keep();
                        // Both branches return the same redirect; BookingInfo gets the outcome
                        // from TempData["ConfirmResponse"], not from the URL.
                        if (paymentResponse.PaymentStatus == "Failed")
                        {
                            return Json(new { Redirect = Url.Action("BookingInfo", "BookingInfo") }, JsonRequestBehavior.AllowGet);
                        }
                        else
                        {
                            return Json(new { Redirect = Url.Action("BookingInfo", "BookingInfo") }, JsonRequestBehavior.AllowGet);
                        }
                    }
                    else
                    {
                        // A non-success booking reply skips PaymentRequest, so no payment record
                        // is posted and BookingID keeps its default value.
                        bookingSuccess.BookingStatus = "Failed";
                        bookingSuccess.Message = "Booking Failed but Online Payment is done.";

                        TempData["ConfirmResponse"] = bookingSuccess;
                        TempData.Keep();
                        return Json(new { Redirect = Url.Action("BookingInfo", "BookingInfo") }, JsonRequestBehavior.AllowGet);
                    }
                }
            }
            catch (Exception e)
            {
                // The summary is rebuilt from the posted lead fields because the exception may
                // come before they were copied. With "Booking Failed" the result is marked Failed.
                // With "Booking Complete", meaning PaymentRequest threw, neither branch applies
                // and only the booking id and lead details are reported.
                bookingSuccess.LeadTravelerName = travelerDataOnline.LeadFirstName + " " + travelerDataOnline.LeadLastName;
                bookingSuccess.LeadTravelerEmail = travelerDataOnline.LeadEmail;

                if (TransactionStatus == "Failed")
                {
                    bookingSuccess.paymentResponse.PaymentStatus = "Failed";
                }

                if (TransactionStatus == "Booking Failed")
                {
                    bookingSuccess.BookingStatus = "Failed";
                    bookingSuccess.Message = "Booking Failed but Online Payment is done.";
                }

                TempData["ConfirmResponse"] = bookingSuccess;
                TempData.Keep();
                // AllowGet permits a JSON result on GET, although [HttpPost] already limits this
                // action to POST.
                return Json(new { Redirect = Url.Action("BookingInfo", "BookingInfo") }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Creates a gateway order for the amount due on the review page and returns what the
        /// checkout needs. Flag "P" charges the room price plus TotalFlightCost, "L" charges the
        /// room price only, and any other flag leaves the amount at 0. Example: RoomPrice 12000.50
        /// plus TotalFlightCost 8000 gives 20000.50, sent as 2000050.
        /// </summary>
        public B2CPortal.Models.PaymentGetwayData GetPGData(PackageReviewInfo packageReviewInfo)
        {
            B2CPortal.Models.PaymentGetwayData paymentGetwayData = new B2CPortal.Models.PaymentGetwayData();
            var input = new Dictionary<string, object>();
            decimal AmountToBePaid = 0;
            if (packageReviewInfo.reviewPackageData.Flag == "P")
            {
                AmountToBePaid = packageReviewInfo.PackageRoomPrice.RoomPrice + packageReviewInfo.flightDetails.TotalFlightCost;
            }
            else if (packageReviewInfo.reviewPackageData.Flag == "L")
            {
                AmountToBePaid = packageReviewInfo.PackageRoomPrice.RoomPrice;
            }

            // The gateway takes amounts in the smallest currency unit, so the rupee amount is
            // multiplied by 100 and converted to a whole number. IsPaymentVerified later repeats
            // this conversion on the booking API's amount and requires the two results to be
            // equal.
            input.Add("amount", Convert.ToInt64(AmountToBePaid * 100)); // this amount should be same as transaction amount
            input.Add("currency", "INR");
            input.Add("receipt", "12121");
            // payment_capture 1 asks the gateway to capture payments on this order automatically,
            // without a separate capture call.
            input.Add("payment_capture", 1);

            // IsPaymentVerified reads PG_Secret again from the same setting, so order creation and
            // signature checking always use one configured secret.
            string key = ConfigurationManager.AppSettings["PG_Key"];
            string secret = ConfigurationManager.AppSettings["PG_Secret"];
            string PG_OrderID = "";

            Razorpay.Api.RazorpayClient client = new Razorpay.Api.RazorpayClient(key, secret);
            // This sets the TLS version for the whole process, not only for this client, before
            // the order request is sent.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            Razorpay.Api.Order order = client.Order.Create(input);
            // The order id returned by the gateway is passed to the checkout, and
            // IsPaymentVerified later expects to see it echoed back in Razorpay_order_id.
            PG_OrderID = order["id"].ToString();


            paymentGetwayData.PG_Key = key;
            paymentGetwayData.PG_Secret = secret;
            paymentGetwayData.PG_OrderID = PG_OrderID;
            paymentGetwayData.BookingAmountPG = Convert.ToInt64(AmountToBePaid * 100);
            // BookingAmountPG keeps the smallest-unit value that IsPaymentVerified compares
            // against. BookingAmountApp is the amount rounded to a whole rupee by Convert.ToInt64,
            // which rounds halves to even, so 20000.50 becomes 20000 while 20001.50 becomes 20002.
            paymentGetwayData.BookingAmountApp = Convert.ToInt64(AmountToBePaid);

            return paymentGetwayData;
        }

        /// <summary>
        /// Posts a payment record for a booking to BookingPayments/PaymentRequest and returns what
        /// was recorded. The client's status is accepted only after IsPaymentVerified: success
        /// sends status id 1 with the gateway ids, and anything else sends 7 without them. The
        /// returned PaymentStatus is the status after that check, whether or not the API call
        /// succeeds.
        /// </summary>
        public PaymentResponse PaymentRequest(TravelerDataOnline travelerDataOnline, decimal BookingAmount)
        {
            // The stored search is read only for its Flag; a missing search throws into
            // ConfirmBooking's catch.
            SearchParameters searchParameters = TempData["CheckAvailability"] as SearchParameters;
            TempData.Keep();

            PaymentRequest paymentRequest = new PaymentRequest();
            PaymentResponse paymentResponse = new PaymentResponse();
            string CallResponse = "";

            paymentRequest.TransactionID = travelerDataOnline.BookingID;
            paymentRequest.Amount = BookingAmount;
            paymentRequest.PayeeName = travelerDataOnline.LeadFirstName + ' ' + travelerDataOnline.LeadLastName;
            paymentRequest.PaymentDate = DateTime.Now;
            paymentRequest.CreatedByUserID = 1040;
            // Flag "P" records the payment as "Ticket" and every other flag as "Package".
            if (searchParameters.Flag == "P")
            {
                paymentRequest.PaymentFor = "Ticket";
            }
            else
            {
                paymentRequest.PaymentFor = "Package";
            }
            paymentRequest.PaymentMethodID = 7;
            // The checkout's "Success" counts only for this review's order and amount, signed by the gateway.
            if (travelerDataOnline.PaymentStatus == "Success" && !IsPaymentVerified(travelerDataOnline, BookingAmount))
            {
                // After this downgrade, every later step, including the returned PaymentStatus and
                // ConfirmBooking's message, sees "Failed".
                travelerDataOnline.PaymentStatus = "Failed";
            }
            if (travelerDataOnline.PaymentStatus == "Success")
            {
                paymentRequest.PaymentStatusID = 1;
                paymentRequest.PGOrderID = travelerDataOnline.Razorpay_order_id;
                paymentRequest.PGPaymentID = travelerDataOnline.Razorpay_payment_id;
            }
            else
            {
                paymentRequest.PaymentStatusID = 7;
            }

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(
                   new MediaTypeWithQualityHeaderValue("text/plain"));
                var objData = JsonConvert.SerializeObject(paymentRequest);
                HttpContent inputContent = new System.Net.Http.StringContent(objData, UnicodeEncoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = client.PostAsync(API_URL + "BookingPayments/PaymentRequest", inputContent).Result;
                // On success the body is read as text and converted to an integer PaymentID; a
                // non-numeric body throws into ConfirmBooking's catch. On failure PaymentID, the
                // gateway ids and the amount stay unset in the response.
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                    dynamic results = JsonConvert.DeserializeObject(responseData);
                    CallResponse = JsonConvert.DeserializeObject<string>(Convert.ToString(results));

                    BookingSuccess bookingSuccess = new BookingSuccess();
                    bookingSuccess.BookingID = travelerDataOnline.BookingID;
                    bookingSuccess.LeadTravelerName = travelerDataOnline.LeadFirstName + ' ' + travelerDataOnline.LeadLastName;
                    bookingSuccess.LeadTravelerEmail = travelerDataOnline.LeadEmail;
                    bookingSuccess.LeadTravelerContactNo = travelerDataOnline.LeadContactNo;
                    paymentResponse.PaymentID = Convert.ToInt32(CallResponse);
                    paymentResponse.PGPaymentID = paymentRequest.PGPaymentID;
                    paymentResponse.PGOrderID = paymentRequest.PGOrderID;
                    paymentResponse.PaymentAmount = paymentRequest.Amount;
                    paymentResponse.PaymentStatus = travelerDataOnline.PaymentStatus;
                }
                else
                {
                    paymentResponse.PaymentStatus = travelerDataOnline.PaymentStatus;
                }
                return paymentResponse;
            }
        }

        // The gateway signs "order id|payment id" with the secret (HMAC-SHA256, in hex).
        private bool IsPaymentVerified(TravelerDataOnline travelerDataOnline, decimal BookingAmount)
        {
            // The expected order id and amount come from the review model that Index stored in
            // Session, so verification needs that entry in the same session. Without it the cast
            // gives null and the property access throws into ConfirmBooking's catch.
            B2CPortal.Models.PaymentGetwayData paymentGetwayData = (Session["ReviewData"] as PackageReviewInfo).PaymentGetwayData;
            string secret = ConfigurationManager.AppSettings["PG_Secret"];
            using (var hmac = new System.Security.Cryptography.HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(travelerDataOnline.Razorpay_order_id + "|" + travelerDataOnline.Razorpay_payment_id));
                // BitConverter writes bytes as upper-case hex pairs separated by dashes, such as
                // "0A-FF". Removing the dashes and lower-casing gives "0aff", the form in which
                // the posted signature is compared.
                string signature = BitConverter.ToString(hash).Replace("-", "").ToLower();
                // All three must hold: the echoed order id equals the order from GetPGData, the
                // amount in the smallest unit equals BookingAmountPG, and the computed signature
                // matches exactly, case included. Example: BookingAmount 20000.50 becomes 2000050,
                // which must equal the stored value.
                return travelerDataOnline.Razorpay_order_id == paymentGetwayData.PG_OrderID
                    && Convert.ToInt64(BookingAmount * 100) == paymentGetwayData.BookingAmountPG
                    && signature == travelerDataOnline.Razorpay_signature;
            }
        }


        /// <summary>
        /// Records the search behind a review visit with the backend before any traveller details
        /// exist. Null text and collection values are sent as empty strings, collections are
        /// comma-joined and the start date is reformatted. The response is read but not used, so a
        /// non-success status passes silently, while an exception goes to Index's catch.
        /// </summary>
        public void SaveLeadTravellerData(SearchParameters searchParameters)
        {
            // UserHostAddress is the address of the direct connection, which can be a proxy rather
            // than the user's machine.
            string ipaddress = Request.UserHostAddress;
            LeadTravellerInfo leadTraveller = new LeadTravellerInfo();

            // PackageCategories is sent as it is, while the collection-valued fields below are
            // joined with commas, so two package types a and b are sent as "a,b".
            if (searchParameters.PackageCategories != null)
            {
                leadTraveller.PackageCategories = searchParameters.PackageCategories;
            }
            else
            {
                leadTraveller.PackageCategories = "";
            }
            if (searchParameters.PackageTypes != null)
            {
                leadTraveller.PackageTypes = string.Join(",", searchParameters.PackageTypes);
            }
            else
            {
                leadTraveller.PackageTypes = "";
            }
            leadTraveller.IncludeFlights = searchParameters.IncludeFlights;
            if (searchParameters.DepartureCity != null)
            {
                leadTraveller.DepartureCity = searchParameters.DepartureCity;
            }
            else
            {
                leadTraveller.DepartureCity = "";
            }
            leadTraveller.AdultCount = searchParameters.AdultCount;
            leadTraveller.ChildCount = searchParameters.ChildCount;
            leadTraveller.InfantCount = searchParameters.InfantCount;
            if (searchParameters.ChildWithBedAge != null)
            {
                leadTraveller.ChildWithBedAge = string.Join(",", searchParameters.ChildWithBedAge);
            }
            else
            {
                leadTraveller.ChildWithBedAge = "";
            }
            if (searchParameters.ChildWithoutBedAge != null)
            {
                leadTraveller.ChildWithoutBedAge = string.Join(",", searchParameters.ChildWithoutBedAge);
            }
            else
            {
                leadTraveller.ChildWithoutBedAge = "";
            }
            leadTraveller.ChildWithBedCount = searchParameters.ChildWithBedCount;
            leadTraveller.ChildWithOutBedCount = searchParameters.ChildWithOutBedCount;
            if (searchParameters.PackageStartDate != null)
            {
                // In a custom format, "/" stands for the current culture's date separator, so the
                // text sent uses that culture's separator and not always a slash.
                leadTraveller.PackageStartDate = Convert.ToDateTime(searchParameters.PackageStartDate).ToString("dd/MM/yyyy");
            }
            else
            {
                leadTraveller.PackageStartDate = "";
            }
            leadTraveller.PackageID = searchParameters.PackageID;
            leadTraveller.FlightID = searchParameters.FlightID;
            if (searchParameters.AllChildAgeValue != null)
            {
                leadTraveller.AllChildAgeValue = string.Join(",", searchParameters.AllChildAgeValue);
            }
            else
            {
                leadTraveller.AllChildAgeValue = "";
            }
            if (searchParameters.AllChildBedStatus != null)
            {
                leadTraveller.AllChildBedStatus = string.Join(",", searchParameters.AllChildBedStatus);
            }
            else
            {
                leadTraveller.AllChildBedStatus = "";
            }
            if (searchParameters.ChildAgeAndBedData != null)
            {
                leadTraveller.ChildAgeAndBedData = string.Join(",", searchParameters.ChildAgeAndBedData);
            }
            else
            {
                leadTraveller.ChildAgeAndBedData = "";
            }
            if (searchParameters.Flag != null)
            {
                leadTraveller.Flag = searchParameters.Flag;
            }
            else
            {
                leadTraveller.Flag = "";
            }
            if (searchParameters.RoomSelection != null)
            {
                leadTraveller.RoomSelection = searchParameters.RoomSelection;
            }
            else
            {
                leadTraveller.RoomSelection = "";
            }
            // Personal fields are sent as empty strings, so this record carries only the search
            // and the caller's address.
            leadTraveller.FirstName = "";
            leadTraveller.LastName = "";
            leadTraveller.Email = "";
            leadTraveller.CountryCode = "";
            leadTraveller.ContactNo = "";
            leadTraveller.DOB = "";
            leadTraveller.Gender = "";
            leadTraveller.IpAddress = ipaddress;

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                client.DefaultRequestHeaders.Add("API_USER", API_USER);
                client.DefaultRequestHeaders.Accept.Add(
                   new MediaTypeWithQualityHeaderValue("text/plain"));
                var objData = JsonConvert.SerializeObject(leadTraveller);
                HttpContent inputContent = new System.Net.Http.StringContent(objData, UnicodeEncoding.UTF8, "application/json");
                HttpResponseMessage responseMessage = client.PostAsync(API_URL + "ReviewBooking/SaveLeadTraveler", inputContent).Result;
                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                    // The reply is deserialized but nothing reads it, so the method works the same
                    // whatever the endpoint answers.
                    dynamic results = JsonConvert.DeserializeObject(responseData);
                }
            }
        }

    }
}
