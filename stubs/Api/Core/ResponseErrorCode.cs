// Stand-in for the maker's library Jalvavik.Api.Core: each error code is the HTTP status it answers with.
using System.Text.Json.Serialization;

namespace Jalvavik.Api.Core.Enums;

/// <summary>Error codes of an API response, valued as their HTTP status.</summary>
[JsonConverter(typeof(JsonStringEnumConverter<ResponseErrorCode>))]
public enum ResponseErrorCode
{
  NO_ERROR = 200,
  BAD_REQUEST = 400,
  NOT_FOUND = 404
}
