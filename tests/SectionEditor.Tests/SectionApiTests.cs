/*
 * Tests the SectionDetailsOverview and SectionDetailsSave endpoints. Small helpers build section
 * payloads and wrap the calls, and each test starts from a fresh page. A save replaces the page's
 * whole section list. The submitted order becomes Prio starting at 0, sections with an Id are
 * updated and those without are created. Unknown types are skipped, and sections left out are
 * removed along with their media links. A save with a duplicate Id fails and changes nothing.
 * Requests that lack their key, a sign-in or rights are refused with 400, 401 and 403.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using QuaraNo.Cms.Entities;
using QuaraNo.Orm.Entities;

namespace SectionEditor.Tests;

/// <summary>Loading and saving a page's sections through the host's HTTP API.</summary>
[Collection(nameof(ExampleHost))]
public class SectionApiTests(ExampleHost host)
{
	private const string BodyClass = ExampleHost.BodyClassUid;

	/// <summary>
	/// With no id the cast leaves Id null, which the save treats as a new section.
	/// </summary>
	private static object Section(string uid, object viewModel, JToken id = null) => new { Id = (uint?)id, SectionUID = uid, ViewModel = viewModel };

	private static async Task<JArray> Save(HttpClient client, uint page, params object[] sections)
	{
		var response = await ExampleHost.PostOk(client, "SectionDetailsSave", new { PkNode = page, Sections = sections });
		// Succes is the API's own result flag, checked on top of the HTTP status, and its Error
		// text becomes the failure message.
		Assert.True((bool)response["Succes"], (string)response["Error"]);
		return (JArray)response["Data"]["Sections"];
	}

	private static async Task<JArray> Load(HttpClient client, uint page) =>
		(JArray)(await ExampleHost.PostOk(client, "SectionDetailsOverview", new { Id = page }))["Data"]["Sections"];

	/// <summary>A section type whose model is SectionContent: a view row pointing at the compiled SectionContent form.</summary>
	private static string ContentSectionType()
	{
		using var entityHelper = EntityHelper.Create();
		var view = new NodeViewEntity
		{
			Guid = Guid.NewGuid(), ViewType = eNodeViewType.Section, Label = "Content", DateModified = DateTime.Now,
			ViewPath = "~/Portal/Views/SectionEditor/Forms/SectionContent.cshtml", EditorPath = "~/Portal/Views/SectionEditor/Forms/SectionContent.cshtml"
		};
		view.Save(entityHelper);
		return view.Guid.ToString();
	}

	[Fact]
	public async Task LoadGivesTheSectionsInPrioOrderWithRendererAndModel()
	{
		var client = await host.SignedInClient();
		var page = ExampleHost.NewPage();
		await Save(client, page, Section(BodyClass, new { Class = "dark" }), Section(BodyClass, new { Class = "wide" }));

		// The overview takes the page key as Id, whereas the save takes it as PkNode.
		var response = await ExampleHost.PostOk(client, "SectionDetailsOverview", new { Id = page });

		Assert.True((bool)response["Succes"]);
		// FormData lists the section types the editor can offer, and the body-class type must be
		// among them.
		Assert.Contains(response["FormData"]["Sections"], s => (string)s["UID"] == BodyClass);
		var sections = (JArray)response["Data"]["Sections"];
		Assert.Equal(["dark", "wide"], sections.Select(s => (string)s["ViewModel"]["Class"]));
		Assert.Equal([0, 1], sections.Select(s => (int)s["Prio"]));
		var renderer = sections[0]["ViewRenderer"];
		Assert.Equal("Body class", (string)renderer["Label"]);
		Assert.Equal("~/Portal/Views/SectionEditor/Templates/TemplateBodyClass.cshtml", (string)renderer["ViewPath"]);
		Assert.Equal("~/Portal/Views/SectionEditor/Forms/TemplateBodyClass.cshtml", (string)renderer["EditorPath"]);
		Assert.Equal(BodyClass, (string)renderer["UID"]);
	}

	[Fact]
	public async Task SaveUpdatesInTheSubmittedOrderSkipsUnknownTypesAndDropsWhatIsLeftOut()
	{
		var client = await host.SignedInClient();
		var page = ExampleHost.NewPage();
		// first keeps the three stored sections by position, so later saves can refer to their
		// ids.
		var first = await Save(client, page, Section(BodyClass, new { Class = "dark" }), Section(BodyClass, new { Class = "wide" }), Section(BodyClass, new { Class = "gone" }));

		// The second save reorders first[1] before first[0], adds a section of a random, unknown
		// type and one new section, and leaves out first[2].
		var saved = await Save(client, page,
			Section(BodyClass, new { Class = "wider" }, first[1]["Id"]),
			Section(Guid.NewGuid().ToString(), new { Class = "unknown" }),
			Section(BodyClass, new { Class = "dark" }, first[0]["Id"]),
			Section(BodyClass, new { Class = "new" }));

		// Four sections go in, the unknown type is skipped, and three come back with Prio 0, 1 and
		// 2 in submitted order.
		Assert.Equal(["wider", "dark", "new"], saved.Select(s => (string)s["ViewModel"]["Class"]));
		Assert.Equal([0, 1, 2], saved.Select(s => (int)s["Prio"]));
		Assert.Equal([first[1]["Id"], first[0]["Id"]], saved.Take(2).Select(s => s["Id"]));
		// The section left out of the second save no longer exists.
		Assert.DoesNotContain(saved, s => (uint)s["Id"] == (uint)first[2]["Id"]);
	}

	[Fact]
	public async Task NewContentSectionKeepsItsPictureAndADroppedOneTakesItsLinks()
	{
		var client = await host.SignedInClient();
		var page = ExampleHost.NewPage();
		var content = ContentSectionType();
		// The background names a media library row by key, and the save fills in that row's
		// filename, thumbnail and description.
		var image = new { ContentType = 2, Background = new { FkMediaLibrary = 1 } };

		var saved = await Save(client, page, Section(content, image));

		var background = saved.Single()["ViewModel"]["Background"];
		Assert.Equal("harbour.jpg", (string)background["Filename"]);
		Assert.Equal("/media/harbour.jpg", (string)background["Thumbnail"]);
		Assert.Equal("The harbour at dawn", (string)background["Description"]);

		var sectionId = (uint)saved.Single()["Id"];
		// An empty list removes the section, and its NodeMedia rows, keyed by the section's id,
		// must go with it.
		await ExampleHost.PostOk(client, "SectionDetailsSave", new { PkNode = page, Sections = Array.Empty<object>() });
		using var entityHelper = EntityHelper.Create();
		Assert.Empty(entityHelper.FetchCollection<NodeMediaEntity>(NodeMediaFields.FkCmsNode == sectionId));
	}

	[Fact]
	public async Task ADuplicateIdFailsTheSaveAndLeavesTheSectionsAsTheyWere()
	{
		var client = await host.SignedInClient();
		var page = ExampleHost.NewPage();
		var stored = await Save(client, page, Section(BodyClass, new { Class = "dark" }));
		var id = stored[0]["Id"];

		// Post is used rather than PostOk because this save is expected to fail.
		var response = await ExampleHost.Post(client, "SectionDetailsSave",
			new { PkNode = page, Sections = new[] { Section(BodyClass, new { Class = "x" }, id), Section(BodyClass, new { Class = "y" }, id) } });

		Assert.False(response.IsSuccessStatusCode);
		// The page still holds only the original "dark" section, so nothing of the failed save was
		// kept.
		Assert.Equal("dark", (string)(await Load(client, page)).Single()["ViewModel"]["Class"]);
	}

	[Fact]
	public async Task RequestsWithoutTheirKeyOrRightsAreRefused()
	{
		var client = await host.SignedInClient();
		// A missing Id or PkNode gives BadRequest, an unsigned client gives Unauthorized, and a
		// client signed in as Visitor gives Forbidden.
		Assert.Equal(HttpStatusCode.BadRequest, (await ExampleHost.Post(client, "SectionDetailsOverview", new { })).StatusCode);
		Assert.Equal(HttpStatusCode.BadRequest, (await ExampleHost.Post(client, "SectionDetailsSave", new { Sections = Array.Empty<object>() })).StatusCode);
		Assert.Equal(HttpStatusCode.Unauthorized, (await ExampleHost.Post(host.CreateClient(), "SectionDetailsOverview", new { Id = 1 })).StatusCode);
		Assert.Equal(HttpStatusCode.Forbidden, (await ExampleHost.Post(await host.SignedInClient("Visitor"), "SectionDetailsOverview", new { Id = 1 })).StatusCode);
	}
}
