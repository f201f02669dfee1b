/*
 * Starts the example API with bearer-token and QrCode sign-in, then issues and logs a phone access
 * token for each account under the Accounts configuration section before it begins serving
 * requests.
 */
using Example;
using Jalvavik.Api.Auth.Identity.Dto;
using Jalvavik.Api.Auth.Identity.QrCodeAuth;
using Jalvavik.Api.Auth.Tokens;
using Jalvavik.Monitoring.Abstract;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton(typeof(IMonitoringService<>), typeof(MonitoringService<>));
builder.Services.AddApiTokenAuth();
builder.Services.AddApiQrCodeAuth<ExampleAuthConfigurator, ExamplePermissions>();

var app = builder.Build();
// Authentication runs before authorization so that [Authorize] actions see the principal the
// bearer handler builds.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

// Stands in for the app's own phone sign-in: each configured account gets an access token for device "phone"
var tokens = app.Services.GetRequiredService<IApiTokenService>();
foreach (var account in app.Configuration.GetSection("Accounts").GetChildren())
{
  // A missing AccountType becomes an empty name.
  var token = await tokens.RefreshTokenAsync("phone", account.Key, AuthApiAccountType.FromString(account["AccountType"] ?? string.Empty), AuthApiCredentialType.OAuth2);
  app.Logger.LogInformation("Phone access token of account {AccountId}: {AccessToken}", account.Key, token.Response);
}

app.Run();
