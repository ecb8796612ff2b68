/*
 * Section model holding only a YouTube video id.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	using Cms.MediaBrowser.Common;

	public class SectionVideo
	{
		#region Properties
		public string YouTubeId { get; set; }
		#endregion
	}
}
