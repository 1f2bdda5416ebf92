/*
 * Plain data holding a title and contact channels: email, phone, unified call-center, emergency
 * and fax numbers.
 */
namespace torvano.Models.ContactUs
{
	public class ContactUsModelView
	{
        
			public string Title { get; set; }
			public string Email { get; set; }
			public string PhoneNumer { get; set; }
            public string UnifiedCallCenterNo { get; set; }
            public string EmergencyNumer { get; set; }
			public string FaxNumber { get; set; }
		

	}

}
