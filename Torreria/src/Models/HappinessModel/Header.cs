/*
 * Carries the header block of a voting request: timestamp, service provider, theme colour,
 * micro-app names, client id and a REQUEST_TYPE value. VotingRequest calls jsonObject to nest
 * these fields under its header key.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torreria.Models.HappinessModel
{
    public class Header
    {


        /// <summary>
        /// All seven values are set at construction; request_type is kept on the object, but
        /// jsonObject does not write it.
        /// </summary>
        public Header(string timestamp, string serviceProvider, REQUEST_TYPE request_type,            string microApp, string microAppDisplay, string themeColor, string clientID)
        {
            this.timestamp = timestamp;
            this.serviceProvider = serviceProvider;
            this.request_type = request_type;
            this.microApp = microApp;
            this.microAppDisplay = microAppDisplay;
            this.themeColor = themeColor;
            this.clientID = clientID;
        }

        public string timestamp { get; set; }
        public string serviceProvider { get; set; }
        public REQUEST_TYPE request_type { get; set; }
        public string microApp { get; set; }
        public string microAppDisplay { get; set; }
        public string themeColor { get; set; }
        public string clientID
        {
            get;
            set;
        }

        public JObject jsonObject()
        {
            JObject jObjAllContent = new JObject();
            jObjAllContent.Add("timestamp", timestamp);
            jObjAllContent.Add("serviceProvider", serviceProvider);
            jObjAllContent.Add("themeColor", themeColor);
            jObjAllContent.Add("microApp", microApp);
            jObjAllContent.Add("microAppDisplay", microAppDisplay);
            // The clientID property goes out under the key client_id, unlike every other key here,
            // each of which matches its property name.
            jObjAllContent.Add("client_id", clientID);
            return jObjAllContent;


        }

        /// <summary>
        /// Values run from 0 to 3 in declaration order.
        /// </summary>
        public enum REQUEST_TYPE
        {
            REQUEST_TYPE_NONE = 0x00,        /* NONE */        
            REQUEST_APP_WITH_MICROAPP = 0x01,        /* WITH APP & MICROAPP */      
            REQUEST_APP_WITHOUT_MICROAPP = 0x02,        /* ONLY APP WITHOUT  MICROAPP */     
            REQUEST_TRANSACTION_WITHOUT_MICROAPP = 0x03
        } 


    }
}
