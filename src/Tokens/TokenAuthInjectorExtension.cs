using Jalvavik.Api.Auth.Identity.Services;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;

namespace Jalvavik.Api.Auth.Tokens;

/// <summary>Registers the sign-in by access token.</summary>
public static class TokenAuthInjectorExtension
{
  private const string SchemeName = "Bearer";

  /// <summary>Registers the account service, the token service and the bearer token authentication scheme.</summary>
  public static IServiceCollection AddApiTokenAuth(this IServiceCollection services)
  {
    services.AddTransient<IApiAccountService, ApiAccountService>();
    // Tokens live only in this instance's memory, so a shorter lifetime would lose them between
    // requests.
    services.AddSingleton<IApiTokenService, ApiTokenService>();
    // Bearer becomes the default scheme, so [Authorize] without a named scheme uses this handler.
    services.AddAuthentication(SchemeName).AddScheme<AuthenticationSchemeOptions, BearerTokenAuthenticationHandler>(SchemeName, null);
    return services;
  }
}
