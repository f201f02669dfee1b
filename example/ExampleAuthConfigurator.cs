using Jalvavik.Api.Auth.Identity.Abstract;
using Jalvavik.Api.Auth.Identity.QrCodeAuth;

namespace Example;

/// <summary>The example's permissions.</summary>
public sealed class ExamplePermissions : BaseApiPermissions;

/// <summary>The example's configurator: the QrCode leads to the front-end page /qr-login.</summary>
public sealed class ExampleAuthConfigurator : BaseApiAuthConfigurator<ExamplePermissions>, ISupportQrCodeAuthConfigurator
{
  public string GetQrCodeAuthFrontEndRedirectUrl(string origin) => $"{origin}/qr-login";
}
