/*
 * One question from a Zoom webinar Q and A, together with its answer.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class QuestionDetails
    {
        public string question { get; set; }
        public string answer { get; set; }
    }
}
