// Stand-in for the maker's library Jalvavik.Api.Core: a typed cache whose entries expire, on Microsoft.Extensions.Caching.Memory.
using Microsoft.Extensions.Caching.Memory;

namespace Jalvavik.Api.Core.Cache;

/// <summary>An entry of an <see cref="IApiMemoryCache{TKey, TValue}"/>.</summary>
public sealed record ApiMemoryCacheEntry<TValue>(TValue Content);

/// <summary>Options of an <see cref="IApiMemoryCache{TKey, TValue}"/>.</summary>
public sealed class ApiMemoryCacheOptions
{
  /// <summary>Gets or sets the key under which the cache is registered.</summary>
  public string CacheName { get; set; } = string.Empty;

  /// <summary>Gets or sets how many seconds an entry lives.</summary>
  public int DataExpirationSeconds { get; set; }
}

/// <summary>A typed in-memory cache whose entries expire.</summary>
public interface IApiMemoryCache<TKey, TValue> where TKey : notnull
{
  /// <summary>Stores the value under the key, or removes the key when the value is null.</summary>
  void AddOrRemove(TKey key, TValue? value);

  /// <summary>Stores the value under the key, replacing any earlier one.</summary>
  void AddOrUpdate(TKey key, TValue value);

  /// <summary>Gets the entry stored under the key, if it has not expired.</summary>
  bool TryGetValue(TKey key, out ApiMemoryCacheEntry<TValue> entry);
}

internal sealed class ApiMemoryCache<TKey, TValue>(ApiMemoryCacheOptions options) : IApiMemoryCache<TKey, TValue>, IDisposable
  where TKey : notnull
{
  private readonly MemoryCache _cache = new(new MemoryCacheOptions());
  private readonly TimeSpan _expiration = TimeSpan.FromSeconds(options.DataExpirationSeconds);

  public void AddOrRemove(TKey key, TValue? value)
  {
    if (value is null)
      _cache.Remove(key);
    else
      AddOrUpdate(key, value);
  }

  public void AddOrUpdate(TKey key, TValue value) => _cache.Set(key, new ApiMemoryCacheEntry<TValue>(value), _expiration);

  public bool TryGetValue(TKey key, out ApiMemoryCacheEntry<TValue> entry) => _cache.TryGetValue(key, out entry!);

  public void Dispose() => _cache.Dispose();
}
