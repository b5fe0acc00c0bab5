/*
 * Pairs a package and flight with a room name and its price. It is marked [Serializable] for
 * runtime serialization.
 */
using System;

namespace B2CPortal.Models.PackageDetails
{
    [System.Serializable]
    public class RoomDetails
    {
        public long PackageId { get; set; }
        public decimal TypeLowestPrice { get; set; }
        public string Room { get; set; }
        public long FlightId { get; set; }
    }
    
}
