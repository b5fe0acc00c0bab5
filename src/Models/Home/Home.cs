/*
 * Models for home-page and search data. HomeModal bundles lists of categories, types, departure
 * and destination cities, packages and hotels. SearchParameters carries a package search and
 * SearchCalendarParameters carries a date-range calendar search, holding the submitted values
 * mostly as strings and string arrays.
 */
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.Models.Home
{
    public class HomeModal
    {
        public List<PackageCategory> PackageCategoryList { get; set; }
        public List<PackageType> PackageTypeList { get; set; }
        public List<DepartureCity> DepartureCityList { get; set; }
        public List<DestinationCity> DestinationCityList { get; set; }
        public List<DailyUmrahPackageList> DailyUmrahPackageList { get; set; }
        public List<HotelCityNameList> HotelCityNameList { get; set; }
        public List<HomeHotelDetails> HomeHotelDetails { get; set; }

    }

    public class HotelCityNameList
    {
        public int CityID { get; set; }
        public string CityName { get; set; }
        public string IATACode { get; set; }
    }

    public class PackageCategory
    {
        public int ID { get; set; }
        public string NameEN { get; set; }
    }

    public class PackageType
    {
        public int ID { get; set; }
        public string NameEN { get; set; }
    }

    /// <summary>
    /// Identifies a package by PackageID together with a free-text RequestType, and
    /// PackageDetailsData carries one of these.
    /// </summary>
    public class RequestParam
    {
        public long PackageID { get; set; }
        public string RequestType { get; set; }
    }
    
    public class SearchParameters
    {
        public string PackageCategories { get; set; }
        /// <summary>
        /// PackageTypes is an array that allows several types, while PackageCategories is a single
        /// string.
        /// </summary>
        public string[] PackageTypes { get; set; }
        public int IncludeFlights { get; set; }
        public string DepartureCity { get; set; }
        public int AdultCount { get; set; }
        public int ChildCount { get; set; }
        public int InfantCount { get; set; }
        /// <summary>
        /// Child data appears both as counts and as string arrays of ages and bed status. Nothing
        /// in this class ties ChildWithBedCount to the length of ChildWithBedAge, or
        /// ChildWithOutBedCount to the length of ChildWithoutBedAge.
        /// </summary>
        public string[] ChildWithBedAge { get; set; }
        public string[] ChildWithoutBedAge { get; set; }
        public int ChildWithBedCount { get; set; }
        public int ChildWithOutBedCount { get; set; }
        /// <summary>
        /// Dates here and in SearchCalendarParameters are strings, so their format is fixed by
        /// whatever code parses them.
        /// </summary>
        public string PackageStartDate { get; set; }
        public int PackageID { get; set; }
        public int FlightID { get; set; }
        public string[] AllChildAgeValue { get; set; }
        public string[] AllChildBedStatus { get; set; }
        public string[] ChildAgeAndBedData { get; set; }
        public string Flag { get; set; }
        public string RoomSelection { get; set; }

    }

    public class SearchCalendarParameters
    {
        public string DepartureIATACode { get; set; }
        public string DestinationIATACode { get; set; }
        public string[] PackageType { get; set; }
        public int AirlineTraveller { get; set; }
        public int HotelTraveller { get; set; }
        public string PackageCategory { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string Flag { get; set; }
    }
}
