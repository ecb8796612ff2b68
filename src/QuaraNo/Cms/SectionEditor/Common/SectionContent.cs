/*
 * Describes one piece of section content, text, image or YouTube video as chosen by ContentType,
 * and maps its image background onto the section node's media rows. SyncMedia keeps or creates the
 * row for the background's media library id and deletes every other row of the node. RestoreMedia
 * later swaps the bare background for the matching entry in the section's loaded Media list and
 * sets its thumbnail URL.
 */
using System.Collections.Generic;
using System.Linq;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.MediaBrowser.Common;
using QuaraNo.Cms.Nodes;
using QuaraNo.Orm.Entities;
// ReSharper disable PossibleInvalidOperationException

namespace QuaraNo.Cms.SectionEditor.Common
{
	public class SectionContent : ISectionSyncMedia
	{
		public enum SectionContentType
		{
			Text = 1,
			Image = 2,
			Youtube = 3
		}

		/// <summary>
		/// Holds a SectionContentType value as an int, for example 2 for an image; null matches no
		/// type.
		/// </summary>
		public int? ContentType { get; set; }
		public string Text { get; set; }
		public SectionMediaModel Background { get; set; }
		public string YouTubeId { get; set; }

		public bool SyncMedia(CmsRequestContext requestContext, EntityHelper entityHelper, NodeEntity sectionEntity)
		{
			var changesDone = 0;
			var allExistingMedia = entityHelper.FetchCollection<NodeMediaEntity>(NodeMediaFields.FkCmsNode == sectionEntity.Id);

			if (Background?.FkMediaLibrary != null)
			{
				var mediaLibraryId = Background.FkMediaLibrary.GetValueOrDefault();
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
				// Removing the match leaves only stale rows in the list, which the loop below
				// deletes.
				allExistingMedia.Remove(data);
				Background.FkMediaLibrary = data.FkCmsMediaLibrary;
			}
			else
			{
				Background = null;
			}

			foreach (var unmatched in allExistingMedia)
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
			if (ContentType == (int)SectionContentType.Image &&
				Background?.FkMediaLibrary != null)
			{
				var model = section.Media?.FirstOrDefault(m =>
					m.FkMediaLibrary == Background.FkMediaLibrary);

				if (model != null)
				{
					Background = model;
					Background.Thumbnail = requestContext.UrlHelper().Content(model);
					return;
				}
			}
			// Any other case, whether not an image, no library id or no matching media, clears the
			// background.
			Background = null;
		}
	}
}
