namespace Talmevel.Server.Services
{
    /// <summary>
    /// Marks the completion data that carries an OCR task's results (OcrTaskCompletionData).
    /// </summary>
    public interface IOcrResult
    {
    }
}
