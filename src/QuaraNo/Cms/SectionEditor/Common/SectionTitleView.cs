/*
 * Section model with one title that validation requires.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	using Orm;
	using System.ComponentModel.DataAnnotations;

	public class SectionTitleView
	{
		[Required]
		public string Title { get; set; }
	}
}
