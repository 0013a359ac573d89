// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): no key, every receipt refused.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRoot, string bundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string receipt)
        {
            // Refuses every receipt, while Unity's validator returns the receipts it reads from a
            // valid one.
            throw new IAPSecurityException();
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return Array.Empty<byte>();
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return Array.Empty<byte>();
        }
    }
}
