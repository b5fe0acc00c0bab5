/*
 * Holds a package's TypeLowestPrice for a room and flight, with room section, bed assignment text
 * and currency. Models.SearchData declares a different PackagesForSort; imports decide which one a
 * file uses.
 */
namespace B2CPortal.Models.PackageDetails
{
    public class PackagesForSort
    {
     
        public long PackageId { get; set; }
        public decimal TypeLowestPrice { get; set; }
        public string Room { get; set; }
        public string RoomBedAssignNo { get; set; }
        public long FlightId { get; set; }
        public string RoomSection { get; set; }
        public string FareCurrency { get; set; }

    }
}
