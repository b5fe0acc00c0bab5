/*
 * Holds one package summary row: its ID, length in days, departure date, package type name, price
 * and main image path.
 */
using System;
using System.Web;

namespace B2CPortal.Models.Home
{
    public class DailyUmrahPackageList
    {
        public Int32 ID { get; set; }
        public Int32 Days { get; set; }
        public DateTime DepartureDate { get; set; }
        public string PackageType { get; set; }
        public decimal Price { get; set; }
        public string MainImg { get; set; }
    }
}
