/*
 * Carries a hotel's name, decimal star rating (so values such as 3.5 fit), city, area description
 * and main image path.
 */
using System.Web;

namespace B2CPortal.Models.Home
{
    public class HomeHotelDetails
    {
        public string NameEN { get; set;}
        public decimal StarRating { get; set; }
        public string CityName { get; set; }
        public string AreaDetailsEN { get; set; }
        public string MainImg{ get; set; }

    }
}
