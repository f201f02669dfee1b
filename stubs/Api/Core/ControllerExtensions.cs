// Stand-in for the maker's library Jalvavik.Api.Core: controller registration.
using Microsoft.Extensions.DependencyInjection;

namespace Jalvavik.Api.Core.Controllers;

/// <summary>Registers controllers.</summary>
public static class ControllerExtensions
{
  /// <summary>Serves the controller: adds MVC with the controller's assembly as an application part.</summary>
  public static IServiceCollection RegisterController<TController>(this IServiceCollection services)
  {
    services.AddControllers().AddApplicationPart(typeof(TController).Assembly);
    return services;
  }
}
