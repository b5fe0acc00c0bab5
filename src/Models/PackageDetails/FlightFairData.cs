/*
 * Holds only the adult, child and infant fares of a flight, read from the ADT, CHD and INF
 * elements. Under default XmlSerializer settings, other elements in the same block, such as seat
 * counts, are skipped.
 */
using System.Xml.Serialization;

namespace B2CPortal.Models.PackageDetails
{
    public class FlightFairData
    {
        private string _adultFare;
        private string _childFare;
        private string _infantFare;

        /// <summary>
        /// Fares are kept as text, so callers must parse them. A missing element leaves the
        /// property null, and an empty element gives an empty string.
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

    }
    
}
