/*
 * Builds YouTube markup strings for views: a thumbnail URL from a video id, and an iframe tag
 * built from an attribute dictionary that SimpleXmlTagGenerator turns into the final string. The
 * short iframe overload forwards to the full one.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using QuaraNo.Cms.Html;
using QuaraNo.Common.Extensions;

namespace QuaraNo.Cms.SectionEditor.Common
{
	public static class HtmlExtensions
	{
		/// <summary>
		/// Returns a protocol-relative URL, so the thumbnail loads over whatever scheme the page
		/// uses; the id is inserted unchanged.
		/// </summary>
		public static string YoutubeImage(this IHtmlHelper htmlHelper, string youtubeId)
		{
			// img.youtube.com/vi/<insert-youtube-video-id-here>/0.jpg
			return $"//img.youtube.com/vi/{youtubeId}/0.jpg";
		}

		public static string YoutubeIframe(this IHtmlHelper htmlHelper, string youtubeId)
		{
			// The video id doubles as the element id; class, style and title are null so those
			// attributes are left out, and autoplay and full screen stay off.
			return YoutubeIframe(htmlHelper, youtubeId, youtubeId, null, null, null, false, false);
		}

		// <iframe width="500" height="281" src="https://www.youtube-nocookie.com/embed/v51L4PAkz0Q?origin=http://themes.example" frameborder="0" allow="accelerometer; autoplay; encrypted-media; gyroscope; picture-in-picture" allowfullscreen></iframe>
		public static string YoutubeIframe(this IHtmlHelper htmlHelper, string youtubeId,
			string ID, string CssClass, string CssStyle, string title, bool autoPlay, bool allowFullScreen)
		{
			var requestContext = htmlHelper.RequestContext();

			// A null or empty id yields an empty string, so no tag is emitted at all.
			if (string.IsNullOrEmpty(youtubeId))
				return string.Empty;

			// Each optional attribute is added only when its value is non-empty, so the tag
			// carries no empty attributes; every key is added at most once, which keeps Add from
			// throwing.
			var attributes = new Dictionary<string, string>();

			if (!string.IsNullOrEmpty(ID))
			{
				attributes.Add("id", ID);
			}

			if (!string.IsNullOrEmpty(CssClass))
			{
				attributes.Add("class", CssClass);
			}

			if (!string.IsNullOrEmpty(CssStyle))
			{
				attributes.Add("style", CssStyle);
			}

			if (!string.IsNullOrEmpty(title))
			{
				attributes.Add("title", title);
			}

			// Full screen only when asked, as the bare attribute.
			if (allowFullScreen)
			{
				attributes.Add("allowfullscreen", null);
			}

			// Origin uses the current request's domain and always https; autoplay only when asked.
			var url = $"https://www.youtube-nocookie.com/embed/{youtubeId}?origin=https://{requestContext.DomainDns.Dns}" + (autoPlay ? "&autoplay=1" : "");
			attributes.Add("src", url);
			attributes.Add("frameborder", "0");
			attributes.Add("allow", "accelerometer; autoplay; encrypted-media; gyroscope; picture-in-picture");

			return SimpleXmlTagGenerator.Create("iframe", attributes);
		}
	}
}
