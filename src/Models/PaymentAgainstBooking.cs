/*
 * Describes one payment toward a booking. It holds the amount; the method and status, each as an
 * ID and as text; the payment rule ID and date; two attachment paths; the account type and
 * purpose; and gateway order, payment and refund identifiers with a refund amount. Both money
 * values are decimals, so fractional currency amounts are kept exactly.
 */
using System;

namespace B2CPortal.Models
{
    public class PaymentAgainstBooking
    {
        //[PaymentAgainstBookingId]
        public long ID { get; set; }
        //[BookingId]
        public long TransactionID { get; set; }
        public decimal Amount { get; set; }
        //[PaymentMethodId]
        public int PaymentMethodID { get; set; }
        public string PaymentMethod { get; set; }
        //[PaymentStatusId]
        public int PaymentStatusID { get; set; }
        public string PaymentStatus { get; set; }
        public int PaymentRulesID { get; set; }
        public DateTime PaymentDate { get; set; }
        public string Attachment1Path { get; set; }
        public string Attachment2Path { get; set; }
        public string Account_type { get; set; }
        public string PaymentFor { get; set; }

        //For razerpay payment 
        //[OrderID]
        public string OrderID { get; set; }
        //[PaymentID]
        public string PaymentID { get; set; }
        //[RefundID]
        public string RefundID { get; set; }
        //[RefundAmount]
        public decimal RefundAmount { get; set; }
    }
}
