using Jalvavik.Api.Auth.Identity.Dto;
using System.Text.Json.Serialization;

namespace Jalvavik.Api.Auth.Identity.OAuth2;

/// <summary>States of a login request.</summary>
[JsonConverter(typeof(JsonStringEnumConverter<OAuthAccountState>))]
public enum OAuthAccountState
{
  /// <summary>
  /// States are serialized by name, so renaming a member changes the API. None is 0 and is answered
  /// for an unknown verification token.
  /// </summary>
  None,
  /// <summary>
  /// The state of a freshly created request, before any account answers it.
  /// </summary>
  Initialized,
  Accepted,
  Declined,
  /// <summary>
  /// Recorded instead of Accepted when the accepting account is inactive. No auth data is kept
  /// then.
  /// </summary>
  NotActive,
  ErrorOnGenerate
}

/// <summary>A login request as it is cached, with its state and, once accepted, its auth data.</summary>
public sealed record OAuthAccountMemoryStorage
{
  /// <summary>Gets the auth data of the accepted account.</summary>
  public required ApiAuthResponse? AuthData { get; init; }

  /// <summary>Gets the metadata the application sent with the request.</summary>
  public required string? Metadata { get; init; }

  /// <summary>Gets the front-end URL encoded into the QrCode.</summary>
  public required string FrontEndRedirectUrl { get; init; }

  /// <summary>Gets the device that asked to log in.</summary>
  public required string Device { get; init; }

  /// <summary>Gets the state of the request.</summary>
  public required OAuthAccountState State { get; init; }

  /// <summary>Returns a copy with the state.</summary>
  public OAuthAccountMemoryStorage WithUpdatedState(OAuthAccountState state) => this with { State = state };

  /// <summary>Returns a copy with the auth data.</summary>
  public OAuthAccountMemoryStorage WithUpdatedAuthData(ApiAuthResponse authData) => this with { AuthData = authData };
}
