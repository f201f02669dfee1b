namespace Jalvavik.Api.Auth.Identity.Dto;

/// <summary>The type of an account.</summary>
public sealed record AuthApiAccountType(string Name)
{
  /// <summary>Gets the account type of the name.</summary>
  public static AuthApiAccountType FromString(string name) => new(name);
}

/// <summary>The kinds of credential an access token is issued for.</summary>
public enum AuthApiCredentialType
{
  /// <summary>
  /// As the first and only member, its value is 0, the enum's default.
  /// </summary>
  OAuth2
}
