/*
 * Calls SyncMedia and RestoreMedia on section models directly, with no host running and no
 * request. Each test saves a fresh section node linked to two media library rows and syncs a
 * model. It then reads back which library ids are still linked to that node. RestoreMedia is given
 * loaded details whose pictures carry filenames, and the test checks the thumbnails it sets or
 * drops.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using QuaraNo.Cms;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.SectionEditor.Common;
using QuaraNo.Orm.Entities;

namespace SectionEditor.Tests;

/// <summary>The media links each section model keeps through SyncMedia, and the pictures RestoreMedia gives back.</summary>
public class MediaSyncTests
{
	/// <summary>
	/// Built over an accessor with no current request and default host options; every test shares
	/// it and none changes it.
	/// </summary>
	private static readonly CmsRequestContext RequestContext = new(new HttpContextAccessor(), Options.Create(new CmsHostOptions()));

	/// <summary>
	/// No transaction is opened, so the node and its links stay in the store after the helper is
	/// disposed; the new node's own Id keeps each test's links apart.
	/// </summary>
	private static NodeEntity SectionLinkedTo(EntityHelper entityHelper, params uint[] mediaLibraryIds)
	{
		var section = new NodeEntity { ContentType = eNodeContentType.Section };
		section.Save(entityHelper);
		foreach (var id in mediaLibraryIds)
			new NodeMediaEntity { FkCmsNode = section.Id, FkCmsMediaLibrary = id }.Save(entityHelper);
		return section;
	}

	/// <summary>
	/// Filtering on this section's Id means only the links of the node made in the same test are
	/// read.
	/// </summary>
	private static List<uint?> Links(EntityHelper entityHelper, NodeEntity section) =>
		entityHelper.FetchCollection<NodeMediaEntity>(NodeMediaFields.FkCmsNode == section.Id).Select(m => m.FkCmsMediaLibrary).ToList();

	private static SectionMediaModel Media(uint id) => new() { FkMediaLibrary = id };
	/// <summary>
	/// Stands for the details as loaded, which RestoreMedia reads filenames from, matched by
	/// library id.
	/// </summary>
	private static NodeSectionDetails Loaded(params SectionMediaModel[] media) => new() { Media = media.ToList() };

	[Fact]
	public void SectionContentKeepsTheLinkItUsesAndDeletesTheStaleOne()
	{
		using var entityHelper = EntityHelper.Create();
		var section = SectionLinkedTo(entityHelper, 901, 902);

		var content = new SectionContent { ContentType = (int)SectionContent.SectionContentType.Image, Background = Media(901) };
		// Image content whose background is 901 keeps that link and deletes the 902 one.
		Assert.True(content.SyncMedia(RequestContext, entityHelper, section));
		Assert.Equal([901u], Links(entityHelper, section));

		// 903 was never linked, so this sync must add a link for it and delete the 901 one.
		content.Background = Media(903);
		Assert.True(content.SyncMedia(RequestContext, entityHelper, section));
		Assert.Equal([903u], Links(entityHelper, section));

		// Content gets the plain /media path from the filename, unlike the header and grid below,
		// which expect the shrink 250x250 path.
		content.RestoreMedia(RequestContext, Loaded(new SectionMediaModel { FkMediaLibrary = 903, Filename = "dunes.jpg" }));
		Assert.Equal("/media/dunes.jpg", content.Background.Thumbnail);
		// Once the content is text, restoring clears the background even though the loaded details
		// still hold 903.
		content.ContentType = (int)SectionContent.SectionContentType.Text;
		content.RestoreMedia(RequestContext, Loaded(Media(903)));
		Assert.Null(content.Background);
	}

	[Fact]
	public void TwoColumnsKeepOnlyTheImageColumnsBackground()
	{
		using var entityHelper = EntityHelper.Create();
		var section = SectionLinkedTo(entityHelper, 911, 912);
		var view = new Section2ColumnsView
		{
			Left = new SectionContent { ContentType = (int)SectionContent.SectionContentType.Image, Background = Media(911) },
			Right = new SectionContent { ContentType = (int)SectionContent.SectionContentType.Text, Background = Media(912) }
		};

		// Only the image column's 911 stays linked; the text column's background is cleared by the
		// sync itself, before any restore.
		Assert.True(view.SyncMedia(RequestContext, entityHelper, section));
		Assert.Equal([911u], Links(entityHelper, section));
		Assert.Null(view.Right.Background);
	}

	[Fact]
	public void HeaderKeepsItsBackgroundOrDropsEveryLink()
	{
		using var entityHelper = EntityHelper.Create();
		var section = SectionLinkedTo(entityHelper, 921, 922);
		var header = new SectionHeaderView { Title = "Welcome", Background = Media(922) };

		// The 922 background keeps its link and 921 goes; this call returns false, where the later
		// call with no background returns true.
		Assert.False(header.SyncMedia(RequestContext, entityHelper, section));
		Assert.Equal([922u], Links(entityHelper, section));
		header.RestoreMedia(RequestContext, Loaded(new SectionMediaModel { FkMediaLibrary = 922, Filename = "harbour.jpg" }));
		Assert.Equal("/media/thumbnail/shrink/250x250/harbour.jpg", header.Background.Thumbnail);

		// With no background left, every link of the section is deleted.
		header.Background = null;
		Assert.True(header.SyncMedia(RequestContext, entityHelper, section));
		Assert.Empty(Links(entityHelper, section));
	}

	[Fact]
	public void ImageGridLinksEachPictureWithALibraryIdAndRestoresMissingThumbnails()
	{
		using var entityHelper = EntityHelper.Create();
		var section = SectionLinkedTo(entityHelper, 931, 932);
		// The third picture has no library id and is skipped; 933 gets a new link and 932 goes.
		var grid = new SectionImageGridView { Media = [Media(931), Media(933), new SectionMediaModel()] };

		Assert.True(grid.SyncMedia(RequestContext, entityHelper, section));
		// Order() is used because the test does not rely on the order in which the links are
		// stored.
		Assert.Equal([931u, 933u], Links(entityHelper, section).Order());

		// The loaded 933 has no filename, so this thumbnail, already set, must come through the
		// restore unchanged.
		grid.Media[1].Thumbnail = "/kept.jpg";
		grid.RestoreMedia(RequestContext, Loaded(new SectionMediaModel { FkMediaLibrary = 931, Filename = "a.jpg" }, Media(933)));
		Assert.Equal("/media/thumbnail/shrink/250x250/a.jpg", grid.Media[0].Thumbnail);
		Assert.Equal("/kept.jpg", grid.Media[1].Thumbnail);
	}
}
