namespace Talmevel.Recorder.RecorderService
{
}
