/*
 * Callbacks for the quotes request, giving a list of Quotes or a message.
 */
using System.Collections.Generic;
using Torreria.Models.Notification;

namespace Torreria.Views
{
    public interface IQuotes
    {
        void onQuotesSuccess(List<Quotes> quotesModel);

        void onQuotesFailure(string message);
    }
}
