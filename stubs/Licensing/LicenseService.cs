// Stand-in for the licence service: it grants no licence, so every check-out is refused (and printed).
using System;

namespace Licensing
{
    public static class LicenseService
    {
        /// <summary>Asks for a licence of the product; the stand-in service always refuses.</summary>
        public static bool CheckOut(Guid productId)
        {
            Console.WriteLine("[licence] no entitlement for product " + productId);
            return false;
        }

        /// <summary>Gives a licence back; the stand-in holds none, so there is nothing to release.</summary>
        public static void Release(Guid productId)
        {
        }
    }
}
