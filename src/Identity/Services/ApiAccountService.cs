using Jalvavik.Api.Core.Enums;
using Jalvavik.Api.Core.Response;
using Jalvavik.Api.Core.Response.Factory;
using Microsoft.Extensions.Configuration;

namespace Jalvavik.Api.Auth.Identity.Services;

/// <summary>An account with its type and whether it is active.</summary>
public sealed record ApiCompleteAccount(string AccountId, string AccountType, bool IsActive);

/// <summary>Looks accounts up.</summary>
public interface IApiAccountService
{
  /// <summary>Gets the account, or a response without content when it is unknown.</summary>
  Task<IApiResponse<ApiCompleteAccount>> GetCompleteAccountAsync(string accountId);
}

internal sealed class ApiAccountService(IConfiguration configuration) : IApiAccountService
{
  private readonly IConfiguration _configuration = configuration;

  public Task<IApiResponse<ApiCompleteAccount>> GetCompleteAccountAsync(string accountId)
  {
    // Accounts are read from the configuration under Accounts:{accountId}, so a ':' in the id
    // addresses a nested section.
    var section = _configuration.GetSection($"Accounts:{accountId}");
    if (!section.Exists())
      return Task.FromResult(ApiResponseFactory.Create<ApiCompleteAccount>(ResponseErrorCode.NOT_FOUND, null));

    // A missing AccountType becomes empty. A missing IsActive gives false, so accounts are
    // inactive unless set, and a non-boolean value throws.
    return Task.FromResult(ApiResponseFactory.Create(ResponseErrorCode.NO_ERROR, new ApiCompleteAccount(accountId, section["AccountType"] ?? string.Empty, section.GetValue<bool>("IsActive"))));
  }
}
