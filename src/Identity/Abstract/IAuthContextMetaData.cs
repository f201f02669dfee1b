namespace Jalvavik.Api.Auth.Identity.Abstract;

/// <summary>The signed-in account of a request.</summary>
public interface IAuthContextMetaData
{
  /// <summary>Gets the identifier of the signed-in account.</summary>
  string AccountId { get; }
}

/// <summary>The signed-in account of a request.</summary>
public sealed record AuthContextMetaData(string AccountId) : IAuthContextMetaData;

/// <summary>Data of the request itself.</summary>
public sealed record RequestMetaData(string RequestOrigin);
