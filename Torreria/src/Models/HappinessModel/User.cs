/*
 * Identifies the person giving feedback and serializes them for VotingRequest, where the user
 * block is always included.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torreria.Models.HappinessModel
{
    public class User
    {
        public User(string source, string username, string email, string mobile)
        {
            this.source = source;
            this.username = username;
            this.email = email;
            this.mobile = mobile;

        }

        public string source { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string username { get; set; }

        /// <summary>
        /// Writes email, username, mobile and source in that order, each under its own property
        /// name.
        /// </summary>
        public JObject jsonObject()
        {
            JObject jObjAllContent = new JObject();
            jObjAllContent.Add("email", email);
            jObjAllContent.Add("username", username);
            jObjAllContent.Add("mobile", mobile);
            jObjAllContent.Add("source", source);
            return jObjAllContent;
        }


    }

}
