// Stand-in for the maker's library Jalvavik.Api.Core: creates API responses.
using Jalvavik.Api.Core.Enums;

namespace Jalvavik.Api.Core.Response.Factory;

/// <summary>Creates API responses.</summary>
public static class ApiResponseFactory
{
  /// <summary>Creates a response with content.</summary>
  public static IApiResponse<T> Create<T>(ResponseErrorCode errorCode, T? response) => new ApiResponse<T>(errorCode, null, response);

  /// <summary>Creates a response with a message.</summary>
  public static IApiResponseMessage Create(ResponseErrorCode errorCode, string message) => new ApiResponse<object>(errorCode, message, null);

  /// <summary>Creates a response with only an error code.</summary>
  public static IApiResponseMessage Create(ResponseErrorCode errorCode) => new ApiResponse<object>(errorCode, null, null);

  private sealed record ApiResponse<T>(ResponseErrorCode ErrorCode, string? Message, T? Response) : IApiResponse<T>;
}
