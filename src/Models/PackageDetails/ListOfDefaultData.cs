/*
 * Bundles the lookup lists for package types, package categories and destination cities with the
 * SearchParameters of the current search.
 */
using B2CPortal.Models.Home;
using System.Collections.Generic;

namespace B2CPortal.Models.PackageDetails
{
    public class ListOfDefaultData
    {
        public List<PackageType> PackageTypelist { get; set; }
        public List<PackageCategory> PackageCategoryList { get; set; }
        public List<DestinationCity> DestinationCityList { get; set; }

        public SearchParameters searchParameters { get; set; }
    }
}
