/*
 * Maps a hotel fare block from XML. Each room occupancy element, Single through FullQuint plus
 * HalfQuint1, becomes a HotelInventoryFairOnly holding just its ADT adult fare. Infant and child
 * fares come from INF, CHD and CHD1 as plain strings. A room element missing from the XML leaves
 * its property null, so readers must null-check before reading AdultFare.
 * HotelInventoryDetails.HotelFareData holds an instance of this type.
 */
using System.Xml.Serialization;

namespace B2CPortal.Models.PackageDetails
{
    public class HotelFairData 
    {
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

        /// <summary>
        /// Element names are matched case-sensitively by XmlSerializer. Properties can be renamed,
        /// but each attribute string must match the source XML exactly.
        /// </summary>
        [XmlElement("Single")]
        public HotelInventoryFairOnly Single
        {
            get
            {
                return this._single;
            }
            set
            {
                this._single = value;
            }
        }

        [XmlElement("Double")]
        public HotelInventoryFairOnly Double
        {
            get
            {
                return this._double;
            }
            set
            {
                this._double = value;
            }
        }

        [XmlElement("Triple")]
        public HotelInventoryFairOnly Triple
        {
            get
            {
                return this._triple;
            }
            set
            {
                this._triple = value;
            }
        }

        [XmlElement("HalfQuad")]
        public HotelInventoryFairOnly HalfQuad
        {
            get
            {
                return this._halfQuad;
            }
            set
            {
                this._halfQuad = value;
            }
        }

        [XmlElement("FullQuad")]
        public HotelInventoryFairOnly FullQuad
        {
            get
            {
                return this._fullQuad;
            }
            set
            {
                this._fullQuad = value;
            }
        }

        [XmlElement("HalfQuint")]
        public HotelInventoryFairOnly HalfQuint
        {
            get
            {
                return this._halfQuint;
            }
            set
            {
                this._halfQuint = value;
            }
        }

        /// <summary>
        /// HalfQuint and HalfQuint1 are separate elements with separate values. Neither falls back
        /// to the other when one is absent.
        /// </summary>
        [XmlElement("HalfQuint1")]
        public HotelInventoryFairOnly HalfQuint1
        {
            get
            {
                return this._halfQuint1;
            }
            set
            {
                this._halfQuint1 = value;
            }
        }

        [XmlElement("FullQuint")]
        public HotelInventoryFairOnly FullQuint
        {
            get
            {
                return this._fullQuint;
            }
            set
            {
                this._fullQuint = value;
            }
        }

        /// <summary>
        /// Infant and child fares are stored once for the whole block rather than inside each room
        /// element.
        /// </summary>
        [XmlElement("INF")]
        public string Infant
        {
            get
            {
                return this._infant;
            }
            set
            {
                this._infant = value;
            }
        }

        [XmlElement("CHD")]
        public string Child
        {
            get
            {
                return this._child;
            }
            set
            {
                this._child = value;
            }
        }

        /// <summary>
        /// CHD1 is read independently of CHD. XML that has only CHD leaves Child1 null.
        /// </summary>
        [XmlElement("CHD1")]
        public string Child1
        {
            get
            {
                return this._child1;
            }
            set
            {
                this._child1 = value;
            }
        }

    }

    
}
