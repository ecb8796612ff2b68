/*
 * Section model with a phone number checked by CmsPhoneNumber and a contact form string.
 */
using System.ComponentModel.DataAnnotations;
using QuaraNo.Cms.Validation;

namespace QuaraNo.Cms.SectionEditor.Common
{
	public class SectionCallmeCta
	{
		[CmsPhoneNumber]
		[Display(Name = "International phonenumber")]
		public string Phonenumber { get; set; }

		public string ContactForm { get; set; }
    }
}
