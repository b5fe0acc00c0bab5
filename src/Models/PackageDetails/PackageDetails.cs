/*
 * Describes one package's header data: category and type IDs with names, start and end dates,
 * inclusion and exclusion text, highlights, linked flight inventory ID, and total days and nights.
 * TotalDays and TotalNights are stored values; nothing here derives them from the dates.
 */
using System;

namespace B2CPortal.Models.PackageDetails
{
    public class PackageDetails
    {
        public long ID { get; set; }
        public Int32 PackageCategoryID { get; set; }
        public Int32 PackageTypeID { get; set; }
        public DateTime PackageStartDate { get; set; }
        public DateTime PackageEndDate { get; set; }
        public string InclusionExclution { get; set; }
        public string Exclusion { get; set; }
        public string PackageName { get; set; }
        public string PackageTypeName { get; set; }
        public string PackageCategoryName { get; set; }
        public long FlightInventoryId { get; set; }
        public string Highlights { get; set; }
        public Int32 TotalDays { get; set; }
        public Int32 TotalNights { get; set; }

    }
}
