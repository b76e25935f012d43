using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using QuestionType = Talmevel.Data.Core.Models.QuestionType;
using Talmevel.Server.Services;
using Talmevel.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of a database entry in QuestionList
    /// </summary>
    [DataContract]
    public class ArchivalQuestionList
    {
        /// <summary>
        /// The SQL ID of the question list
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// The Public ID of the question list
        /// </summary>
        [DataMember]
        public Guid PublicID { get; set; }

        /// <summary>
        /// The Revision ID of the question list
        /// </summary>
        [DataMember]
        public Guid RevisionID { get; set; }

        /// <summary>
        /// The name of the question list
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The SQL ID of the session
        /// </summary>
        [DataMember]
        public int SessionID { get; set; }

        /// <summary>
        /// The creation date of the question list
        /// </summary>
        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// The update date of the question list
        /// </summary>
        [DataMember]
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// Time offset from the session. For example, if the question list is at 2:00 into the session,
        /// this value would be 120.
        /// </summary>
        [DataMember]
        public double SessionRelativeTime { get; set; }

        /// <summary>
        /// True if the question list is playback blocking. False if not playback blocking.
        /// </summary>
        [DataMember]
        public bool IsSessionPlaybackBlocking { get; set; }

        /// <summary>
        /// True if the question list allows retaking. False if not.
        /// </summary>
        [DataMember]
        public bool AllowRetake { get; set; }

        /// <summary>
        /// True if the question list shows a final grade. False if not.
        /// </summary>
        [DataMember]
        public bool ShowFinalGrade { get; set; }

        /// <summary>
        /// True if the question list allows reviewing. False if not.
        /// </summary>
        [DataMember]
        public bool AllowReview { get; set; }

        /// <summary>
        /// The questions in the question list
        /// </summary>
        [DataMember]
        public List<ArchivalQuestion> Questions { get; set; }

        /// <summary>
        /// The list of answers for all users on the question list
        /// </summary>
        [DataMember]
        public List<ArchivalQuestionListAnswer> Answers { get; set; }

        /// <summary>
        /// The Public ID of the question list this was copied from
        /// </summary>
        [DataMember]
        public Guid? CopiedFromQuestionListPublicId { get; set; }

        /// <summary>
        /// True if the files have been copied
        /// </summary>
        [DataMember]
        public bool? FilesCopied { get; set; }

        /// <summary>
        /// ID is not taken by this constructor and stays 0 until a caller sets it. Questions and
        /// Answers always start as empty lists, so code that appends to them never has to check for
        /// null.
        /// </summary>
        public ArchivalQuestionList(Guid publicId, Guid revisionId, string name, int sessionId, DateTime creationDate, DateTime updateDate, double sessionRelativeTime, bool isSessionPlaybackBlocking, bool allowRetake, bool showFinalGrade, bool allowReview, Guid? copiedFromQuestionListPublicId, bool? filesCopied)
        {
            PublicID = publicId;
            RevisionID = revisionId;
            Name = name;
            SessionID = sessionId;
            CreationDate = creationDate;
            UpdateDate = updateDate;
            SessionRelativeTime = sessionRelativeTime;
            IsSessionPlaybackBlocking = isSessionPlaybackBlocking;
            AllowRetake = allowRetake;
            ShowFinalGrade = showFinalGrade;
            AllowReview = allowReview;
            // Initialising here means a snapshot built through this constructor always serialises
            // an empty list rather than null when it has no questions.
            Questions = new List<ArchivalQuestion>();
            // Answers from every user share one list; group them by UserId and InvocationId to
            // tell one attempt from another.
            Answers = new List<ArchivalQuestionListAnswer>();
            CopiedFromQuestionListPublicId = copiedFromQuestionListPublicId;
            FilesCopied = filesCopied;
        }
    }

    /// <summary>
    /// Represents a snapshot of a database entry in QuestionListAnswer
    /// </summary>
    [DataContract]
    public class ArchivalQuestionListAnswer
    {
        /// <summary>
        /// The Public ID of the answer
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// The Public ID of the user who gave the answer
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// An arbitrary Public ID for each time the quiz is taken
        /// </summary>
        [DataMember]
        public Guid InvocationId { get; set; }

        /// <summary>
        /// The Revision ID
        /// </summary>
        [DataMember]
        public Guid RevisionId { get; set; }

        /// <summary>
        /// The Public ID of question list taken
        /// </summary>
        [DataMember]
        public Guid QuestionListPublicId { get; set; }

        /// <summary>
        /// The Public ID of the question that this answer was given to
        /// </summary>
        [DataMember]
        public Guid QuestionId { get; set; }

        /// <summary>
        /// The Public ID of the question option this answer is the plaintext representation of.
        /// </summary>
        [DataMember]
        public Guid? QuestionOptionId { get; set; }

        /// <summary>
        /// The creation date of the answer
        /// </summary>
        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// The time that the user who submitted this answer began taking the question list
        /// </summary>
        [DataMember]
        public DateTime QuizStartTime { get; set; }

        /// <summary>
        /// The content of the answer, given as HTML
        /// Use this field if this is a Free Response question
        /// </summary>
        [DataMember]
        public string TextAnswer { get; set; }

        /// <summary>
        /// Exactly one of QuestionOptionId or TextAnswer is normally meaningful, depending on the
        /// question type; both are stored as given and neither is checked here.
        /// </summary>
        public ArchivalQuestionListAnswer(Guid publicId, Guid userId, Guid invocationId, Guid revisionId, Guid questionListPublicId, Guid questionId, Guid? questionOptionId, DateTime creationDate, DateTime quizStartTime, string textAnswer)
        {
            PublicId = publicId;
            UserId = userId;
            InvocationId = invocationId;
            RevisionId = revisionId;
            QuestionListPublicId = questionListPublicId;
            QuestionId = questionId;
            QuestionOptionId = questionOptionId;
            CreationDate = creationDate;
            QuizStartTime = quizStartTime;
            TextAnswer = textAnswer;
        }
    }

    /// <summary>
    /// Represents a snapshot of a database entry in Question
    /// </summary>
    [DataContract]
    public class ArchivalQuestion
    {
        /// <summary>
        /// The Public Id of the question
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// The type of the question
        /// </summary>
        [DataMember]
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// The text of the question, in HTML. Every question type has text
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// The explanation given when the user gets the question wrong. Default empty
        /// </summary>
        [DataMember]
        public string Explanation { get; set; }

        /// <summary>
        /// The options for the question, if this is a Multiple Choice or Multiple Answer question, all options will be
        /// defined. Otherwise it is an empty list.
        /// </summary>
        [DataMember]
        public List<ArchivalQuestionOption> Options { get; set; }

        /// <summary>
        /// The prompt for a fill in the blank question
        /// </summary>
        [DataMember]
        public string Prompt { get; set; }

        /// <summary>
        /// Options is stored by reference, not copied, so changes the caller makes to that list
        /// later also show up in this snapshot.
        /// </summary>
        public ArchivalQuestion(Guid publicId, QuestionType questionType, string text, string explanation,
            List<ArchivalQuestionOption> options, string prompt)
        {
            PublicId = publicId;
            QuestionType = questionType;
            Text = text;
            Explanation = explanation;
            // A null options argument leaves Options null, so readers should not assume an empty
            // list.
            Options = options;
            Prompt = prompt;
        }
    }

    /// <summary>
    /// Represents a snapshot of a database entry in ArchivalQuestionOption
    /// </summary>
    [DataContract]
    public class ArchivalQuestionOption
    {
        /// <summary>
        /// The Public Id of the option
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// The text of the question option
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// True if the option is correct, false if the option is incorrect
        /// </summary>
        [DataMember]
        public bool IsCorrect { get; set; }

        /// <summary>
        /// IsCorrect travels with the option, so an archive that holds options also holds the
        /// answer key.
        /// </summary>
        public ArchivalQuestionOption(Guid publicId, string text, bool isCorrect)
        {
            PublicId = publicId;
            Text = text;
            IsCorrect = isCorrect;
        }
    }
}
