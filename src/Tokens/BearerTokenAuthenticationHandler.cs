/*
 * Authenticates a request by its bearer access token. It reads the Authorization header, asks the
 * token service which account owns the token, stores that account as a request feature and returns
 * a ticket whose principal carries the account id as its name identifier. A header without the
 * Bearer prefix gives no result, so the request stays anonymous and protected actions answer 401.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using Jalvavik.Api.Auth.Identity.Abstract;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Jalvavik.Api.Auth.Tokens;

internal sealed class BearerTokenAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger,
                                                       UrlEncoder encoder, IApiTokenService apiTokenService)
  : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
  private readonly IApiTokenService _apiTokenService = apiTokenService;

  protected override Task<AuthenticateResult> HandleAuthenticateAsync()
  {
    var header = Request.Headers.Authorization.ToString();
    if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
      return Task.FromResult(AuthenticateResult.NoResult());

    // The prefix is matched case-insensitively, and whitespace around the token is trimmed before
    // the lookup.
    var account = _apiTokenService.FindAccount(header["Bearer ".Length..].Trim());
    if (account is null)
      return Task.FromResult(AuthenticateResult.Fail("Unknown access token."));

    // Hands the account on to BaseTokenProtectedController.MetaData
    Context.Features.Set(account);
    var identity = new ClaimsIdentity([new Claim(ClaimTypes.NameIdentifier, account.AccountId)], Scheme.Name);
    return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), Scheme.Name)));
  }
}
