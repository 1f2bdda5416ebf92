/*
 * Plain data for a contact-us submission: sender details, country, message, and integer codes for
 * the language and the reason for contact.
 */
namespace torvano.Models.ContactUs
{
    public class ContactUsModel
    {
        public string Name { get; set; }
        public int Language { get; set; }
        public string Email { get; set; }
        public string ContactNumer { get; set; }
        public string CountryName { get; set; }
        public int CountryID { get; set; }
        public int ReasonForContact { get; set; }
        public string Message { get; set; }
    }
}
