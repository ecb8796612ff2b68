/*
 * Filter model carrying a single section string.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	public class SectionEditorFilter
	{
		public string Section { get; set; }
    }
}
