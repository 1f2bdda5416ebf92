/*
 * Contract for requesting chat causes for a user in a given language.
 */
namespace Torreria.Controllers
{
    public interface IChatCauseController
    {
        void callChatCauseAPI(string userId, string language);
    }
}
