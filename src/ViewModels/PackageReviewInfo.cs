/*
 * Defines the package review model and two helper types. PackageReviewInfo combines the reviewed
 * package summary, its hotel stays, one flight, the chosen room price, a country code list and
 * gateway data. CountryCode is an ID and text pair.
 */
using B2CPortal.Models;
using B2CPortal.Models.PackageDetails;
using B2CPortal.Models.ReviewBooking;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.ViewModels
{
    public class PackageReviewInfo
    {
        public ReviewPackageData reviewPackageData {get;set;}

        public List<HotelStaysDetails> hotelStaysDetails{ get; set; }

        public FlightDetails flightDetails { get; set; }

        public PackagesRoomData PackageRoomPrice { get; set; }
        public List<CountryCode> CountryCodeList { get; set; }

        public PaymentGetwayData PaymentGetwayData { get; set; }
    }
    /// <summary>
    /// Holds the priced room for the review. RoomPrice is one decimal, while each BreakdownPrice
    /// row keeps its amounts as strings.
    /// </summary>
    public class PackagesRoomData
    {
        public long PackageId { get; set; }
        public decimal RoomPrice { get; set; }
        public string Room { get; set; }
        public long FlightId { get; set; }
        public string RoomSection { get; set; }
        public string FareCurrency { get; set; }
        public List<BreakdownPrice> breakdownPrice { get; set; }
    }
    public class CountryCode
    {
        public int ID { get; set; }
        public string Text { get; set; }
    }
}
