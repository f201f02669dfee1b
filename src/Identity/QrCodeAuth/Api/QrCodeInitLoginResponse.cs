using Jalvavik.Api.Core.Abstract;

namespace Jalvavik.Api.Auth.Identity.QrCodeAuth;

/// <summary>
/// Represents the response returned when initializing a login session with a QrCode.
/// </summary>
public sealed class QrCodeInitLoginResponse : BaseApiResponseDto
{
  /// <summary>
  /// Gets or sets the verification token used for the current login session.
  /// </summary>
  public required string LoginVerificationToken { get; set; }

  /// <summary>
  /// Gets or sets the Base64-encoded content of the generated QrCode.
  /// </summary>
  public required string QrCodeContent { get; set; }
}
