/*
 * Aggregates home data, search parameters and lists of package, hotel, flight, room and
 * flight-cost records for one page. Room, flight-cost and flight items carry their own package or
 * flight IDs for matching across lists.
 */
using B2CPortal.Models.Home;
using System.Collections.Generic;

namespace B2CPortal.Models.PackageDetails
{
    public class PackageDetailModel
    {
        public HomeModal homemodel { get; set; }
        public SearchParameters searchParameters { get; set; }
        public List<PackageDetails> packageDetails { get; set; }
        public List<HotelDetails> HotelDetails { get; set; }
        public List<FlightDetails> FlightDetails { get; set; }
        public List<RoomDetails> RoomDetails { get; set; }
        public List<flightCostDetails> FlightCost { get; set; }
    }
}
