/*
 * Sends a contact message after checking each field locally, then reports the server's reply text
 * to the view. Validation runs first and stops at the first field that fails, so at most one
 * failure message reaches the view before any request is made. The helper sends the question only
 * when every field passes. The success and failure callbacks both carry a message string, because
 * the reply has no data part.
 */
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
    public class ContactChatControllerImpl : IContactChatController
    {
        IContactChat mContactChatView;
        HttpClientHelper mHttpClientHelper;

        public ContactChatControllerImpl(IContactChat mContactChatView)
        {
            this.mContactChatView = mContactChatView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// userId and actionMode are forwarded without checks; only name, email, phone, cause and
        /// describe go through validation.
        /// </summary>
        public async void callContactChatAPI(string userId, string actionMode, string name, string email, string phone, string cause, string describe)
        {
            try
            {
                // On invalid input the view has already been told the reason, so returning here
                // sends nothing and adds no second callback.
                if (!ValidateContactChat(name, email, phone, cause, describe))
                    return;

                await mHttpClientHelper.SendQuestion(userId, actionMode, name, email, phone, cause, describe, (Result) =>
                {
                    // Parses the reply as a message-only envelope; the same message field is shown
                    // for both success and failure.
                    BaseMessageModel response = JsonConvert.DeserializeObject<BaseMessageModel>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mContactChatView.onContactChatSuccess(response.message);
                    }
                    else
                    {
                        mContactChatView.onContactChatFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                mContactChatView.onContactChatFailure("Something went wrong");
            }
        }

        /// <summary>
        /// Each Validation helper returns the literal "Valid" or a text explaining the problem. All
        /// five results are computed up front, but only the first that is not "Valid" is reported,
        /// checked in the order name, email, phone, cause, describe. For example, a bad email
        /// together with a blank cause reports only the email text.
        /// </summary>
        private bool ValidateContactChat(string name, string email, string phone, string cause, string describe)
        {
            var name_result = Validation.validateName(name);
            var email_result = Validation.ValidateEmailAddress(email);
            var phone_result = Validation.validatePhone(phone);
            var cause_result = Validation.validateBlankData(cause, "cause");
            var describe_result = Validation.validateBlankData(describe, "describe");

            if (!name_result.Equals("Valid"))
            {
                mContactChatView.onContactChatFailure(name_result);
                return false;
            }

            if (!email_result.Equals("Valid"))
            {
                mContactChatView.onContactChatFailure(email_result);
                return false;
            }

            if (!phone_result.Equals("Valid"))
            {
                mContactChatView.onContactChatFailure(phone_result);
                return false;
            }

            if (!cause_result.Equals("Valid"))
            {
                mContactChatView.onContactChatFailure(cause_result);
                return false;
            }

            if (!describe_result.Equals("Valid"))
            {
                mContactChatView.onContactChatFailure(describe_result);
                return false;
            }
            // Reached only when all five results equal "Valid".
            return true;
        }
    }
}
