/*
 * Contract for a keyed object store whose entries may carry an optional expiry time.
 */
namespace Elsavel
{
    using System;

    public interface ICache
    {
        void Set(string key, object value, DateTime? expiration = null);

        object Get(string key);

        void Remove(string key);
    }
}
