// Stand-in for the maker's library Jalvavik.Api.Core: API responses and their HTTP results.
using Jalvavik.Api.Core.Enums;
using Microsoft.AspNetCore.Mvc;

namespace Jalvavik.Api.Core.Response;

/// <summary>An API response with an error code and an optional message.</summary>
public interface IApiResponseMessage
{
  /// <summary>Gets the error code of the response.</summary>
  ResponseErrorCode ErrorCode { get; }

  /// <summary>Gets the message of the response, if any.</summary>
  string? Message { get; }
}

/// <summary>An API response that carries content.</summary>
public interface IApiResponse<out T> : IApiResponseMessage
{
  /// <summary>Gets the content of the response, if any.</summary>
  T? Response { get; }
}

/// <summary>Turns API responses into action results.</summary>
public static class ApiResponseExtensions
{
  /// <summary>Answers the response as the body, with the HTTP status of its error code.</summary>
  public static IActionResult AsActionResult(this IApiResponseMessage response)
    => new ObjectResult(response) { StatusCode = (int)response.ErrorCode };
}
