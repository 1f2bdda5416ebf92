/*
 * Callbacks for loading chat causes, giving a list of ChatCause on success or otherwise a message.
 */
using System.Collections.Generic;
using Torreria.Models.AllQuestionAnswer;

namespace Torreria.Views
{
    public interface IChatCause
    {
        void onChatCauseSuccess(List<ChatCause> ChatCauseList);

        void onChatCauseFailure(string message);
    }
}
