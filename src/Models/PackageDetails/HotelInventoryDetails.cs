/*
 * Wraps one hotel inventory record for a package: its fare block as HotelFairData, a stop-sell
 * threshold, an active flag, the available room types in one string, and the fare currency.
 */
using System;

namespace B2CPortal.Models.PackageDetails
{
    public class HotelInventoryDetails
    {
        public long HotelInventoryID { get; set; }
        public long PackageID { get; set; }
        public double StopSellAt { get; set; }
        public HotelFairData HotelFareData { get; set; }
        public Boolean IsActive { get; set; }
        public string AvailableRoomTypes { get; set; }
        public string FareCurrency { get; set; }
    }
}
