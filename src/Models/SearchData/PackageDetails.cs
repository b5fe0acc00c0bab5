/*
 * Pairs sortable package rows with their hotel details. It is distinct from
 * Models.PackageDetails.PackageDetails despite sharing the name.
 */
using B2CPortal.Models.Home;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.Models.SearchData
{
    public class PackageDetails
    {
        public List<PackagesForSort> packagesForSort { get; set; }
        public List<PackageHotelDetails> packageHotelDetails { get; set; }

    }
}
