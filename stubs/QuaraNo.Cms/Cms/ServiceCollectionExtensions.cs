// Stands in for the CMS host: registers the host services plug-ins take in.
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Cms.MediaBrowser.Common;
using QuaraNo.Cms.Portal;
using QuaraNo.Cms.Views;

namespace QuaraNo.Cms
{
	public static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddCmsHost(this IServiceCollection services, string layout)
		{
			services.AddHttpContextAccessor();
			services.Configure<CmsHostOptions>(o => o.Layout = layout);
			services.AddScoped<CmsRequestContext>();
			services.AddSingleton<ICmsExtenderService, CmsExtenderService>();
			services.AddSingleton<ICmsMediaLibraryService, CmsMediaLibraryService>();
			services.AddSingleton<ViewDescriptorService>();
			services.AddSingleton<NodeViewDescriptorService>();
			return services;
		}
	}
}
