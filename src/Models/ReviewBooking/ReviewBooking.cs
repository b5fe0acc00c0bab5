/*
 * Declares an empty ReviewBooking class with no members.
 */
using System.Web;

namespace B2CPortal.Models.ReviewBooking
{
    public class ReviewBooking
    {
    }
}
