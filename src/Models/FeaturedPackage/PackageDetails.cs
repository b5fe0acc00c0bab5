/*
 * Data models for a package details page, with PackageDetailsData gathering the package rows,
 * hotel data, flight options, default filter lists and a request parameter. Each FlightDetails
 * splits its itinerary into outbound and return segment lists. HotelDetails pairs one inventory
 * record with a list of hotel stays. Hotel fares come from XML: the XmlElement attributes on
 * HotelFairData and HotelInventoryFairOnly let XmlSerializer map room-type elements to properties
 * and read each fare as text. No class here validates or computes anything.
 */
using B2CPortal.Models.Home;
using System;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.Models.FeaturedPackage
{
    public class FlightDetails 
    {
        public long ID { get; set; }
        public long PackageID { get; set; }
        /// <summary>
        /// The total cost is a decimal amount, and its currency is given only by the FareCurrency
        /// string.
        /// </summary>
        public decimal TotalFlightCost { get; set; }
        public string ItineraryName { get; set; }
        public double StopSellAt { get; set; }
        public string FareCurrency { get; set; }

        /// <summary>
        /// Each segment carries its own order number (GoingSegmentOrder or ReturnSegmentOrder), so
        /// code that needs the flight sequence can sort on it instead of relying on list position.
        /// </summary>
        public List<FlightGoingSegment> flightGoingSegmentList { get; set; }
        public List<FlightReturnSegment> flightReturnSegmentList { get; set; }
    }

    public  class FlightGoingSegment 
    {
        public long ID { get; set; }
        /// <summary>
        /// Date and time of day are held separately: DepartureDate is a DateTime and DepartureTime
        /// is a TimeSpan. Nothing here keeps the time part of DepartureDate equal to DepartureTime,
        /// and the same applies to the arrival pair.
        /// </summary>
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
        public int FlightNumber { get; set; }
        /// <summary>
        /// IsNextDay is a stored flag, not derived from DepartureDate and ArrivalDate, so changing
        /// the dates does not update it.
        /// </summary>
        public bool IsNextDay { get; set; }
        public TimeSpan DepartureTime{ get; set; }
        public TimeSpan ArrivalTime { get; set; }
        public long FlightInvenID { get; set; }
        public int GoingSegmentOrder { get; set; }


    }

    /// <summary>
    /// This class has the same fields as FlightGoingSegment except for its order property. The two
    /// are separate types with no shared base, so a field added to one is not on the other.
    /// </summary>
    public class FlightReturnSegment 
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
        public int FlightNumber { get; set; }
        public bool IsNextDay { get; set; }
        public TimeSpan DepartureTime { get; set; }
        public TimeSpan ArrivalTime { get; set; }
        public long FlightInvenID { get; set; }
        public int ReturnSegmentOrder { get; set; }

    }

    public class HotelDetails
    {
        public HotelInventoryDetails hotelInventoryDetails { get; set; }
        public List<HotelStaysDetails> hotelStaysDetails { get; set; }
    }
    /// <summary>
    /// Maps the room-type fare XML. Each XmlElement name (Single, Double, Triple, HalfQuad,
    /// FullQuad, HalfQuint, HalfQuint1, FullQuint) becomes a HotelInventoryFairOnly, while INF, CHD
    /// and CHD1 are read straight into strings. An element missing from the XML leaves its property
    /// null, so readers must check before reaching AdultFare.
    /// </summary>
    public class HotelFairData
    {
        [System.Xml.Serialization.XmlElement("Single")]
        public HotelInventoryFairOnly Single
        {
            get { return _single; }
            set { _single = value; }
        }

        [System.Xml.Serialization.XmlElement("Double")]
        public HotelInventoryFairOnly Double
        {
            get { return _double; }
            set { _double = value; }
        }

        [System.Xml.Serialization.XmlElement("Triple")]
        public HotelInventoryFairOnly Triple
        {
            get { return _triple; }
            set { _triple = value; }
        }

        [System.Xml.Serialization.XmlElement("HalfQuad")]
        public HotelInventoryFairOnly HalfQuad
        {
            get { return _halfQuad; }
            set { _halfQuad = value; }
        }

        [System.Xml.Serialization.XmlElement("FullQuad")]
        public HotelInventoryFairOnly FullQuad
        {
            get { return _fullQuad; }
            set { _fullQuad = value; }
        }

        [System.Xml.Serialization.XmlElement("HalfQuint")]
        public HotelInventoryFairOnly HalfQuint
        {
            get { return _halfQuint; }
            set { _halfQuint = value; }
        }

        [System.Xml.Serialization.XmlElement("HalfQuint1")]
        public HotelInventoryFairOnly HalfQuint1
        {
            get { return _halfQuint1; }
            set { _halfQuint1 = value; }
        }

        [System.Xml.Serialization.XmlElement("FullQuint")]
        public HotelInventoryFairOnly FullQuint
        {
            get { return _fullQuint; }
            set { _fullQuint = value; }
        }

        /// <summary>
        /// Infant and child fares are plain strings directly under the root element, not wrapped in
        /// an ADT element like the room types.
        /// </summary>
        [System.Xml.Serialization.XmlElement("INF")]
        public string Infant
        {
            get { return _infant; }
            set { _infant = value; }
        }

        [System.Xml.Serialization.XmlElement("CHD")]
        public string Child
        {
            get { return _child; }
            set { _child = value; }
        }

        [System.Xml.Serialization.XmlElement("CHD1")]
        public string Child1
        {
            get { return _child1; }
            set { _child1 = value; }
        }

        /// <summary>
        /// These are backing fields for the properties above. The XmlElement names sit on the
        /// public properties, so renaming a field leaves the XML mapping unchanged, but editing an
        /// XmlElement string changes which element is read.
        /// </summary>
        private HotelInventoryFairOnly _single;
        private HotelInventoryFairOnly _double;
        private HotelInventoryFairOnly _triple;
        private HotelInventoryFairOnly _halfQuad;
        private HotelInventoryFairOnly _fullQuad;
        private HotelInventoryFairOnly _halfQuint;
        private HotelInventoryFairOnly _halfQuint1;
        private HotelInventoryFairOnly _fullQuint;
        private string _infant;
        private string _child;
        private string _child1;
    }

    public class HotelInventoryDetails
    {
        public long HotelInventoryID { get; set; }
        public long PackageID { get; set; }
        public double StopSellAt { get; set; }
        /// <summary>
        /// HotelFareData holds the deserialized fare XML. AvailableRoomTypes is a separate string,
        /// so nothing here checks which HotelFairData entries are filled against it.
        /// </summary>
        public HotelFairData HotelFareData { get; set; }
        public bool IsActive { get; set; }
        public string AvailableRoomTypes { get; set; }
        public string FareCurrency { get; set; }
    }

    /// <summary>
    /// Wraps one room type's adult fare: the ADT child element is read as a string, so the fare is
    /// parsed wherever it is used.
    /// </summary>
    public class HotelInventoryFairOnly
    {
        private string _adultFare;
        [System.Xml.Serialization.XmlElement("ADT")]
        public string AdultFare
        {
            get { return _adultFare; }
            set { _adultFare = value; }
        }
    }


    public class HotelStaysDetails 
    {
        public long HotelStayId{ get; set; }
        public int HotelStayOrder{ get; set; }
        public string HotelName{ get; set; }
        public decimal StarRating{ get; set; }
        public string AreaDetails{ get; set; }
        public string Address{ get; set; }
        /// <summary>
        /// HotelDays and HotelNights are stored values, not computed from CheckIn and CheckOut.
        /// </summary>
        public DateTime CheckIn{ get; set; }
        public DateTime CheckOut{ get; set; }
        public int HotelDays{ get; set; }
        public int HotelNights{ get; set; }
        public string Website{ get; set; }
        public string AmenityDetails{ get; set; }
        public string Pictures{ get; set; }
        public string MainImg{ get; set; }
        public string ContactPersonFname{ get; set; }
        public string ContactPersonLname{ get; set; }
        public string GeoLocation{ get; set; }
        public decimal DistanceFromOne{ get; set; }
        public decimal DistanceFromTwo{ get; set; }
        public int CountryID{ get; set; }
        public string CountryName{ get; set; }
        public int Stateid{ get; set; }
        public string StateName{ get; set; }
        public int CityID{ get; set; }
        public string CityName{ get; set; }

    }

    /// <summary>
    /// Bundles the filter lists with a SearchParameters instance, all using types from the Home
    /// models namespace.
    /// </summary>
    public class ListOfDefaultData
    {
        public List<PackageType> PackageTypelist { get; set; }
        public List<PackageCategory> PackageCategoryList { get; set; }
        public List<DestinationCity> DestinationCityList { get; set; }
        public SearchParameters searchParameters { get; set; }

    }

    public class PackageDetails 
    {
        public long ID { get; set; }
        public int PackageCategoryID { get; set; }
        public int PackageTypeID { get; set; }
        public DateTime PackageStartDate { get; set; }
        public DateTime PackageEndDate { get; set; }
        public string InclusionExclution { get; set; }
        public string Exclusion { get; set; }
        public string PackageName { get; set; }
        public string PackageTypeName { get; set; }
        public string PackageCategoryName { get; set; }
        public long FlightInventoryId { get; set; }
        public string Highlights { get; set; }
        /// <summary>
        /// TotalDays and TotalNights are stored values, not derived from PackageStartDate and
        /// PackageEndDate.
        /// </summary>
        public int TotalDays { get; set; }
        public int TotalNights { get; set; }


    }

    public class PackageDetailsData
    {
        /// <summary>
        /// The package and flight data are lists while HotelDetails is a single object, so one
        /// response carries one HotelDetails alongside all the flight options it lists.
        /// </summary>
        public List<PackageDetails> PackageDetailsList { get; set; }
        public HotelDetails HotelDetails { get; set; }
        public List<FlightDetails> FlightDetailsList { get; set; }
        public ListOfDefaultData listOfDefaultData { get; set; }
        public RequestParam requestparam { get; set; }
    }



}
