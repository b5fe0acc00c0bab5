/*
 * Describes a departure airport by numeric ID, city name, country name and IATA code string.
 */
using System;
using System.Web;

namespace B2CPortal.Models.Home
{
    public class DepartureCity
    {
        public Int32 AirportID { get; set;}
        public string CityName { get; set; }
        public string CountryName { get; set; }
        public string IATACode { get; set; }
    }
}
