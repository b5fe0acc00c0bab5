/*
 * Combines one hotel inventory record with the list of hotel stays it covers.
 */
using System.Collections.Generic;

namespace B2CPortal.Models.PackageDetails
{
    public class HotelDetails
    {
        public HotelInventoryDetails hotelInventoryDetails { get; set; }
        public List<HotelStaysDetails> hotelStaysDetails { get; set; }
    }
}
