/*
 * Describes one outbound flight leg: departure and arrival airports with names and IATA codes,
 * dates, clock times, duration text, a flight number, and the generic, marketing and operating
 * airline names and codes. Each leg also carries an inventory link ID.
 */
using System;

namespace B2CPortal.Models.PackageDetails
{
    public class FlightGoingSegment
    {
        public long ID { get; set; }
        public DateTime DepartureDate { get; set; }
        public string DepartureAirport { get; set; }
        public string DepartureName { get; set; }
        public string DepartureIATACode { get; set; }
        public DateTime ArrivalDate { get; set; }
        public string ArrivalAirport { get; set; }
        public string ArrivalName { get; set; }
        public string ArrivalIATACode { get; set; }
        public string FlightDuration { get; set; }
        public string AirlineName { get; set; }
        public string AirlineIATACode { get; set; }
        public string MarketingAirlineName { get; set; }
        public string MarketingAirlineIATACode { get; set; }
        public string OperatingAirlineName { get; set; }
        public string OperatingAirlineIATACode { get; set; }
        public Int32 FlightNumber { get; set; }
        public Boolean IsNextDay { get; set; }
        /// <summary>
        /// The clock times are TimeSpan values kept apart from the DateTime dates, so the two can
        /// be set independently.
        /// </summary>
        public TimeSpan DepartureTime { get; set; }
        public TimeSpan ArrivalTime { get; set; }
        public long FlightInvenID { get; set; }
        /// <summary>
        /// Gives this leg's position among the outbound legs. The list holding it is not sorted by
        /// this type.
        /// </summary>
        public int GoingSegmentOrder { get; set; }
    }
}
