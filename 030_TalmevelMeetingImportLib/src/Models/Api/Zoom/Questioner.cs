/*
 * Zoom webinar questioner: a name, an email and the questions that person asked, each with its
 * answer.
 */
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class Questioner
    {
        public string name { get; set; }
        public string email { get; set; }
        public List<QuestionDetails> question_details { get; set; }
    }
}
