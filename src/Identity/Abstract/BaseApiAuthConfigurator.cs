namespace Jalvavik.Api.Auth.Identity.Abstract;

/// <summary>Base of the permissions an API defines.</summary>
public abstract class BaseApiPermissions;

/// <summary>Base of the authentication configurator of an API with the permissions <typeparamref name="TPermissions"/>.</summary>
public abstract class BaseApiAuthConfigurator<TPermissions> where TPermissions : BaseApiPermissions;
