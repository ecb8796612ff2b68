/*
 * A one-value section model carrying a class string.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	public class SectionBodyClass
	{
		public string Class { get; set; }
	}
}
