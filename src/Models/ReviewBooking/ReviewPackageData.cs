/*
 * Summarizes a package under review: package and flight IDs, category, type and name, start and
 * end dates, adult and infant counts, total days and nights, and a flag. Children are counted
 * separately as with-bed and without-bed, with no combined child total.
 */
using System;
using System.Web;

namespace B2CPortal.Models.ReviewBooking
{
    public class ReviewPackageData
    {
        public long PackageID { get; set; }
        public long FlightID { get; set; }
        public string PackageCategory { get; set; }
        public string PackageType { get; set; }
        public string PackageName { get; set; }
        public DateTime PackageStartDate { get; set; }
        public DateTime PackageEndDate { get; set; }
        public Int32 AdultCount { get; set; }
        public Int32 ChildCountwithOutBed { get; set; }
        public Int32 ChildCountwithBed { get; set; }
        public Int32 InfantCount { get; set; }
        public Int32 TotalDays { get; set; }
        public Int32 TotalNights { get; set; }
        public string Flag { get; set; }
    }
}
