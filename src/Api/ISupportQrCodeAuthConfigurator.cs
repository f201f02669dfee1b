namespace Jalvavik.Api.Auth.Identity.QrCodeAuth;

/// <summary>
/// Interface defining the support for QrCode authentication configuration.
/// </summary>
public interface ISupportQrCodeAuthConfigurator
{
  /// <summary>
  /// Gets the front-end redirect URL for QrCode authentication.
  /// This URL is encoded into the QrCode and leads users to the front-end application to confirm the login.
  /// </summary>
  /// <returns>The front-end redirect URL as a string.</returns>
  string GetQrCodeAuthFrontEndRedirectUrl(string origin);
}
