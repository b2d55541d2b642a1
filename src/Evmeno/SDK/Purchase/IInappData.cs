/*
 * Exposes a product's key, store IDs and type number; GetInappID defaults to null.
 */
namespace Evmeno.SDK.Purchase
{
    public interface IInappData
    {
        string GetKey { get; }
        string GetInappID => null;
        string GetGoogleID { get; }
        string GetAppleID { get; }
        int GetProductTypeID { get; }
    }
}
