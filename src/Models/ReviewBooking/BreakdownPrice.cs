/*
 * Holds one price breakdown row, with description, amount and total all kept as strings.
 */
using System.Web;

namespace B2CPortal.Models.ReviewBooking
{
    public class BreakdownPrice
    {
        public string Description { get; set; }
        public string Amount { get; set; }
        public string Total { get; set; }
    }
}
