/*
 * Pairs a destination city ID with its name text, as listed in ListOfDefaultData.
 */
using System;
using System.Web;

namespace B2CPortal.Models.Home
{
    public class DestinationCity
    {
        public Int32 CityID { get; set; }
        public string NameEN { get; set; }
    }
}
