using Jalvavik.Api.Auth.Identity.Services;

namespace Jalvavik.Api.Auth.Identity.Dto;

/// <summary>The auth data of a signed-in account: its id and type, and its access token.</summary>
public sealed record ApiAuthResponse(string AccountId, string AccountType, string AccessToken)
{
  /// <summary>Creates the auth data of the account with its access token.</summary>
  public static ApiAuthResponse FromCompleteAccount(ApiCompleteAccount account, string accessToken)
    => new(account.AccountId, account.AccountType, accessToken);
}
