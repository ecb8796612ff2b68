// Stands in for the CMS host: the request context the plug-in's services and views use.
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using QuaraNo.Cms.Html;
using QuaraNo.Cms.MediaBrowser.Common;
using QuaraNo.Common.Imaging;

namespace QuaraNo.Cms
{
	/// <summary>The host site's settings: the layout its pages use.</summary>
	public class CmsHostOptions
	{
		public string Layout { get; set; }
	}

	public class DomainDns(string dns)
	{
		public string Dns { get; } = dns;
	}

	public class ApplicationInfo
	{
		internal static readonly ApplicationInfo Current = new();
		public string RuntimeHash { get; } = Guid.NewGuid().ToString("N").Substring(0, 8);
	}

	/// <summary>The urls of the assets registered while it collects.</summary>
	public class AssetCollection
	{
		public List<string> FetchedList { get; } = new();

		internal void Add(string url)
		{
			if (!FetchedList.Contains(url)) FetchedList.Add(url);
		}
	}

	public class CmsUrlHelper(HttpContext httpContext)
	{
		public string Content(string path) =>
			path != null && path.StartsWith("~/") ? httpContext?.Request.PathBase.Value + path.Substring(1) : path;

		public string Content(MediaBrowserFileModel media) => media == null ? null : Content("~/media/" + media.Filename);

		public string Content(MediaBrowserFileModel media, ThumbnailScaling scaling, int width, int height) =>
			media == null ? null : Content($"~/media/thumbnail/{scaling.ToString().ToLowerInvariant()}/{width}x{height}/{media.Filename}");
	}

	public class CmsViewHelper(string layout)
	{
		public CssClassContainer BodyClass { get; set; }
		public string DetectLayout() => layout;
	}

	/// <summary>One per request scope: the request, its view helper and the assets its views register.</summary>
	public class CmsRequestContext(IHttpContextAccessor httpContextAccessor, IOptions<CmsHostOptions> options) : IDisposable
	{
		private HttpContext _localHttpContext;
		internal CmsViewHelper ViewHelper;

		public HttpContext HttpContext => _localHttpContext ?? httpContextAccessor.HttpContext;
		public DomainDns DomainDns => new(HttpContext?.Request.Host.Host);
		public AssetCollection Scripts { get; private set; } = new();
		public AssetCollection Css { get; private set; } = new();
		public AssetCollection Modules { get; private set; } = new();
		internal string Layout => options.Value.Layout;

		public CmsUrlHelper UrlHelper() => new(HttpContext);
		public ApplicationInfo ApplicationInfo() => Cms.ApplicationInfo.Current;

		/// <summary>Runs the action with fresh asset collections that receive what is registered meanwhile.</summary>
		public void CollectRegisteredAsset(Action<CmsRequestContext, AssetCollection, AssetCollection, AssetCollection> action)
		{
			var (scripts, css, modules) = (Scripts, Css, Modules);
			(Scripts, Css, Modules) = (new(), new(), new());
			try
			{
				action(this, Scripts, Css, Modules);
			}
			finally
			{
				(Scripts, Css, Modules) = (scripts, css, modules);
			}
		}

		internal CmsRequestContext UseLocalHttpContext(HttpContext httpContext)
		{
			_localHttpContext = httpContext;
			return this;
		}

		public void Dispose() => _localHttpContext = null;
	}

	public static class CmsRequestContextAdditionalExtensions
	{
		public static CmsViewHelper ViewHelper(this CmsRequestContext requestContext) =>
			requestContext.ViewHelper ??= new CmsViewHelper(requestContext.Layout);
	}
}

namespace QuaraNo.Cms.Requests
{
	public static class ServiceScopeRequestExtensions
	{
		/// <summary>The scope's request context as the system account, on a local request whose services are the scope's.</summary>
		public static CmsRequestContext CreateLocalRequestSystemAccountContext(this IServiceScope scope) =>
			scope.ServiceProvider.GetRequiredService<CmsRequestContext>()
				.UseLocalHttpContext(new DefaultHttpContext
				{
					RequestServices = scope.ServiceProvider,
					User = new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.Name, "system")], "System"))
				});
	}
}

namespace QuaraNo.Cms.Html
{
	public class CssClassContainer
	{
		private readonly List<string> _classes = new();
		public void Add(string cssClass) => _classes.Add(cssClass);
		public override string ToString() => string.Join(" ", _classes);
	}

	public static class RequestContextHtmlHelperExtensions
	{
		public static CmsRequestContext RequestContext(this IHtmlHelper htmlHelper) =>
			htmlHelper.ViewContext.HttpContext.RequestServices.GetRequiredService<CmsRequestContext>();
	}
}
