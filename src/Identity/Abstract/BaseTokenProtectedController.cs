using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Jalvavik.Api.Auth.Identity.Abstract;

/// <summary>Base of the controllers whose actions need a signed-in account unless they allow anonymous access.</summary>
[Authorize]
public abstract class BaseTokenProtectedController<TMetaData> : ControllerBase where TMetaData : IAuthContextMetaData
{
  /// <summary>Gets the signed-in account, set by the authentication handler.</summary>
  protected TMetaData MetaData => HttpContext.Features.Get<TMetaData>()!;

  /// <summary>Gets the request's data: its origin is the Origin header, else the request's scheme and host.</summary>
  protected RequestMetaData RequestMetaData => new(Request.Headers.Origin.FirstOrDefault() ?? $"{Request.Scheme}://{Request.Host}");
}
