using System.Security.Cryptography;

namespace Jalvavik.Api.Auth.Tokens;

/// <summary>Helpers for tokens.</summary>
public static class TokensUtil
{
  /// <summary>
  /// There are exactly 64 symbols, so each character carries 6 bits, and a 64-character token holds
  /// 384 bits.
  /// </summary>
  private const string UrlSafeCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";

  /// <summary>Generates a cryptographically random string of URL-safe characters.</summary>
  public static string GenerateRandomString(int length) => RandomNumberGenerator.GetString(UrlSafeCharacters, length);
}
