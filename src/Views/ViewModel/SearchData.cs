/*
 * Bundles home data, search parameters, sortable package rows, hotel details, and lists of
 * FlightSearchData and HotelSearchData, two types that have no members.
 */
using B2CPortal.Models.Home;
using B2CPortal.Models.SearchData;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.Views.ViewModel
{
    public class SearchData
    {
        public HomeModal homeModal { get; set; }
        public SearchParameters searchParameters { get; set; }
        public List<PackagesForSort> packagesForSort { get; set; }
        public List<PackageHotelDetails> packageHotelDetailsList{ get; set; }
        public List<FlightSearchData> flightSearchData { get; set; }
        public List<HotelSearchData> hotelSearchData { get; set; }
    }
}
