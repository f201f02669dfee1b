using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Jalvavik.Api.Auth.Identity.Abstract;
using Jalvavik.Api.Auth.Identity.OAuth2;
using Jalvavik.Api.Core.Response;

namespace Jalvavik.Api.Auth.Identity.QrCodeAuth;

/// <summary>
/// Endpoints for the QR login flow. The device showing the QR code starts the login and polls its
/// state anonymously. A signed-in user accepts or declines it by the verification token.
/// </summary>
[ProducesResponseType(404, Type = typeof(IApiResponseMessage))]
[ProducesResponseType(401, Type = typeof(IApiResponseMessage))]
[ProducesResponseType(403, Type = typeof(IApiResponseMessage))]
[ProducesResponseType(400)]
public class ApiAuthController(IApiQrCodeAuthService apiQrCodeAuthService, ISupportQrCodeAuthConfigurator configurator)
  : BaseTokenProtectedController<IAuthContextMetaData>
{
  private readonly IApiQrCodeAuthService _apiQrCodeAuthService = apiQrCodeAuthService;
  private readonly ISupportQrCodeAuthConfigurator _configurator = configurator;

  /// <summary>
  /// Initiates the login process using the QrCode authentication method.
  /// </summary>
  /// <param name="project">The project identifier.</param>
  /// <param name="device">The device identifier.</param>
  /// <param name="metadata">
  /// Metadata is an optional parameter containing additional information provided by the application.
  /// </param>
  /// <returns>An <see cref="IApiResponse{T}"/> containing the login initialization response.</returns>
  [HttpGet("account/{project}/oauth/QrAuth/{device}")]
  [ProducesResponseType(200, Type = typeof(IApiResponse<QrCodeInitLoginResponse>))]
  [AllowAnonymous]
  public IActionResult QrCodeInitLogin(string project, string device, [FromQuery(Name = "metadata")] string? metadata = null)
  {
    // The request origin is passed on so that the redirect URL encoded in the QR code is built for
    // the caller's origin.
    return _apiQrCodeAuthService.InitLogin(project, device, RequestMetaData.RequestOrigin, metadata).AsActionResult();
  }

  /// <summary>
  /// Sends a request asynchronously to confirm a login using a verification token.
  /// </summary>
  /// <param name="verificationToken">The verification token provided for login confirmation.</param>
  /// <returns>An action result representing the response of the verification request.</returns>
  [HttpGet("account/oauth/QrAuth/accept/{verificationToken}")]
  [ProducesResponseType(200, Type = typeof(IApiResponseMessage))]
  public async Task<IActionResult> Accept(string verificationToken)
  {
    // The account id comes from the authenticated caller's metadata, not from the route. The login
    // is therefore completed for whoever confirms it.
    return (await _apiQrCodeAuthService.AcceptAsync(MetaData.AccountId, verificationToken)).AsActionResult();
  }

  /// <summary>
  /// Declines the login request associated with the provided verification token.
  /// </summary>
  /// <param name="verificationToken">The verification token provided by the client requesting authentication via QrCode.</param>
  /// <returns>An IActionResult representing the response from the login request decline.</returns>
  [HttpGet("account/oauth/QrAuth/decline/{verificationToken}")]
  [ProducesResponseType(200, Type = typeof(IApiResponseMessage))]
  public IActionResult Decline(string verificationToken)
  {
    return _apiQrCodeAuthService.Decline(MetaData.AccountId, verificationToken).AsActionResult();
  }

  /// <summary>
  /// Retrieves the state of an QrCode login request using the provided verification token.
  /// </summary>
  /// <param name="project">The unique identifier for the project.</param>
  /// <param name="verificationToken">The verification token provided for the login request.</param>
  /// <returns>An IActionResult containing the state of the login request.</returns>
  [HttpGet("account/{project}/oauth/QrAuth/state/{verificationToken}")]
  [AllowAnonymous]
  [ProducesResponseType(200, Type = typeof(IApiResponse<OAuthAccountMemoryStorage>))]
  public IActionResult GetState(string project, string verificationToken)
  {
    // Anonymous polling. An unknown or expired token yields a None state with a success code, not
    // an error, so clients must check State.
    return _apiQrCodeAuthService.GetAccountWithState(verificationToken).AsActionResult();
  }
}
