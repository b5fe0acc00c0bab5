/*
 * Data shapes for cancellation and date-change rules. The first pair holds a bool permission flag,
 * a condition and per-passenger-type costs. The FinalData pair holds the same kind of data
 * entirely as strings, with on-or-after and on-or-before boundaries.
 */
using System.Web;

namespace B2CPortal.Models.CancellationPolicy
{
    public  class CancellationPolicy 
    {
        

        public bool IsPermmited { get; set; }
        public string Condition { get; set; }
        public string ConditionInText { get; set; }
        public string AdultCost { get; set; }
        public string ChildCost { get; set; }
        public string InfantCost { get; set; }


    }

    public class DateChangePolicy
    {

        public bool IsPermmited { get; set; }
        public string Condition { get; set; }
        public string ConditionInText { get; set; }
        public string AdultCost { get; set; }
        public string ChildCost { get; set; }
        public string InfantCost { get; set; }


    }

    public class CancellationPolicyFinalData
    {
        /// <summary>
        /// isPermitted is a string here, not the bool that IsPermmited uses, so values must be
        /// compared as text.
        /// </summary>
        public string isPermitted { get; set; }
        public string adult { get; set; }
        public string child { get; set; }
        public string infant { get; set; }
        public string OnORAfter { get; set; }
        public string OnORBefore { get; set; }
    }

    public class DateChangePolicyFinalData
    {
        public string isPermitted { get; set; }
        public string adult { get; set; }
        public string child { get; set; }
        public string infant { get; set; }
        public string OnORAfter { get; set; }
        public string OnORBefore { get; set; }
    }
}
