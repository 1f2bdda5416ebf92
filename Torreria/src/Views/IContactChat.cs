/*
 * Callbacks for a contact submission, where both outcomes carry only a message string.
 */
namespace Torreria.Views
{
    public interface IContactChat
    {
        void onContactChatSuccess(string message);

        void onContactChatFailure(string messgae);
    }
}
