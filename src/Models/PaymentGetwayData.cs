/*
 * Carries gateway key, secret and order ID strings plus two Int64 booking amounts, BookingAmountPG
 * and BookingAmountApp, which hold no fractional part.
 */
using System;
using System.Web;

namespace B2CPortal.Models
{
    public class PaymentGetwayData
    {
        public string PG_Key { get; set; }
        public string PG_Secret { get; set; }
        public string PG_OrderID { get; set; }
        public Int64 BookingAmountPG { get; set; }
        public Int64 BookingAmountApp { get; set; }

    }
    

}
