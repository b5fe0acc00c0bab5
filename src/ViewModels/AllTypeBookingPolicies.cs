/*
 * Groups the final cancellation policy list and the final date-change policy list; each list is
 * null until assigned.
 */
using B2CPortal.Models.CancellationPolicy;
using System.Collections.Generic;
using System.Web;

namespace B2CPortal.ViewModels
{
    public class AllTypeBookingPolicies
    {
        public List<CancellationPolicyFinalData> cancellationPolicyFinalData { get; set; }
        public List<DateChangePolicyFinalData> dateChangePolicyFinalData { get; set; }
    }
}
