using System.Collections.Concurrent;
using Jalvavik.Api.Auth.Identity.Abstract;
using Jalvavik.Api.Auth.Identity.Dto;
using Jalvavik.Api.Core.Enums;
using Jalvavik.Api.Core.Response;
using Jalvavik.Api.Core.Response.Factory;

namespace Jalvavik.Api.Auth.Tokens;

/// <summary>Issues access tokens and finds the account of a token.</summary>
public interface IApiTokenService
{
  /// <summary>Issues a new access token for the account on the device, replacing the device's earlier one.</summary>
  Task<IApiResponse<string>> RefreshTokenAsync(string device, string accountId, AuthApiAccountType accountType, AuthApiCredentialType credentialType);

  /// <summary>Finds the account of the access token, or null when the token is unknown.</summary>
  IAuthContextMetaData? FindAccount(string accessToken);
}

internal sealed class ApiTokenService : IApiTokenService
{
  /// <summary>
  /// Holds the current token of each account and device pair, so an account keeps one live token
  /// per device.
  /// </summary>
  private readonly ConcurrentDictionary<(string AccountId, string Device), string> _deviceTokens = new();
  private readonly ConcurrentDictionary<string, IAuthContextMetaData> _accounts = new();

  public Task<IApiResponse<string>> RefreshTokenAsync(string device, string accountId, AuthApiAccountType accountType, AuthApiCredentialType credentialType)
  {
    var token = TokensUtil.GenerateRandomString(64);
    // The new token is stored before the earlier one is removed, so the account always has a valid
    // token in between.
    _accounts[token] = new AuthContextMetaData(accountId);
    if (_deviceTokens.TryGetValue((accountId, device), out var earlier))
      _accounts.TryRemove(earlier, out _);
    _deviceTokens[(accountId, device)] = token;

    return Task.FromResult(ApiResponseFactory.Create<string>(ResponseErrorCode.NO_ERROR, token));
  }

  /// <summary>
  /// Tokens never expire here. An unknown or replaced token gives null.
  /// </summary>
  public IAuthContextMetaData? FindAccount(string accessToken) => _accounts.GetValueOrDefault(accessToken);
}
