/*
 * Collects a package list, one hotel details block, a flight list, room price rows as
 * PackagesForSort, and ListOfDefaultData with its lookup lists and search parameters.
 */
using B2CPortal.Models.Home;
using B2CPortal.Models.PackageDetails;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.ViewModels
{
    public class PackageDetailsData
    {
        public List<PackageDetails> PackageDetailsList { get; set; }
        public HotelDetails HotelDetails { get; set; }
        public List<FlightDetails> FlightDetailsList { get; set; }
        public List<PackagesForSort> PackageRoomPrice { get; set; }
        public ListOfDefaultData listOfDefaultData { get; set; }

    }
}
