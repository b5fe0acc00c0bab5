/*
 * Plain data carriers for booking: booking centre listings with map coordinates, the parameters
 * for a package booking, the booking result, and payment request and response records.
 * BookingParameters is the root of the booking flow. It names the package, flight, booking type,
 * room type and centre, and carries one BookingTravelerDetailsParameters per traveller. It can
 * also hold a BookingSuccess, which in turn can hold a PaymentResponse. None of these classes has
 * behaviour or validation, so any property stays null or zero unless the code that fills it sets a
 * value.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.Models.BookingCenter
{
    public class BookingCenterDetails 
    {
        public int BookingCenterID { get; set; }
        public string Name { get; set; }
        public string ContactNumber { get; set; }
        public string AgentName { get; set; }
        public string EmailAddress { get; set; }
        public string OfficeAddress { get; set; }
        public string CityName { get; set; }
        /// <summary>
        /// Coordinates are kept as strings, so they must be parsed before any numeric use.
        /// MarkerLatlong holds the same lat and lng pair.
        /// </summary>
        public string lat { get; set; }
        public string lng { get; set; }
    }

    public class BookingCenterList
    {
        public List<BookingCenterDetails> BookingCenterDetails { get; set; }
        /// <summary>
        /// Marker is a single string beside the list, not a collection of MarkerLatlong objects,
        /// and its content is set wherever the list is built.
        /// </summary>
        public string Marker { get; set; }
    }

    public class BookingParameters
    {
        public long packageId { get; set; }
        public long FlightID { get; set; }
        public string BookingType { get; set; }
        public string RoomType { get; set; }
        public int BookingCenterID { get; set; }
        public string BookingMode { get; set; }

        public List<BookingTravelerDetailsParameters> bookingTravelerDetailsParameters { get; set; }
        public BookingSuccess BookingSuccess { get; set; }

    }

    public class BookingSuccess
    {
        public long BookingID { get; set; }
        public string LeadTravelerName { get; set; }
        public string LeadTravelerEmail { get; set; }
        public string LeadTravelerContactNo{ get; set; }
        public string BookingStatus { get; set; }
        public string Message { get; set; }
        public PaymentResponse paymentResponse { get; set; }

    }
    
    public class MarkerLatlong
    {
        public string Name { get; set; }
        public string lat { get; set; }
        public string lng { get; set; }
    }

    public class PaymentRequest
    {
        public long TransactionID { get; set; }
        public decimal Amount { get; set; }
        public string PayeeName { get; set; }
        public int PaymentMethodID { get; set; }
        public int PaymentStatusID { get; set; }
        public string PaymentFor { get; set; }
        /// <summary>
        /// This id is nullable, so a payment can be recorded without a creating user. The other
        /// numeric ids here fall back to 0 instead.
        /// </summary>
        public int? CreatedByUserID { get; set; }
        public DateTime PaymentDate { get; set; }
        public string Remarks { get; set; }
        public string PGPaymentID { get; set; }
        public string PGOrderID { get; set; }
    }

    public class PaymentResponse
    {
        public int PaymentID { get; set; }
        public string PGPaymentID { get; set; }
        public string PGOrderID { get; set; }
        public string PaymentStatus { get; set; }
        public decimal PaymentAmount { get; set; }
    }

    public class BookingTravelerDetailsParameters
    {
        public string Title { get; set; }
        public string PassangerType { get; set; }
        public string DOB { get; set; }
        public string GivenName { get; set; }
        public string SurName { get; set; }
        public string Gender { get; set; }
        public string EmailAddress { get; set; }
        public string ContactNoCountryCode { get; set; }
        public string ContactNo { get; set; }
        /// <summary>
        /// IsLeadPassenger is an int flag while IsBookingPerson is a bool, so the two are set and
        /// tested in different ways.
        /// </summary>
        public int IsLeadPassenger { get; set; }
        public bool IsBookingPerson { get; set; }
        public string Nationality { get; set; }
        public int IsBed { get; set; }
    }
}
