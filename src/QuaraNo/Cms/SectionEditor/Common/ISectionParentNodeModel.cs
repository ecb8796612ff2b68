/*
 * Lets a section model carry the site node it sits under.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	using Cms.Nodes;

	public interface ISectionParentNodeModel
	{
		SiteNode ParentNode { get; set; }
	}
}
