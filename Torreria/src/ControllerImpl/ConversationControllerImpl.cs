/*
 * Loads the conversation entries for one question-answer id in a given language and passes them,
 * or the server's message, to the view. The reply is parsed with the same ChatCause element type
 * that the chat cause list uses.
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
    public class ConversationControllerImpl : IConversationController
    {
        IConversation mConversationView;
        HttpClientHelper mHttpClientHelper;
        public ConversationControllerImpl(IConversation mConversationView)
        {
            this.mConversationView = mConversationView;
            mHttpClientHelper = new HttpClientHelper();
        }
        /// <summary>
        /// Declared async void, so the caller learns the outcome only through onConversationSuccess
        /// or onConversationFailure.
        /// </summary>
        public async void callConversationAPI(string questionAnsId, string language)
        {
            try
            {
                await mHttpClientHelper.GetConversationList(questionAnsId, language, (Result) =>
                {
                    BaseArrayModel<ChatCause> response = JsonConvert.DeserializeObject<BaseArrayModel<ChatCause>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mConversationView.onConversationSuccess(response.data);
                    }
                    else
                    {
                        mConversationView.onConversationFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Any thrown error, whether from the network or from parsing, reaches the view as
                // one fixed text.
                mConversationView.onConversationFailure("Something went wrong");
            }
        }
    }
}
