// Stand-in for the Razorpay .NET client (a billing service that is not rebuilt here): only the members
// the portal calls. An order is made locally with a new id and stays unpaid; nothing goes to the network.
using System;
using System.Collections.Generic;

namespace Razorpay.Api
{
    public class RazorpayClient
    {
        public RazorpayClient(string key, string secret)
        {
            Order = new Order();
        }

        public Order Order { get; private set; }
    }

    public class Order
    {
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public object this[string name]
        {
            get { return attributes[name]; }
        }

        public Order Create(Dictionary<string, object> options)
        {
            Order order = new Order();
            foreach (var option in options)
            {
                order.attributes[option.Key] = option.Value;
            }
            order.attributes["id"] = "order_" + Guid.NewGuid().ToString("N").Substring(0, 14);
            order.attributes["status"] = "created";
            order.attributes["amount_paid"] = 0;
            return order;
        }
    }
}
