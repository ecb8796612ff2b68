/*
 * Keeps a section's stored media rows in step with the editor's image list and refills missing
 * thumbnails. SyncMedia matches each list item to an existing row by media library id, saves new
 * or changed rows and deletes unmatched ones. RestoreMedia reads the section's stored media to
 * build thumbnail URLs.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	using Cms;
	using Cms.Entities;
	using Cms.MediaBrowser.Common;
	using Orm;
	using Orm.Entities;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using QuaraNo.Common.Imaging;

	public class SectionImageGridView : ISectionSyncMedia
	{
		#region Properties
		public List<SectionMediaModel> Media { get; set; }
		#endregion

		#region Methods
		
		/// <summary>
		/// Returns true only when at least one row was saved, so deletions alone leave the result
		/// false.
		/// </summary>
		public bool SyncMedia(CmsRequestContext requestContext, EntityHelper entityHelper, NodeEntity sectionEntity)
		{
			int mediaAcitons = 0;
			List<NodeMediaEntity> media = entityHelper.FetchCollection<NodeMediaEntity>(NodeMediaFields.FkCmsNode == sectionEntity.Id);

			// Create or update entity.
			foreach (var file in Media)
			{
				// Items without a library id are skipped, so any row they had falls to the delete
				// loop.
				if (file.FkMediaLibrary.HasValue)
				{
					uint id = file.FkMediaLibrary.Value;
					NodeMediaEntity mediaEntity = media.FirstOrDefault(e => e.FkCmsMediaLibrary == id);
					if (mediaEntity == null)
					{
						mediaEntity = new NodeMediaEntity();
						mediaEntity.FkCmsNode = sectionEntity.Id;
						mediaEntity.FkCmsMediaLibrary = id;
					}
					
					// Save changes.
					if (mediaEntity.IsDirty)
					{
						mediaEntity.Save(entityHelper);
						mediaAcitons++;
					}

					// Removing the match keeps it out of the delete loop. A new row was never
					// listed, so a repeated id finds nothing and creates another.
					media.Remove(mediaEntity);
					file.FkMediaLibrary = mediaEntity.FkCmsMediaLibrary;
				}
			}

			// Delete entities that no longer exists.
			foreach (var entity in media)
			{
				entityHelper.Delete(entity);
			}

			return mediaAcitons > 0;
		}

		public void RestoreMedia(CmsRequestContext requestContext, NodeSectionDetails section)
		{
			if (Media.IsEmpty())
			{
				return;
			}

			// Restore media.
			foreach (var media in Media.Where(m => m.FkMediaLibrary.HasValue))
			{
				// Null when the section has no media or none with this library id.
				var mediaInfo = section.Media?.FirstOrDefault(m => m.FkMediaLibrary == media.FkMediaLibrary);

				// Existing thumbnails are kept; only missing ones are built at 250 by 250.
				if (media.Thumbnail == null)
				{
					media.Thumbnail = requestContext.UrlHelper().Content(mediaInfo, default(ThumbnailScaling), 250, 250);
				}
			}
		}
		#endregion
	}

	public class SectionMediaModel : MediaBrowserFileModel
	{
		#region Properties

		[NodeMediaField(NodeMediaFieldIndex.Title)]
		public virtual string Title { get; set; }

		[NodeMediaField(NodeMediaFieldIndex.Url)]
		public virtual string Url { get; set; }

		/// <summary>
		/// Mapped to both a node media field and a media library field, with priorities 1 and 2.
		/// </summary>
		[NodeMediaField(NodeMediaFieldIndex.Description, Priority = 1)]
		[MediaLibraryField(MediaLibraryFieldIndex.Description, Priority = 2)]
		public override string Description { get; set; }

		#endregion
	}
}
