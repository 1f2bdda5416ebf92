/*
 * Contract for submitting a contact message with sender details, cause and description.
 */
namespace Torreria.Controllers
{
    public interface IContactChatController
    {
        void callContactChatAPI(string userId, string actionMode, string name, string email, string phone, string cause, string describe);
    }
}
