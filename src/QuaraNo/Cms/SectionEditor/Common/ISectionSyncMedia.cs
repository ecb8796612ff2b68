/*
 * Contract for section models that save their media with a section entity and later refill it from
 * stored details.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	using Orm.Entities;

	public interface ISectionSyncMedia
	{
		bool SyncMedia(CmsRequestContext requestContext, EntityHelper entityHelper, Cms.Entities.NodeEntity sectionEntity);
		void RestoreMedia(CmsRequestContext requestContext, NodeSectionDetails section);
	}
}
