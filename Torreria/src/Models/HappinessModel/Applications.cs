/*
 * Describes the calling application for a voting request and turns itself into a JSON object,
 * which VotingRequest nests under the application key.
 */
namespace Torreria.Models.HappinessModel
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class Applications
    {
        public Applications(string applicationID, string url, string type, string platform, string notes)
        {
            this.notes         = notes;
            this.applicationID = applicationID;
            this.url           = url;
            this.type          = type;
            this.platform      = platform;
        }

        public string applicationID { get; set; }
        public string type { get; set; }
        public string platform { get; set; }
        public string url { get; set; }
        public string version { get; set; }
        public string notes { get; set; }

        /// <summary>
        /// Writes applicationID, type, platform, url and notes in that order, each under a key with
        /// the same name as its property; version is not written.
        /// </summary>
        public JObject jsonObject()
        {
            JObject jObjAllContent = new JObject();
            jObjAllContent.Add("applicationID", applicationID);
            jObjAllContent.Add("type", type);
            jObjAllContent.Add("platform", platform);
            jObjAllContent.Add("url", url);
            jObjAllContent.Add("notes", notes);
            return jObjAllContent;
        }
    }

}
