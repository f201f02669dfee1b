/*
 * Integration tests that run the example program in memory and drive the QrCode login over HTTP. A
 * desk device starts a login, a phone token issued directly by the token service accepts or
 * declines it, and the cached state is read back. The expectations assume that alice is an active
 * configured account, bob an inactive one and ghost absent.
 */
using System.Net;
using System.Text.Json;
using Jalvavik.Api.Auth.Identity.Dto;
using Jalvavik.Api.Auth.Tokens;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Tests;

public class QrCodeAuthTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
  private readonly WebApplicationFactory<Program> _factory = factory;
  private readonly HttpClient _client = factory.CreateClient();

  [Fact]
  public async Task InitLoginCachesRequestWithPngQrCode()
  {
    var login = await GetResponseAsync("account/p1/oauth/QrAuth/desk?metadata=x");
    var token = login.GetProperty("loginVerificationToken").GetString()!;
    Assert.Equal(64, token.Length);
    // A PNG file starts with byte 0x89 followed by the ASCII letters PNG, so the range [1..4]
    // takes indices 1 to 3, which must spell PNG.
    Assert.Equal("PNG"u8.ToArray(), Convert.FromBase64String(login.GetProperty("qrCodeContent").GetString()!)[1..4]);
    var state = await GetStateAsync(token);
    Assert.Equal("Initialized", state.GetProperty("state").GetString());
    Assert.Equal("x", state.GetProperty("metadata").GetString());
  }

  [Fact]
  public async Task AcceptByActiveAccountHandsOverSigningToken()
  {
    var token = await InitLoginAsync();
    // With no Authorization header, the bearer handler gives no result and the protected accept
    // route answers 401.
    Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync($"account/oauth/QrAuth/accept/{token}")).StatusCode);
    Assert.Equal(HttpStatusCode.OK, (await SendAsPhoneAsync("alice", $"accept/{token}")).StatusCode);
    var state = await GetStateAsync(token);
    Assert.Equal("Accepted", state.GetProperty("state").GetString());
    var authData = state.GetProperty("authData");
    Assert.Equal("alice", authData.GetProperty("accountId").GetString());
    // The access token in the accepted auth data must itself work as a bearer token: it is used to
    // decline a second, fresh login.
    Assert.Equal(HttpStatusCode.OK, (await SendAsync($"decline/{await InitLoginAsync()}", authData.GetProperty("accessToken").GetString()!)).StatusCode);
  }

  [Theory]
  [InlineData("alice", "decline", "Declined")]
  [InlineData("bob", "accept", "NotActive")]
  [InlineData("ghost", "accept", "Declined")]
  public async Task RefusalsKeepNoAuthData(string accountId, string action, string expectedState)
  {
    var token = await InitLoginAsync();
    await SendAsPhoneAsync(accountId, $"{action}/{token}");
    var state = await GetStateAsync(token);
    Assert.Equal(expectedState, state.GetProperty("state").GetString());
    // Every refusal, including one by an unknown account, must leave authData null in the cached
    // state.
    Assert.Equal(JsonValueKind.Null, state.GetProperty("authData").ValueKind);
  }

  [Fact]
  public async Task UnknownVerificationTokenFails()
  {
    var response = await SendAsPhoneAsync("alice", "accept/unknown");
    Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    Assert.Contains("Verification failed.", await response.Content.ReadAsStringAsync());
    // A state query for a verification token that was never issued reports None instead of
    // failing.
    Assert.Equal("None", (await GetStateAsync("unknown")).GetProperty("state").GetString());
  }

  private async Task<string> InitLoginAsync()
    => (await GetResponseAsync("account/p1/oauth/QrAuth/desk")).GetProperty("loginVerificationToken").GetString()!;

  private Task<JsonElement> GetStateAsync(string verificationToken) => GetResponseAsync($"account/p1/oauth/QrAuth/state/{verificationToken}");

  /// <summary>
  /// GetStringAsync throws on a non-success status, and GetProperty throws when the answer has no
  /// response property.
  /// </summary>
  private async Task<JsonElement> GetResponseAsync(string path)
    => JsonDocument.Parse(await _client.GetStringAsync(path)).RootElement.GetProperty("response");

  private async Task<HttpResponseMessage> SendAsPhoneAsync(string accountId, string action)
  {
    var tokens = _factory.Services.GetRequiredService<IApiTokenService>();
    // Each call issues a new phone token for the account, which removes that account's earlier
    // phone token from the token service. The account type is always User.
    var token = await tokens.RefreshTokenAsync("phone", accountId, AuthApiAccountType.FromString("User"), AuthApiCredentialType.OAuth2);
    return await SendAsync(action, token.Response!);
  }

  private Task<HttpResponseMessage> SendAsync(string action, string accessToken)
  {
    // Phone actions use the account/oauth/QrAuth routes, which lack the p1 segment that the desk
    // routes use.
    var request = new HttpRequestMessage(HttpMethod.Get, $"account/oauth/QrAuth/{action}");
    request.Headers.Authorization = new("Bearer", accessToken);
    return _client.SendAsync(request);
  }
}
