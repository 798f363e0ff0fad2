/*
 * Declares the two ways an item can be locked: by an ad or by a price.
 */
namespace GlobalStats
{
    public enum LockType
    {
        adsLock,
        priceLock
    }
}
