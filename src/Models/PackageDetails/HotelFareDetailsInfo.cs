/*
 * Maps a hotel fare-and-inventory XML block. Each occupancy element, Single through FullQuint plus
 * HalfQuint1, deserializes into an InventoryInfo holding the adult fare and the room and bed
 * inventory figures. INF, CHD and CHD1 are plain string fares for the whole block. It uses the
 * same element names as HotelFairData but with richer room objects. [Serializable] covers the
 * private fields, and InventoryInfo is marked [Serializable] as well.
 */
using System.Xml.Serialization;

namespace B2CPortal.Models.PackageDetails
{
    [System.Serializable]
    public class HotelFareDetailsInfo 
    {
        private InventoryInfo _single;
        private InventoryInfo _double;
        private InventoryInfo _triple;
        private InventoryInfo _halfQuad;
        private InventoryInfo _fullQuad;
        private InventoryInfo _halfQuint;
        private InventoryInfo _halfQuint1;
        private InventoryInfo _fullQuint;
        private string _infant;
        private string _child;
        private string _child1;

        /// <summary>
        /// A missing room element leaves this property null. An element that is present but empty
        /// yields an InventoryInfo whose fields keep their defaults: null strings and 0 doubles.
        /// </summary>
        [XmlElement("Single")]
        public InventoryInfo Single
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
        public InventoryInfo Double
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
        public InventoryInfo Triple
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
        public InventoryInfo HalfQuad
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
        public InventoryInfo FullQuad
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
        public InventoryInfo HalfQuint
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

        [XmlElement("HalfQuint1")]
        public InventoryInfo HalfQuint1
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
        public InventoryInfo FullQuint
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
        /// Child and infant fares are not broken out per room in this type.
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
        /// Child1 comes from its own CHD1 element and stays null when only CHD is present.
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
