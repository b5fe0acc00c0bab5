/*
 * Describes one hotel stay in a package: identity, rating, address, check-in and check-out, day
 * and night counts, website, amenities, pictures, contact name, location and distances, plus
 * country, state and city IDs with names. HotelStayOrder places the stay among the others in
 * HotelDetails.hotelStaysDetails.
 */
using System;

namespace B2CPortal.Models.PackageDetails
{
    public class HotelStaysDetails
    {
        public long HotelStayId { get; set; }
        public Int32 HotelStayOrder { get; set; }
        public string HotelName { get; set; }
        public decimal StarRating { get; set; }
        public string AreaDetails { get; set; }
        public string Address { get; set; }
        public DateTime CheckIn { get; set; }
        public DateTime CheckOut { get; set; }
        /// <summary>
        /// Days and nights are stored values, not derived from CheckIn and CheckOut, so nothing
        /// here keeps them consistent with those dates.
        /// </summary>
        public int HotelDays { get; set; }
        public int HotelNights { get; set; }
        public string Website { get; set; }
        public string AmenityDetails { get; set; }
        public string Pictures { get; set; }
        public string MainImg { get; set; }
        public string ContactPersonFname { get; set; }
        public string ContactPersonLname { get; set; }
        public string GeoLocation { get; set; }
        public decimal DistanceFromOne { get; set; }
        public decimal DistanceFromTwo { get; set; }

        public int CountryID { get; set; }
        public string CountryName { get; set; }
        public int Stateid { get; set; }
        public string StateName { get; set; }
        public int CityID { get; set; }
        public string CityName { get; set; }

    }
    
}
