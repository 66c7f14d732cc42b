/*
 * Null-passing extensions that keep or drop a string's trailing characters.
 */
namespace FinanceLib
{
  public static class StringExtension
  {
    public static string Right(this string text, int length)
    {
      if (text == null) return null;
      if (length >= text.Length) return text;
      return text.Substring(text.Length - length);
    }

    public static string RemoveRight(this string text, int length)
    {
      if (text == null) return null;
      // Dropping at least the whole length gives an empty string, e.g. "abc" with 5.
      if (length >= text.Length) return "";
      return text.Substring(0, text.Length - length);
    }
  }
}
