/*
 * Holds one hotel stay linked to a package by PackageId: check-in and check-out, hotel name,
 * rating and image, day and night counts, area, city, geolocation text, and a single decimal
 * distance. HotelStaysDetails, by contrast, has two distance fields.
 */
using System;
using System.Web;

namespace B2CPortal.Models.SearchData
{
    public class PackageHotelDetails
    {
        public long PackageId { get; set; }
        public long ID { get; set; }
        public DateTime CheckIn { get; set; }
        public DateTime CheckOut { get; set; }
        public string HotelName { get; set; }
        public decimal StarRating { get; set; }
        public string HotelImg { get; set; }
        public Int32 HotelDays { get; set; }
        public Int32 HotelNights { get; set; }
        public string AreaDetails { get; set; }
        public string City { get; set; }
        public string GeoLocation { get; set; }
        public decimal DistanceFrom { get; set; }
    }
}
