/*
 * Assembles user, header, application and transaction into one voting request and returns it as
 * JSON text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torreria.Models.HappinessModel
{
    public class VotingRequest
    {
        public User user { get; set; }
        public Header header { get; set; }
        public Applications application { get; set; }
        public Transaction transaction { get; set; }

        public VotingRequest(User user, Header header, Applications application, Transaction transaction)
        {
            this.user = user;
            this.header = header;
            this.application = application;
            this.transaction = transaction;
        }

        /// <summary>
        /// user and header are dereferenced without checks, so both must be set, while transaction
        /// and application are added only when they are not null. JObject.ToString writes indented
        /// JSON with the keys in the order user, header, transaction, application.
        /// </summary>
        public string jsonObject()
        {
            var jObjAllContent = new JObject();
            jObjAllContent.Add("user", user.jsonObject());
            jObjAllContent.Add("header", header.jsonObject());

            if (transaction != null)
            {
                jObjAllContent.Add("transaction", transaction.jsonObject());
            }
            if (application != null)
            {
                jObjAllContent.Add("application", application.jsonObject());
            }

            return jObjAllContent.ToString();
        }
    }


}
