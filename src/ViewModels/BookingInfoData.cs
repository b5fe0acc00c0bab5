/*
 * Gathers the package review info, payment gateway data, booking success result, booking center
 * details, and decimal amounts due and paid in one object.
 */
using B2CPortal.Models;
using B2CPortal.Models.BookingCenter;
using System.Web;

namespace B2CPortal.ViewModels
{
    public class BookingInfoData
    {
        public PackageReviewInfo packageReviewInfo { get; set; }
        public PaymentGetwayData paymentGetwayData { get; set; }
        public BookingSuccess BookingSuccess { get; set; }
        public decimal AmountDue { get; set; }
        public decimal AmountPaid { get; set; }
        public BookingCenterDetails BookingCenterInfo { get; set; }
    }
}
