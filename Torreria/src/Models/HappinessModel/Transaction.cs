/*
 * Describes the service transaction being rated and serializes it for VotingRequest, which adds it
 * under the transaction key only when one is supplied.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torreria.Models.HappinessModel
{
    public class Transaction
    {
        public Transaction(string transactionID, string gessEnabled, string serviceCode, string serviceDescription, string channel)
        {
            this.transactionID = transactionID;
            this.gessEnabled = gessEnabled;
            this.serviceCode = serviceCode;
            this.serviceDescription = serviceDescription;
            this.channel = channel;
        }

        public string transactionID { get; set; }
        public string gessEnabled { get; set; }
        public string serviceCode { get; set; }
        public string serviceDescription { get; set; }
        public string channel { get; set; }


        /// <summary>
        /// Writes transactionID, gessEnabled, serviceCode, serviceDescription and channel under
        /// keys that match their names; gessEnabled is a string, so it is written as text, not as a
        /// JSON boolean.
        /// </summary>
        public JObject jsonObject()
        {
            JObject jObjAllContent = new JObject();
            jObjAllContent.Add("transactionID", transactionID);
            jObjAllContent.Add("gessEnabled", gessEnabled);
            jObjAllContent.Add("serviceCode", serviceCode);
            jObjAllContent.Add("serviceDescription", serviceDescription);
            jObjAllContent.Add("channel", channel);
            return jObjAllContent;
        }


    }

}
