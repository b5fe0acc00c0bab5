/*
 * Groups one flight itinerary for a package: total cost, fare currency, a stop-sell threshold, and
 * separate outbound and return segment lists. Both lists are null until assigned.
 */
using System.Collections.Generic;

namespace B2CPortal.Models.PackageDetails
{
    public class FlightDetails
    {
        public long ID { get; set; }
        public long PackageID { get; set; }
        public decimal TotalFlightCost { get; set; }
        public string ItineraryName { get; set; }
        public double StopSellAt { get; set; }
        public string FareCurrency { get; set; }
        public List<FlightGoingSegment> flightGoingSegmentList { get; set; }
        public List<FlightReturnSegment> flightReturnSegmentList { get; set; }
    }
}
