/*
 * Holds one user question together with the admin's answer and an IsAnswered flag; the dates and
 * the user and admin ids are strings, and only QuestionAnsId is numeric.
 */
namespace Torreria.Models.AllQuestionAnswer
{
    public class ChatCause
    {
        public string Cause { get; set; }
        public string Description { get; set; }
        public string AnswerByAdmin { get; set; }
        public string CreatedDate { get; set; }
        public string UpdatedDate { get; set; }
        public int QuestionAnsId { get; set; }
        public string UserId { get; set; }
        public string AdminId { get; set; }
        public bool IsAnswered { get; set; }
    }
}
