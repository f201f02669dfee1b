/*
 * Runs a QR code login handshake keyed by a random verification token. InitLogin stores a pending
 * entry in the shared memory cache and returns a PNG QR code that points to the front end. A
 * signed-in user then calls AcceptAsync or Decline, which write a new state for that entry. The
 * original device polls GetAccountWithState until it sees Accepted with auth data, or a failure
 * state. The cache entry is the only state these calls share.
 */
using Jalvavik.Api.Auth.Identity.OAuth2;
using Jalvavik.Api.Auth.Identity.Abstract;
using Jalvavik.Api.Auth.Identity.Dto;
using Jalvavik.Api.Auth.Identity.Services;
using Jalvavik.Api.Auth.Tokens;
using Jalvavik.Api.Core.Cache;
using Jalvavik.Api.Core.Enums;
using Jalvavik.Api.Core.Response;
using Jalvavik.Api.Core.Response.Factory;
using Jalvavik.Graphic.QrCode;
using Jalvavik.Localization;
using Microsoft.Extensions.DependencyInjection;
using Jalvavik.Monitoring.Abstract;

namespace Jalvavik.Api.Auth.Identity.QrCodeAuth;

internal class ApiQrCodeAuthService(ISupportQrCodeAuthConfigurator configurator,
                                    [FromKeyedServices(ApiInjectorExtension.CacheName)] IApiMemoryCache<string, OAuthAccountMemoryStorage> apiMemoryCache,
                                    IMonitoringService<ApiQrCodeAuthService> monitoring,
                                    IApiAccountService apiAccountService, IApiTokenService apiTokenService) : IApiQrCodeAuthService
{
  private readonly ISupportQrCodeAuthConfigurator _configurator = configurator;
  private readonly IApiAccountService _apiAccountService = apiAccountService;
  private readonly IApiTokenService _apiTokenService = apiTokenService;
  private readonly IApiMemoryCache<string, OAuthAccountMemoryStorage> _apiMemoryCache = apiMemoryCache;

  public IApiResponse<QrCodeInitLoginResponse> InitLogin(string project, string device, string origin, string? metadata)
  {
    // The 64-character token is both the cache key and the only link between the QR code and the
    // polling device.
    var verificationToken = TokensUtil.GenerateRandomString(64);
    // The QR target is the origin's front-end URL plus "?verificationToken=" and the token, so the
    // confirming user's front end can read it back.
    var redirectUrl = _configurator.GetQrCodeAuthFrontEndRedirectUrl(origin) + $"?verificationToken={verificationToken}";
    // The entry starts as Initialized with no auth data. Device is kept so that AcceptAsync can
    // issue tokens for the device that asked, not for the one that confirms.
    _apiMemoryCache.AddOrRemove(verificationToken, new OAuthAccountMemoryStorage()
    {
      AuthData = null,
      Metadata = metadata,
      FrontEndRedirectUrl = redirectUrl,
      Device = device,
      State = OAuthAccountState.Initialized
    });

    // The PNG bytes are Base64-encoded so the image fits into the JSON response.
    var png = QrCodeTool.GenerateQRCodeAsPng(redirectUrl);

    return ApiResponseFactory.Create(ResponseErrorCode.NO_ERROR, new QrCodeInitLoginResponse()
    {
      LoginVerificationToken = verificationToken,
      QrCodeContent = Convert.ToBase64String(png)
    });
  }

  public IApiResponse<OAuthAccountMemoryStorage> GetAccountWithState(string verificationToken)
  {
    // The cached entry is returned as it is, including AuthData once the login has been accepted.
    if (_apiMemoryCache.TryGetValue(verificationToken, out var account))
      return ApiResponseFactory.Create(ResponseErrorCode.NO_ERROR, account.Content);

    // An unknown or expired token still gets NO_ERROR, with State None, so pollers learn the
    // outcome from the state and not from the error code.
    return ApiResponseFactory.Create(ResponseErrorCode.NO_ERROR, new OAuthAccountMemoryStorage
    {
      AuthData = null,
      Device = string.Empty,
      FrontEndRedirectUrl = string.Empty,
      Metadata = null,
      State = OAuthAccountState.None
    });
  }

  /// <summary>
  /// accountId is the signed-in confirming user, and verificationToken is the value scanned from
  /// the QR code.
  /// </summary>
  public async Task<IApiResponseMessage> AcceptAsync(string accountId, string verificationToken)
  {
    // Without a live entry there is nothing to update, so the call fails early.
    if (!_apiMemoryCache.TryGetValue(verificationToken, out var storedAccount))
      return ApiResponseFactory.Create(ResponseErrorCode.BAD_REQUEST, "GeneralAuth.VerificationFailed".Translate());

    var account = storedAccount.Content;

    // Fetch the complete account data asynchronously from the API account service
    var completeAccount = await _apiAccountService.GetCompleteAccountAsync(accountId);

    // If there is no response, update the account state in cache to Declined and return a failure response
    if (completeAccount.Response is null)
    {
      // A failed account lookup is recorded as Declined, so the polling device stops waiting, even
      // though the user never declined.
      _apiMemoryCache.AddOrUpdate(verificationToken, account.WithUpdatedState(OAuthAccountState.Declined));
      return ApiResponseFactory.Create(ResponseErrorCode.BAD_REQUEST, "GeneralAuth.VerificationFailed".Translate());
    }

    // Check if the account is active; if not, update the cache state to NotActive and return a failure response
    if (!completeAccount.Response.IsActive)
    {
      // Each failure writes a terminal state under the same token, while the confirming user gets
      // one generic message whatever the cause.
      _apiMemoryCache.AddOrUpdate(verificationToken, account.WithUpdatedState(OAuthAccountState.NotActive));
      return ApiResponseFactory.Create(ResponseErrorCode.BAD_REQUEST, "GeneralAuth.VerificationFailed".Translate());
    }

    // If the account is active, proceed to refresh the token asynchronously
    var token = await _apiTokenService.RefreshTokenAsync(
    account.Device,
    completeAccount.Response.AccountId,
    AuthApiAccountType.FromString(completeAccount.Response.AccountType),
    AuthApiCredentialType.OAuth2);

    // If the token refresh failed (an error code or no response), update cache state to ErrorOnGenerate and return
    if (token.ErrorCode is not ResponseErrorCode.NO_ERROR || token.Response is null)
    {
      // Both an error code and a missing token body count as failure, and both are recorded as
      // ErrorOnGenerate.
      _apiMemoryCache.AddOrUpdate(verificationToken, account.WithUpdatedState(OAuthAccountState.ErrorOnGenerate));
      return ApiResponseFactory.Create(ResponseErrorCode.BAD_REQUEST, "GeneralAuth.VerificationFailed".Translate());
    }

    // If everything is fine, compose the authentication response with access token and update cache with success state
    var authResponse = ApiAuthResponse.FromCompleteAccount(
    completeAccount.Response,
    token.Response);

    // Only this path stores AuthData. The next anonymous GetState poll with the token hands these
    // credentials to the waiting device.
    _apiMemoryCache.AddOrUpdate(verificationToken, account
    .WithUpdatedState(OAuthAccountState.Accepted)
    .WithUpdatedAuthData(authResponse));

    return ApiResponseFactory.Create(ResponseErrorCode.NO_ERROR);
  }

  public IApiResponseMessage Decline(string accountId, string verificationToken)
  {
    if (!_apiMemoryCache.TryGetValue(verificationToken, out var storedAccount))
      return ApiResponseFactory.Create(ResponseErrorCode.BAD_REQUEST, "GeneralAuth.VerificationFailed".Translate());

    var account = storedAccount.Content;

    // Overwrites whatever state the entry had, Accepted included, with Declined. The stored
    // AuthData is left as it was.
    _apiMemoryCache.AddOrUpdate(verificationToken, account.WithUpdatedState(OAuthAccountState.Declined));

    return ApiResponseFactory.Create(ResponseErrorCode.NO_ERROR);
  }
}
