/*
 * Declares an empty HotelSearchData class with no members.
 */
using System.Web;

namespace B2CPortal.Models.SearchData
{
    public class HotelSearchData
    {
    }
}
