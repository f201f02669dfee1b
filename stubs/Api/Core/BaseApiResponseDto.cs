// Stand-in for the maker's library Jalvavik.Api.Core.
namespace Jalvavik.Api.Core.Abstract;

/// <summary>Base of the DTOs that API responses carry.</summary>
public abstract class BaseApiResponseDto;
