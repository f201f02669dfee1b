using Jalvavik.Api.Auth.Identity.OAuth2;
using Jalvavik.Api.Core.Response;

namespace Jalvavik.Api.Auth.Identity.QrCodeAuth;

/// <summary>
/// Service behind the QR login endpoints. Entries are keyed by the verification token created in
/// InitLogin and expire with the cache. AcceptAsync and Decline return BAD_REQUEST when the token
/// is no longer cached. GetAccountWithState answers unknown tokens with a None state and NO_ERROR
/// instead.
/// </summary>
public interface IApiQrCodeAuthService
{
  /// <summary>
  /// Retrieves the state of an QrCode login request using the provided verification token.
  /// </summary>
  /// <param name="verificationToken">The verification token associated with the login request.</param>
  /// <returns>An API response containing the OAuthAccountMemoryStorage with the current state information.</returns>
  IApiResponse<OAuthAccountMemoryStorage> GetAccountWithState(string verificationToken);

  /// <summary>
  /// Initializes the login process for a project and device by generating a verification token,
  /// encoding the redirect URL into a qr code, and caching the necessary authentication data.
  /// </summary>
  /// <param name="project">The project identifier.</param>
  /// <param name="device">The device identifier.</param>
  /// <param name="origin">The origin URL of the request, used to compose the verification URL.</param>
  /// <param name="metadata">Optional metadata to be stored along with the auth context.</param>
  /// <returns>An API response containing the QrCode login configuration.</returns>
  IApiResponse<QrCodeInitLoginResponse> InitLogin(string project, string device, string origin, string? metadata);

  /// <summary>
  /// Accepts the login request associated with the provided verification token, generating necessary authentication details
  /// for the account and device. Updates the cache with the appropriate account state based on the outcome.
  /// </summary>
  /// <param name="accountId">The unique identifier of the account initiating the login request.</param>
  /// <param name="verificationToken">The verification token used to validate the login request.</param>
  /// <returns>An <see cref="IApiResponseMessage"/> indicating success or failure of the login request acceptance process.</returns>
  Task<IApiResponseMessage> AcceptAsync(string accountId, string verificationToken);

  /// <summary>
  /// Declines a login request using the provided verification token.
  /// Updates the stored account state to be declined.
  /// </summary>
  /// <param name="accountId">The unique identifier of the account.</param>
  /// <param name="verificationToken">The verification token associated with the login request.</param>
  /// <returns>
  /// An <see cref="IApiResponseMessage"/> indicating whether the decline operation succeeded (NO_ERROR)
  /// or failed (BAD_REQUEST) if the verification token is invalid.
  /// </returns>
  IApiResponseMessage Decline(string accountId, string verificationToken);
}
