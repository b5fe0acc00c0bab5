/*
 * Carries the inputs for looking up one package by ID: category, types, flight inclusion,
 * departure city, traveller counts, child ages with and without beds, start date, package and
 * flight IDs, room selection and a flag. Array properties start null, so an unbound array must be
 * null-checked before indexing. The child counts are separate from the array lengths.
 */
using System;
using System.Web;

namespace B2CPortal.Models.ReviewBooking
{
    public class PackageDetailsByIDParameters
    {
        public string PackageCategories { get; set; }
        public string[] PackageTypes { get; set; }
        public Int32 IncludeFlights { get; set; }
        public string DepartureCity { get; set; }
        public Int32 AdultCount { get; set; }
        public Int32 ChildCount { get; set; }
        public Int32 InfantCount { get; set; }
        public string[] ChildWithBedAge { get; set; }
        public string[] ChildWithoutBedAge { get; set; }
        public Int32 ChildWithBedCount { get; set; }
        public Int32 ChildWithOutBedCount { get; set; }
        public string PackageStartDate { get; set; }
        public Int32 PackageID { get; set; }
        public Int32 FlightID { get; set; }
        public string RoomSelection { get; set; }
        public string[] AllChildAgeValue {get;set;}
        public string[] AllChildBedStatus {get;set;}
        public string[] ChildAgeAndBedData { get; set; }
        public string Flag { get; set; }

    }
}
