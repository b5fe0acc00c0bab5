/*
 * Holds one room occupancy's fare and inventory figures from XML: ADT, Room_INVT, Room_INVT_AVL,
 * Room_INVT_Sold, BED_INVT, Bed_INVT_Bal and Bed_INVT_Sold. The two room counts read as doubles
 * must contain parseable numbers, or XmlSerializer throws. The string fields accept any text and
 * must be parsed by whoever reads them. [Serializable] lets HotelFareDetailsInfo carry it through
 * runtime serialization.
 */
using System.Xml.Serialization;

namespace B2CPortal.Models.PackageDetails
{
    [System.Serializable]
    public class InventoryInfo 
    {
        private string _adultFare;
        private string _roomInventory;
        private double _availableRoomInventory;
        private double _roomInventorySold;
        private string _bedInventory;
        private string _bedInventorySold;
        private string _bedInventoryBalance;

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

        [XmlElement("Room_INVT")]
        public string RoomInventory
        {
            get
            {
                return this._roomInventory;
            }
            set
            {
                this._roomInventory = value;
            }
        }

        /// <summary>
        /// Available and sold room counts are read from their own elements rather than computed
        /// from RoomInventory, so no relation among the three values is enforced here.
        /// </summary>
        [XmlElement("Room_INVT_AVL")]
        public double AvailableRoomInventory
        {
            get
            {
                return this._availableRoomInventory;
            }
            set
            {
                this._availableRoomInventory = value;
            }
        }

        [XmlElement("Room_INVT_Sold")]
        public double RoomInventorySold
        {
            get
            {
                return this._roomInventorySold;
            }
            set
            {
                this._roomInventorySold = value;
            }
        }

        [XmlElement("BED_INVT")]
        public string BedInventory
        {
            get
            {
                return this._bedInventory;
            }
            set
            {
                this._bedInventory = value;
            }
        }

        [XmlElement("Bed_INVT_Bal")]
        public string BedInventoryBalance
        {
            get
            {
                return this._bedInventoryBalance;
            }
            set
            {
                this._bedInventoryBalance = value;
            }
        }

        [XmlElement("Bed_INVT_Sold")]
        public string BedInventorySold
        {
            get
            {
                return this._bedInventorySold;
            }
            set
            {
                this._bedInventorySold = value;
            }
        }
        
    }
    
}
