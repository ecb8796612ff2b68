using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.Example.Controllers;
using QuaraNo.Orm.Entities;

namespace SectionEditor.Tests;

/// <summary>One example host for all tests: like the CMS, one host keeps the in-memory store.</summary>
[CollectionDefinition(nameof(ExampleHost))]
public class ExampleHostCollection : ICollectionFixture<ExampleHost>;

/// <summary>The example host, started in-process the way the README starts it.</summary>
public class ExampleHost : WebApplicationFactory<PageController>
{
	public const string BodyClassUid = "68cb42e8-4005-4fa4-a578-d48fe9f53f12";

	public async Task<HttpClient> SignedInClient(string role = "PortalContent")
	{
		var client = CreateClient();
		(await client.GetAsync("/SignIn?role=" + role)).EnsureSuccessStatusCode();
		return client;
	}

	/// <summary>A page of its own, shown through the section view, so tests sharing the in-memory store do not meet.</summary>
	public static uint NewPage()
	{
		using var entityHelper = EntityHelper.Create();
		var sectionView = entityHelper.FetchEntity<NodeViewEntity>(NodeViewFields.Guid == new Guid("07c28a74-9f70-4102-934b-9eed93795035"));
		var page = new NodeEntity { ContentType = eNodeContentType.Page, State = eNodeState.Active, FkView = sectionView.Id };
		page.Save(entityHelper);
		return page.Id.Value;
	}

	public static async Task<HttpResponseMessage> Post(HttpClient client, string action, object body)
	{
		var request = new HttpRequestMessage(HttpMethod.Post, "/SectionEditor/" + action) { Content = JsonContent.Create(body) };
		request.Headers.Add("X-Requested-With", "XMLHttpRequest");
		return await client.SendAsync(request);
	}

	public static async Task<JObject> PostOk(HttpClient client, string action, object body)
	{
		var response = await Post(client, action, body);
		response.EnsureSuccessStatusCode();
		return JObject.Parse(await response.Content.ReadAsStringAsync());
	}
}
