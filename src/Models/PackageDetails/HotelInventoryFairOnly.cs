/*
 * Reads just the ADT adult fare from a room occupancy element. Under default XmlSerializer
 * settings, any inventory children in that element are skipped.
 */
using System.Xml.Serialization;

namespace B2CPortal.Models.PackageDetails
{
    public class HotelInventoryFairOnly
    {
        private string _adultFare;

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


    }
    
}
