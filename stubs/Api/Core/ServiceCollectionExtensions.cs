// Stand-in for the maker's library Jalvavik.Api.Core: service registrations.
using Jalvavik.Api.Core.Cache;
using Microsoft.Extensions.DependencyInjection;

namespace Jalvavik.Api.Core.Dependency;

/// <summary>Registers the core services.</summary>
public static class ServiceCollectionExtensions
{
  /// <summary>Registers an <see cref="IApiMemoryCache{TKey, TValue}"/> as a keyed singleton under its cache name.</summary>
  public static IServiceCollection AddApiMemoryCacheSupport<TKey, TValue>(this IServiceCollection services, Action<ApiMemoryCacheOptions> configure)
    where TKey : notnull
  {
    var options = new ApiMemoryCacheOptions();
    configure(options);
    return services.AddKeyedSingleton<IApiMemoryCache<TKey, TValue>>(options.CacheName, (_, _) => new ApiMemoryCache<TKey, TValue>(options));
  }
}
