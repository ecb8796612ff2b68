/*
 * Holds the left and right content of a two-column section and keeps the node's stored media rows
 * in step with them. SyncMedia loads all media rows of the section node, keeps or creates one per
 * image background, deletes the rest and reports whether anything was written. RestoreMedia lets
 * each column refill its own background.
 */
using System.Collections.Generic;
using System.Linq;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.Nodes;
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;
// ReSharper disable PossibleInvalidOperationException

namespace QuaraNo.Cms.SectionEditor.Common
{
	public class Section2ColumnsView : ISectionSyncMedia
	{
		public SectionContent Left { get; set; }
		public SectionContent Right { get; set; }

		public bool SyncMedia(CmsRequestContext requestContext, EntityHelper entityHelper, NodeEntity sectionEntity)
		{
			var changesDone = 0;
			var allExistingMedia = entityHelper.FetchCollection<NodeMediaEntity>(NodeMediaFields.FkCmsNode == sectionEntity.Id);
			var allMatched = new List<NodeMediaEntity>();

			var allContent = new List<SectionContent>().AddNotNull(Left).AddNotNull(Right);
			foreach (var content in allContent)
			{
				// Columns that are not images lose their background, so their media row stays
				// unmatched and is removed below.
				if (content.ContentType != (int)SectionContent.SectionContentType.Image)
				{
					content.Background = null;
					continue;
				}

				if (content.Background?.FkMediaLibrary == null)
				{
					content.Background = null;
					continue;
				}

				var mediaLibraryId = content.Background.FkMediaLibrary.GetValueOrDefault();
				var data = allExistingMedia.FirstOrDefault(e =>
					e.FkCmsMediaLibrary == mediaLibraryId) ?? new NodeMediaEntity
					{
						FkCmsNode = sectionEntity.Id,
						FkCmsMediaLibrary = mediaLibraryId
					};

				if (data.IsDirty)
				{
					data.Save(entityHelper);
					changesDone++;
				}
				allMatched.Add(data);
				content.Background.FkMediaLibrary = data.FkCmsMediaLibrary;
			}

			// Rows fetched but matched by no column are deleted; only deletes that Delete reports
			// as done count as a change.
			foreach (var unmatched in allExistingMedia.Except(allMatched))
			{
				if (entityHelper.Delete(unmatched))
				{
					changesDone++;
				}
			}

			return changesDone > 0;
		}

		public void RestoreMedia(CmsRequestContext requestContext, NodeSectionDetails section)
		{
			Left?.RestoreMedia(requestContext, section);
			Right?.RestoreMedia(requestContext, section);
		}
	}
}
