/*
 * Maps a flight fare block to and from XML. The XmlElement attributes make XmlSerializer use the
 * element names ADT, CHD, INF, TS, Booked_Seats and AVL_Seats instead of the property names. Fares
 * stay as raw strings, while the three seat counts are ints, so a seat element holding non-numeric
 * text makes deserialization throw. [Serializable] also lets runtime serializers copy the private
 * backing fields.
 */
using System.Xml.Serialization;

namespace B2CPortal.Models.PackageDetails
{
    [System.Serializable]
    public class AirFareDetailsInfo
    {
        private string _adultFare;
        private string _childFare;
        private string _infantFare;
        private int _totalSeat;
        private int _bookedSeats;
        private int _availableSeats;

        /// <summary>
        /// XmlSerializer matches element names case-sensitively. A property can be renamed freely,
        /// but the attribute string must keep matching the source XML, or the value silently stays
        /// at its default.
        /// </summary>
        [XmlElement("ADT")]
        public string AdultFare
        {
            get
            {
                return this._adultFare;
            }
            set
            {
                this._adultFare = value;
            }
        }

        [XmlElement("CHD")]
        public string ChildFare
        {
            get
            {
                return this._childFare;
            }
            set
            {
                this._childFare = value;
            }
        }

        [XmlElement("INF")]
        public string InfantFare
        {
            get
            {
                return this._infantFare;
            }
            set
            {
                this._infantFare = value;
            }
        }

        [XmlElement("TS")]
        public int TotalSeat
        {
            get
            {
                return this._totalSeat;
            }
            set
            {
                this._totalSeat = value;
            }
        }

        [XmlElement("Booked_Seats")]
        public int BookedSeats
        {
            get
            {
                return this._bookedSeats;
            }
            set
            {
                this._bookedSeats = value;
            }
        }

        /// <summary>
        /// AvailableSeats is read from its own element and is not computed here. Nothing keeps it
        /// equal to TotalSeat minus BookedSeats; each holds whatever its element contained.
        /// </summary>
        [XmlElement("AVL_Seats")]
        public int AvailableSeats
        {
            get
            {
                return this._availableSeats;
            }
            set
            {
                this._availableSeats = value;
            }
        }
    }
    
}
