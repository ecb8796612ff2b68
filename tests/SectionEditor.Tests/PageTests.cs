/*
 * Tests that a node's public page renders its sections: sections are saved through the signed-in
 * HTTP API, then the page is fetched with an unsigned client and its HTML is checked. Body-class
 * sections merge into the body tag's class attribute. A section whose view file is missing becomes
 * an HTML comment naming the path, and the other sections still render. The video helpers are
 * called directly on a proxy HTML helper whose only working member is its view context, with a
 * fixed request host so the embed origin can be checked.
 */
using System.Reflection;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Cms;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.SectionEditor.Common;
using QuaraNo.Orm.Entities;

namespace SectionEditor.Tests;

/// <summary>The public page renders a node's sections.</summary>
[Collection(nameof(ExampleHost))]
public class PageTests(ExampleHost host)
{
	[Fact]
	public async Task ThePageBodyCarriesTheClassesOfItsBodyClassSections()
	{
		var client = await host.SignedInClient();
		var page = ExampleHost.NewPage();
		await ExampleHost.PostOk(client, "SectionDetailsSave", new
		{
			PkNode = page,
			Sections = new[] { new { SectionUID = ExampleHost.BodyClassUid, ViewModel = new { Class = "dark" } }, new { SectionUID = ExampleHost.BodyClassUid, ViewModel = new { Class = "wide" } } }
		});

		// The page is read with an unsigned client, so it must render without sign-in; the two
		// classes appear space-joined in the order they were submitted.
		Assert.Contains("<body class=\"dark wide\">", await host.CreateClient().GetStringAsync("/Page/" + page));
	}

	[Fact]
	public async Task ASectionWhoseViewIsGoneLeavesACommentAndTheOthersStillRender()
	{
		var client = await host.SignedInClient();
		var page = ExampleHost.NewPage();
		// This section type points at a view path with no view file, so rendering it must fail
		// without breaking the page.
		var gone = new NodeViewEntity { Guid = Guid.NewGuid(), ViewType = eNodeViewType.Section, Label = "Gone", ViewPath = "~/Portal/Views/Gone.cshtml", DateModified = DateTime.Now };
		// The view row is stored and its helper disposed before the API call, so the save can find
		// the type by its Guid.
		using (var entityHelper = EntityHelper.Create()) gone.Save(entityHelper);
		await ExampleHost.PostOk(client, "SectionDetailsSave", new
		{
			PkNode = page,
			Sections = new object[] { new { SectionUID = gone.Guid.ToString(), ViewModel = new { Text = "hello" } }, new { SectionUID = ExampleHost.BodyClassUid, ViewModel = new { Class = "dark" } } }
		});

		var html = await host.CreateClient().GetStringAsync("/Page/" + page);

		// The missing view shows up as an HTML comment holding its path, and the body-class
		// section saved after it still applies.
		Assert.Contains("<!-- ", html);
		Assert.Contains("~/Portal/Views/Gone.cshtml", html);
		Assert.Contains("<body class=\"dark\">", html);
	}

	[Fact]
	public void YoutubeHelpersWriteTheFrameForTheRequestsHostWithAutoplayAndFullScreenOnlyWhenAsked()
	{
		var services = new ServiceCollection().AddCmsHost(null).BuildServiceProvider();
		var httpContext = new DefaultHttpContext { RequestServices = services };
		// The request host is what the iframe's origin parameter must echo, so the same context is
		// given to the accessor and the view context.
		httpContext.Request.Host = new HostString("themes.example");
		services.GetRequiredService<IHttpContextAccessor>().HttpContext = httpContext;
		// Every call on this IHtmlHelper goes to ViewContextOnly.Invoke; the cast through object
		// reaches the proxy instance so its field can be set.
		var html = DispatchProxy.Create<IHtmlHelper, ViewContextOnly>();
		((ViewContextOnly)(object)html).ViewContext = new ViewContext { HttpContext = httpContext };

		var plain = html.YoutubeIframe("v51L4PAkz0Q");
		Assert.StartsWith("<iframe id=\"v51L4PAkz0Q\" ", plain);
		Assert.Contains(" src=\"https://www.youtube-nocookie.com/embed/v51L4PAkz0Q?origin=https://themes.example\"", plain);
		Assert.DoesNotContain("allowfullscreen", plain, StringComparison.OrdinalIgnoreCase);
		Assert.DoesNotContain("autoplay=1", plain);
		// The sixth argument turns on autoplay and the seventh full screen; autoplay is added to
		// the query with an HTML-encoded ampersand.
		var autoPlay = html.YoutubeIframe("v51L4PAkz0Q", null, null, null, null, true, false);
		Assert.Contains(" src=\"https://www.youtube-nocookie.com/embed/v51L4PAkz0Q?origin=https://themes.example&amp;autoplay=1\"", autoPlay);
		var full = html.YoutubeIframe("v51L4PAkz0Q", null, "video", null, "Trailer", false, true);
		// Splitting on spaces and requiring a single match checks that the allowfullscreen
		// attribute is written exactly once.
		Assert.Single(full.Split(' '), a => a.StartsWith("allowfullscreen", StringComparison.OrdinalIgnoreCase));
		Assert.Contains(" class=\"video\" title=\"Trailer\"", full);
		// An empty video id yields an empty string rather than a frame.
		Assert.Equal("", html.YoutubeIframe(""));
		Assert.Equal("//img.youtube.com/vi/v51L4PAkz0Q/0.jpg", html.YoutubeImage("v51L4PAkz0Q"));
	}

	/// <summary>An HTML helper that only knows its view context, all that the Youtube helpers read.</summary>
	public class ViewContextOnly : DispatchProxy
	{
		public ViewContext ViewContext;
		/// <summary>
		/// Any member other than the ViewContext getter throws, so the test fails if a helper reads
		/// anything else.
		/// </summary>
		protected override object Invoke(MethodInfo method, object[] args) =>
			method.Name == "get_ViewContext" ? ViewContext : throw new NotSupportedException(method.Name);
	}
}
