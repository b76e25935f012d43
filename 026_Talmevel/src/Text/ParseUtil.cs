using System.Collections.Generic;

namespace Talmevel.Text
{
  /// <summary>
  /// Helpers that scan text for quotes and split it, treating a backslash as escaping the next
  /// character.
  /// </summary>
  public static class ParseUtil
  {
    /// <summary>
    /// Returns the index of the quote closing the one at text[idxOpenQuote], skipping backslash-escaped characters.
    /// Returns -1 if not found.
    /// </summary>
    public static int FindCloseQuote(string text, int idxOpenQuote)
    {
      int idx = -1;

      for (int i = idxOpenQuote + 1; i < text.Length; i++)
      {
        char c = text[i];

        if (c == '\\')
        {
          i++;               // Skip the backslash and the character after it.
          continue;
        }
        if (c == '"')
        {
          idx = i;
          break;
        }
      }

      return idx;
    }

    /// <summary>
    /// Finds first of `target' outside of "quoted areas". Returns -1 if not found.
    /// </summary>
    public static int FindUnquoted(string text, char target, int idxBegin)
    {
      int idx = -1;

      // Scanning starts at idxBegin + 1, so a target at idxBegin itself is never found.
      for (int i = idxBegin + 1; i < text.Length; i++)
      {
        char c = text[i];

        if (c == '"')
        {
          // An unclosed quote ends the search, so everything after it counts as quoted.
          i = FindCloseQuote(text, i);
          if (i == -1) break;
          continue;
        }
        if (c == target)
        {
          idx = i;
          break;
        }
      }

      return idx;
    }

    /// <summary>
    /// Returns null for null text. Empty pieces are dropped, so "a,,b" split on ',' gives "a" and
    /// "b".
    /// </summary>
    public static List<string> SplitUnquoted(string text, char splitter, int idxBegin)
    {
      List<string> strings = null;
      if (text != null)
      {
        strings = new List<string>();

        // Each search starts one before idxBegin, so the character at idxBegin itself is examined.
        for (int idxEnd = FindUnquoted(text, splitter, idxBegin - 1); idxEnd != -1; idxEnd = FindUnquoted(text, splitter, idxBegin - 1))
        {
          int count = idxEnd - idxBegin;
          if (count > 0) strings.Add(text.Substring(idxBegin, count));
          idxBegin = idxEnd + 1;
        }

        if (idxBegin < text.Length) strings.Add(text.Substring(idxBegin));
      }

      return strings;
    }
  }
}
