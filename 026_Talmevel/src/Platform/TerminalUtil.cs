using System;
using System.Diagnostics;
using System.Text;

namespace Talmevel.Platform
{
  public static class TerminalUtil
  {
    /// <summary>
    /// Escape a string for passing as a command line argument. This transformation uses .NET automatic
    /// command-line lexing by describing the supplied argument as needing to be quoted. The semantics of
    /// lexing require any &quot; to be escaped with a preceding \ character. This requires any literal
    /// \ character to be escaped with a preceding \ character.
    /// </summary>
    public static string Escape(string unescaped)
    {
      // Only backslash and double quote are prefixed with a backslash; all other characters pass
      // through.
      if (unescaped == null)
        return null;

      StringBuilder escaped = new StringBuilder();
      for (int i = 0; i < unescaped.Length; i++)
      {
        char c = unescaped[i];

        if (c == '\\' || c == '"')
          escaped.Append('\\');

        escaped.Append(c);
      }

      return escaped.ToString();
    }

    /// <summary>
    /// Shifts <c>args</c> (e.g. =System.Environment.GetCommandLineArgs()=) by <c>shift</c> positions. Element i of the
    /// input becomes element i + <c>shift</c> of the result, and the result's length is the input's length plus
    /// <c>shift</c> (never less than zero). A positive <c>shift</c> leaves null entries at the front; a negative
    /// <c>shift</c> drops entries from the front.
    /// </summary>
    /// <returns>
    /// A new array of <c>args</c> shifted by <c>shift</c>.
    /// </returns>
    public static String[] Shift(String[] args, int shift)
    {
      String[] result = null;
      if (args != null)
      {
        // For example, 3 args shifted by -1 give length 2 and ["b","c"]; shifted by 2 they give
        // length 5 with two leading nulls.
        int length = Math.Max(0, args.Length + shift);
        result = new String[length];

        for (int i = 0; i < length; i++)
        {
          int index = i - shift;
          if (index >= 0 && index < args.Length)
            result[i] = args[index];
        }
      }

      return result;
    }

    /// <summary>
    /// Reverses the process of Escape: each backslash is removed and the character after it is kept as is.
    /// </summary>
    public static string Unescape(string escaped)
    {
      if (escaped == null)
        return null;

      StringBuilder unescaped = new StringBuilder();

      for (int i = 0; i < escaped.Length; i++)
      {
        char c = escaped[i];
        if (c == '\\')
        {
          // A lone trailing backslash is dropped.
          i++;
          if (i == escaped.Length)
            break;

          c = escaped[i];
        }
        // else we just print c.

        unescaped.Append(c);
      }

      return unescaped.ToString();
    }

    /// <summary>
    /// Escapes an argument as needed to satisfy the semantics of .NET command-line argument lexing.
    /// </summary>
    /// <param name="lexedArg">An argument that may contain &quot; or spaces.</param>
    /// <returns>Escaped &quot; ready to passed as an argument to Process.Start().</returns>
    public static string UnlexArg(this string lexedArg)
    {
      if (lexedArg == null)
        return null;

      bool needsEscape = lexedArg.Length == 0;

      foreach (char c in lexedArg)
      {
        // Quotes and whitespace force quoting; an empty string is always quoted.
        if (c == '"' || c == ' ' || c == '\t' || c == '\n')
        {
          needsEscape = true;
          break;
        }
      }

      // For example, a "b becomes "a \"b", with the escaped text wrapped in quotes.
      if (needsEscape)
        return "\"" + Escape(lexedArg) + "\"";

      return lexedArg;
    }

    /// <summary>
    /// Escapes an argument list into a single command line. Invokes UnlexArg to handle escaping of each argument.
    /// </summary>
    /// <param name="args">A list of arguments that may contain &quot; or spaces.</param>
    /// <returns>The escaped arguments separated by spaces.</returns>
    public static string UnlexArgs(string[] args)
    {
      if (args == null || args.Length == 0)
        return "";

      StringBuilder unlexed = new StringBuilder(UnlexArg(args[0]));

      for (int i = 1; i < args.Length; i++)
      {
        unlexed.Append(" ");
        unlexed.Append(UnlexArg(args[i]));
      }

      return unlexed.ToString();
    }
  }
}
