/*
 * Records one flight's price within a package, keyed by flight and package IDs.
 */
namespace B2CPortal.Models.PackageDetails
{
    public class flightCostDetails
    {
        public long FlightID { get; set; }
        public decimal Price { get; set; }
        public long PackageID { get; set; }
    }
}
