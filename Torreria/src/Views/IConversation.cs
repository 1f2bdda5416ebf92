/*
 * Callbacks for a conversation request, whose success list reuses the ChatCause model type.
 */
using System.Collections.Generic;
using Torreria.Models.AllQuestionAnswer;

namespace Torreria.Views
{
    public interface IConversation
    {
        void onConversationSuccess(List<ChatCause> conversationList);

        void onConversationFailure(string message);
    }
}
