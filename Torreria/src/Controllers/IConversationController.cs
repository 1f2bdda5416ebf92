/*
 * Contract for requesting the conversation for a question-answer id and language.
 */
namespace Torreria.Controllers
{
    public interface IConversationController
    {
        void callConversationAPI(string questionAnsId, string language);
    }
}
