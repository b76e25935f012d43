/*
 * Collects every non-null line from a process stream into one newline-joined string, which
 * ToString can read while lines are still arriving.
 */
namespace Talmevel.Platform
{
  public class OutputPipeStringBuilder : OutputPipeMonitor
  {
    private readonly System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    public OutputPipeStringBuilder()
    {
      WrappedHandler = OnDataReceivedBuildString;
    }

    public override string ToString()
    {
      lock (stringBuilder)
      {
        return stringBuilder.ToString();
      }
    }

    private void OnDataReceivedBuildString(object sender, System.Diagnostics.DataReceivedEventArgs args)
    {
      if (args.Data != null)
      {
        lock (stringBuilder)
        {
          // The separator goes only between lines, so lines "a" and "b" give "a\nb" with no
          // trailing newline.
          if (stringBuilder.Length > 0)
            stringBuilder.Append("\n");

          stringBuilder.Append(args.Data);
        }
      }
    }
  }
}
