using System;
using System.Security.Cryptography;
using System.Text;
using Licensing;

namespace Autodesk.Revit.GenerativeDesignMain.Application
{
    /// <summary>
    /// Entitlement checks against the licence service for this add-in's product.
    /// </summary>
    public static class LicensingUtils
    {
        /// <summary>
        /// The product's id, the same for the same product name, feature code and product key.
        /// </summary>
        public static Guid GetProductId(string productName, string featureCode, string productKey)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(productName + "|" + featureCode + "|" + productKey)));
            }
        }

        /// <summary>
        /// True when the licence service grants a licence for the product.
        /// </summary>
        public static bool CheckLicense(Guid productId)
        {
            return LicenseService.CheckOut(productId);
        }

        public static void ReleaseLicense(Guid productId)
        {
            LicenseService.Release(productId);
        }
    }
}
