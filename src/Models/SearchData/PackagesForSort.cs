/*
 * Holds one search-result row for a package: type and category names, room price and flight fare
 * as separate values, room, flight ID, highlights, day and night counts, airline text and
 * currency, with the package's hotel stays attached. Models.PackageDetails.PackagesForSort has the
 * same name but different fields.
 */
using B2CPortal.Models.Home;
using System;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.Models.SearchData
{
    public class PackagesForSort
    {
        public string PackageType { get; set; }
        public string PackageCategory { get; set; }
        public long PackageId { get; set; }
        public decimal RoomLowestPrice { get; set; }
        public decimal FlightFare { get; set; }
        public string Room { get; set; }
        public long FlightId { get; set; }
        public string Highlights { get; set; }
        public Int32 TotalDays { get; set; }
        public Int32 TotalNights { get; set; }
        public string Airlines { get; set; }
        public string FareCurrency { get; set; }

        public List<PackageHotelDetails> PackageHotelStayDetails { get; set;}
    }
}
