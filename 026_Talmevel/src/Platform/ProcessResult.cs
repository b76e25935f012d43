/*
 * Holds what a process run produced (exit code, captured output and error text, start info and
 * outcome type) and formats it into a readable multi-line message.
 */
using System.Diagnostics;
using System.Text;

namespace Talmevel.Platform
{
  public class ProcessResult
  {
    public string Error;

    public int? ExitCode;

    public string Output;

    public ProcessStartInfo ProcessStartInfo;

    public ProcessResultType Type;

    public string ToMessage(bool showOutputIfExists, bool showErrorIfExists)
    {
      // A section is shown only when it is requested and non-empty; null and empty text are
      // treated alike.
      bool useOutput = showOutputIfExists && Output != null && Output.Length > 0;
      bool useError = showErrorIfExists && Error != null && Error.Length > 0;

      StringBuilder stringBuilder = new StringBuilder();

      if (ProcessStartInfo == null)
      {
        stringBuilder.Append("Command:  ?");
      }
      else
      {
        stringBuilder.Append("Command:  " + TerminalUtil.UnlexArg(ProcessStartInfo.FileName));
        if (ProcessStartInfo.Arguments != null)
        {
          stringBuilder.Append(" " + ProcessStartInfo.Arguments);
        }
        if (!string.IsNullOrEmpty(ProcessStartInfo.WorkingDirectory))
        {
          stringBuilder.Append("\nWorking Folder:  " + ProcessStartInfo.WorkingDirectory);
        }
      }

      stringBuilder.Append("\nExit Code:  " + (ExitCode.HasValue ? ExitCode.Value.ToString() : "null"));

      if (useOutput)
      {
        // Each newline inside the text gains a tab, so continuation lines stay indented under the
        // heading: "a\nb" prints as "Output:  a", then a line holding a tab and "b".
        stringBuilder.Append("\nOutput:  " + Output.Replace("\n", "\n\t"));
      }
      if (useError)
      {
        stringBuilder.Append("\nError:  " + Error.Replace("\n", "\n\t"));
      }

      return stringBuilder.ToString();
    }

    public override string ToString()
    {
      return ToMessage(true, true);
    }
  }
}
