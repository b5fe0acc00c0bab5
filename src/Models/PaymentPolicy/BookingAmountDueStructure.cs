/*
 * Represents one scheduled installment for a package: its due date and due amount, a paid flag,
 * the payment policy ID, the payable amount and the package start date.
 */
using System;

namespace B2CPortal.Models.PaymentPolicy
{
    public class BookingAmountDueStructure
    {
        public long PackageId { get; set; }
        public DateTime DueDate { get; set; }
        public decimal DueAmount { get; set; }
        public Boolean IsPaid { get; set; }
        public long PaymentPolicyId { get; set; }
        public decimal PayableAmount { get; set; }
        public DateTime PackageStartDate { get; set; }
    }
}
