/*
 * Section model with a background media item and a list of call-to-action strings. On save it
 * keeps the section's node-media link rows in step with Background, and on load it refills the
 * Background thumbnail from the section's joined media.
 */
using System.Collections.Generic;
using System.Linq;
using QuaraNo.Cms;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.MediaBrowser.Common;
using QuaraNo.Common;
using QuaraNo.Common.Imaging;
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.SectionEditor.Common;

public class SectionHeaderView : SectionTitleView, ISectionSyncMedia
{
    public SectionMediaModel Background { get; set; }
    public List<string> Cta { get; set; }

    /// <summary>
    /// Keeps or creates the link for the background media Id and deletes every other link; with no
    /// background, all links are deleted and Background is cleared. Returns true only when a new
    /// link was saved or the bulk delete removed rows, not when the loop below deletes leftovers.
    /// </summary>
    public virtual bool SyncMedia(CmsRequestContext requestContext, EntityHelper entityHelper, NodeEntity sectionEntity)
    {
        var n = 0;
        var  nodeMedia = entityHelper.FetchCollection<NodeMediaEntity>(NodeMediaFields.FkCmsNode == sectionEntity.Id);

        if (Background?.FkMediaLibrary is uint fkMediaLibrary)
        {
            var mediaEntity = nodeMedia.FirstOrDefault(e => e.FkCmsMediaLibrary == fkMediaLibrary) ?? new NodeMediaEntity() { FkCmsNode = sectionEntity.Id, FkCmsMediaLibrary = fkMediaLibrary };

            if (mediaEntity.IsDirty)
            {
                mediaEntity.Save(entityHelper);
                n++;
            }

            // Taking the kept link out of the list spares it from the delete loop below.
            nodeMedia.Remove(mediaEntity);
            Background.FkMediaLibrary = mediaEntity.FkCmsMediaLibrary;
        }
        else
        {
            // Delete all relations
            if (entityHelper.DeleteEntities<NodeMediaEntity>(NodeMediaFields.FkCmsNode == sectionEntity.Id) > 0)
            {
                n++;
            }

            Background = null;
        }


        foreach (var del in nodeMedia)
        {
            entityHelper.Delete(del);
        }

        return n > 0;
    }

    /// <summary>
    /// Background survives only if its media Id is among the section's joined media; it then gets a
    /// 250 by 250 shrunk thumbnail URL, and otherwise it is set to null.
    /// </summary>
    public void RestoreMedia(CmsRequestContext requestContext, NodeSectionDetails section)
    {
        if (Background?.FkMediaLibrary != null && section.Media?.FirstOrDefault(m => m.FkMediaLibrary == Background.FkMediaLibrary) is SectionMediaModel media)
        {
            if (Background == null)
            {
                Background = media;
            }

            Background.Thumbnail = requestContext.UrlHelper().Content(media, ThumbnailScaling.Shrink, 250, 250);
        }
        else
        {
            Background = null;
        }
    }

    bool MatchesBackground(SectionMediaModel m) => m.FkMediaLibrary == Background.FkMediaLibrary;
}
