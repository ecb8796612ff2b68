/*
 * Checks what the host leaves behind once it is running: exactly one tab at the content location,
 * with the section editor's label and view path, and a body-class section that the overview action
 * lists for a new page under a fixed UID, with an editor form that edits Class.
 */
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Cms.Portal;

namespace SectionEditor.Tests;

[Collection(nameof(ExampleHost))]
public class HostStartTests(ExampleHost host)
{
	[Fact]
	public async Task StartRegistersTheTabAndCataloguesTheBodyClassSection()
	{
		var client = await host.SignedInClient();

		var tab = Assert.Single(host.Services.GetRequiredService<ICmsExtenderService>().Tabs(CmsExtenderViewLocation.Content));
		Assert.Equal("Section editor", tab.Label);
		Assert.Equal("~/Portal/Views/SectionEditor/SectionEditor.cshtml", tab.ViewPath);

		var overview = await ExampleHost.PostOk(client, "SectionDetailsOverview", new { Id = ExampleHost.NewPage() });
		Assert.True((bool)overview["Succes"]);
		// Assert.Single with a predicate needs exactly one section with that UID, so a second
		// catalogued copy also fails.
		var section = Assert.Single(overview["FormData"]["Sections"], s => (string)s["UID"] == ExampleHost.BodyClassUid);
		Assert.Equal("Body class", (string)section["Label"]);
		Assert.Contains("data-prop=\"Class\"", (string)section["EditorForm"]["Html"]);
	}
}
