/*
 * Builds the booking outcome page from what the confirming action left in TempData and the review
 * data in session, and works out what is still owed.
 */
using B2CPortal.Common;
using B2CPortal.Models.BookingCenter;
using B2CPortal.ViewModels;
using System;
using System.Web.Mvc;

namespace B2CPortal.Controllers
{
    public class BookingInfoController : Controller
    {
        // The page that ReviewBooking/ConfirmBooking and BookingCenter/ConfirmBooking send the customer to.
        public ActionResult BookingInfo()
        {
            try
            {
                BookingInfoData bookingInfoData = new BookingInfoData();
                // TempData is cleared once read, so reloading the page leaves BookingSuccess null,
                // and reading its payment then throws into the Error view.
                bookingInfoData.BookingSuccess = TempData["ConfirmResponse"] as BookingSuccess;
                bookingInfoData.BookingCenterInfo = TempData["BookingCenterInfo"] as BookingCenterDetails;
                bookingInfoData.packageReviewInfo = Session["ReviewData"] as PackageReviewInfo;
                bookingInfoData.paymentGetwayData = bookingInfoData.packageReviewInfo.PaymentGetwayData;
                PaymentResponse payment = bookingInfoData.BookingSuccess.paymentResponse;
                if (payment != null && payment.PaymentStatus == "Success")
                {
                    bookingInfoData.AmountPaid = payment.PaymentAmount;
                }
                // Only a successful payment sets AmountPaid, so after a failed payment on a
                // 108,000 booking the whole 108,000 shows as due.
                bookingInfoData.AmountDue = bookingInfoData.paymentGetwayData.BookingAmountApp - bookingInfoData.AmountPaid;
                return View(bookingInfoData);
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
