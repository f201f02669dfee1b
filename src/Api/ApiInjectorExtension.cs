/*
 * Wires QR code login into the service container: the host's configurator, the login service, an
 * in-memory cache of pending logins keyed by string, and the controller that exposes the login
 * endpoints.
 */
using Microsoft.Extensions.DependencyInjection;
using Jalvavik.Api.Auth.Identity.Abstract;
using Jalvavik.Api.Auth.Identity.Dto;
using Jalvavik.Api.Auth.Identity.OAuth2;
using Jalvavik.Api.Core.Cache;
using Jalvavik.Api.Core.Controllers;
using Jalvavik.Api.Core.Dependency;
using Jalvavik.Api.Core.Enums;
using Jalvavik.Api.Core.Response.Factory;


namespace Jalvavik.Api.Auth.Identity.QrCodeAuth;

public static class ApiInjectorExtension
{
  /// <summary>
  /// Key the cache is registered under; ApiQrCodeAuthService asks for its cache by this same key,
  /// so the two must match.
  /// </summary>
  internal const string CacheName = "ApiQrCodeAuthService";
  public static IServiceCollection AddApiQrCodeAuth<TApiAuthConfigurator, TPermissions>(this IServiceCollection services)
    where TApiAuthConfigurator : BaseApiAuthConfigurator<TPermissions>, ISupportQrCodeAuthConfigurator
    where TPermissions : BaseApiPermissions
  {
    services.AddTransient<ISupportQrCodeAuthConfigurator, TApiAuthConfigurator>();
    services.AddTransient<IApiQrCodeAuthService, ApiQrCodeAuthService>();

    services.AddApiMemoryCacheSupport<string, OAuthAccountMemoryStorage>(o =>
    {
      o.CacheName = CacheName;
      // 600 seconds, so a pending or finished login entry lasts about ten minutes.
      o.DataExpirationSeconds = (int)TimeSpan.FromMinutes(10).TotalSeconds;
    });

    services.RegisterController<ApiAuthController>();

    return services;
  }
}
