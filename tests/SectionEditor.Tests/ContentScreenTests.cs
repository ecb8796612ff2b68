/*
 * Checks the content screen of a new page, signed in and not. Without sign-in the screen answers
 * 401. With sign-in the screen holds the section editor tab with its overview list, the page's Id
 * as the data source, both SectionEditor endpoints, six registered forms, the text shown when a
 * section has no editor, and the versioned sortable script.
 */
using System.Net;

namespace SectionEditor.Tests;

/// <summary>The "Section editor" tab on the portal's content screen of a page.</summary>
[Collection(nameof(ExampleHost))]
public class ContentScreenTests(ExampleHost host)
{
	[Fact]
	public async Task TheContentScreenShowsTheTabWithItsUrlsFormsAndScripts()
	{
		var client = await host.SignedInClient();
		var page = ExampleHost.NewPage();
		// CreateClient makes a client that skips the SignIn request, so the same URL must answer
		// Unauthorized before the signed-in client asks for it.
		Assert.Equal(HttpStatusCode.Unauthorized, (await host.CreateClient().GetAsync("/Portal/Content/" + page)).StatusCode);

		var html = await client.GetStringAsync("/Portal/Content/" + page);

		Assert.Contains("<div class=\"cms-tab\" data-form-reference=\"sectionEditor\">", html);
		Assert.Contains("<ul class=\"overview section-editor\"></ul>", html);
		// The page Id is a uint, so it appears unquoted in the serialized data source.
		Assert.Contains("setDataSource({\"Id\":" + page + "})", html);
		Assert.Contains("url: \"/SectionEditor/SectionDetailsOverview\"", html);
		Assert.Contains("url: \"/SectionEditor/SectionDetailsSave\"", html);
		Assert.Contains("$ul.autoLoadMore({ initialLoad: false, renderView: overview.onRenderView, renderDone: overview.onRenderDone });", html);
		// Each form must be registered with a JSON object whose first property is Path; the check
		// ignores the rest of that object.
		foreach (var form in new[] { "sectionEditorFilter", "sectionMissingForm", "sectionMediaDetails", "mediaBrowserTabs", "mediaBrowser", "mediaBrowserThumbnail" })
			Assert.Contains($"$form.registerForm(\"{form}\", {{\"Path\":", html);
		Assert.Contains("This section has no editor.", html);
		// The v query value differs between builds, so it is only required to be one or more word
		// characters.
		Assert.Matches("<script src=\"/Asset/script/sortable.min.js\\?v=\\w+\"></script>", html);
	}
}
