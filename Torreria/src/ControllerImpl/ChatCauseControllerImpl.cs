/*
 * Fetches the list of chat causes for a user and language and hands the outcome to a view. The
 * view passed to the constructor gets one success or failure callback for each call that
 * completes, chosen by the response code from the server.
 */
using Torreria.Controllers;
using Torreria.Models.AllQuestionAnswer;
using Torreria.Models.Base;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
    public class ChatCauseControllerImpl : IChatCauseController
    {
        IChatCause mCauseChatView;
        HttpClientHelper mHttpClientHelper;
        public ChatCauseControllerImpl(IChatCause mCauseChatView)
        {
            this.mCauseChatView = mCauseChatView;
            mHttpClientHelper = new HttpClientHelper();
        }
        /// <summary>
        /// Declared async void, so callers cannot await it; the outcome arrives only through
        /// onChatCauseSuccess or onChatCauseFailure.
        /// </summary>
        public async void callChatCauseAPI(string userId, string language)
        {
            try
            {
                await mHttpClientHelper.GetChatCause(userId, language, (Result) =>
                {
                    // Blocks on ReadAsStringAsync to read the whole body, then parses it as an
                    // array envelope. On success the data list goes to the view; otherwise the
                    // message does.
                    BaseArrayModel<ChatCause> response = JsonConvert.DeserializeObject<BaseArrayModel<ChatCause>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mCauseChatView.onChatCauseSuccess(response.data);
                    }
                    else
                    {
                        mCauseChatView.onChatCauseFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // The exception text is not shown. The view always receives the same
                // fixed text for any thrown error, whether it came from the network or from
                // parsing.
                mCauseChatView.onChatCauseFailure("Something went wrong");
            }
        }
    }
}
