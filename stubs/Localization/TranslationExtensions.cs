// Stand-in for the maker's library Jalvavik.Localization: translations read from translations.json beside the program.
using System.Text.Json;

namespace Jalvavik.Localization;

/// <summary>Translates keys.</summary>
public static class TranslationExtensions
{
  private static readonly Lazy<Dictionary<string, string>> Translations = new(() =>
  {
    var path = Path.Combine(AppContext.BaseDirectory, "translations.json");
    return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))! : [];
  });

  /// <summary>Gets the translation of the key, or the key itself when it has none.</summary>
  public static string Translate(this string key) => Translations.Value.GetValueOrDefault(key, key);
}
