// Stands in for the CMS host program: loads the plug-in the way the CMS does, with the stand-in's host
// services, a stand-in sign-in, and the data a run needs.
using System.Reflection;
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Newtonsoft.Json.Serialization;
using QuaraNo.Cms;
using QuaraNo.Cms.Entities;
using QuaraNo.Orm.Entities;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

var plugin = Assembly.Load("QuaraNo.Cms.SectionEditor");
builder.Services.AddControllersWithViews()
	.AddApplicationPart(plugin)
	.AddNewtonsoftJson(o => o.SerializerSettings.ContractResolver = new DefaultContractResolver());
builder.Services.AddCmsHost("~/Views/Shared/_Site.cshtml");
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();

// The CMS creates each ICmsServiceInstance class of a plug-in, lets it add services, and configures it once built.
var instances = plugin.GetTypes().Where(t => typeof(ICmsServiceInstance).IsAssignableFrom(t) && !t.IsAbstract)
	.Select(Activator.CreateInstance).ToList();
foreach (var instance in instances.OfType<ICmsConfigureServices>()) instance.ConfigureServices(builder.Services);

var app = builder.Build();
app.UseStaticFiles();
app.UseAuthentication();

// Stand-in sign-in: the caller becomes a portal user with the role asked for (PortalContent by default).
app.MapGet("/SignIn", async (HttpContext context, string role) =>
{
	var identity = new ClaimsIdentity([new Claim(ClaimTypes.Name, "editor"), new Claim(ClaimTypes.Role, role ?? "PortalContent")],
		CookieAuthenticationDefaults.AuthenticationScheme);
	await context.SignInAsync(new ClaimsPrincipal(identity));
	return Results.Text("Signed in as editor (" + (role ?? "PortalContent") + ")");
});
app.MapGet("/Asset/script/jquery.min.js", () => Results.File(Path.Combine(app.Environment.ContentRootPath, "node_modules/jquery/dist/jquery.min.js"), "text/javascript"));
app.MapGet("/Asset/script/sortable.min.js", () => Results.File(Path.Combine(app.Environment.ContentRootPath, "node_modules/sortablejs/Sortable.min.js"), "text/javascript"));
app.MapControllerRoute("page", "Page/{id}", new { controller = "Page", action = "Show" });
app.MapControllerRoute("content", "Portal/Content/{id}", new { controller = "Portal", action = "Content" });
app.MapControllerRoute("default", "{controller}/{action}");

foreach (var instance in instances.OfType<ICmsConfigure>()) instance.Configure(app, app.Environment, app.Services.GetRequiredService<ILoggerFactory>());

// The data a run needs: a page shown through the plug-in's section view, and two media files.
using (var entityHelper = EntityHelper.Create())
{
	var sectionView = entityHelper.FetchEntity<NodeViewEntity>(NodeViewFields.Guid == new Guid("07c28a74-9f70-4102-934b-9eed93795035"));
	var page = new NodeEntity { ContentType = eNodeContentType.Page, State = eNodeState.Active, FkView = sectionView.Id, DateCreated = DateTime.Now };
	page.Save(entityHelper);
	var media = new[] { new MediaLibraryEntity { Filename = "harbour.jpg", Description = "The harbour at dawn" }, new MediaLibraryEntity { Filename = "dunes.jpg", Description = "Dunes in the wind" } };
	foreach (var file in media) file.Save(entityHelper);
	Console.WriteLine($"Page node: {page.Id}; media library: {string.Join(", ", media.Select(m => m.Id + " " + m.Filename))}");
}

app.Run();
