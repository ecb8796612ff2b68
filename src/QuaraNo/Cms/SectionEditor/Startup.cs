/*
 * Plugs the section editor into the CMS. It registers SectionEditorService as a singleton, and at
 * startup adds a "Section editor" tab to the content view when an extender service is available.
 * It then resolves the shared service and calls ForceUpdate on it once.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using QuaraNo.Cms.Nodes;
using QuaraNo.Cms.Portal;
using QuaraNo.Cms.SectionEditor.Common;

namespace QuaraNo.Cms.SectionEditor
{
	public class Startup : ICmsServiceInstance, ICmsConfigureServices, ICmsConfigure
	{
		public virtual void ConfigureServices(IServiceCollection services)
		{
			services.AddSingleton<SectionEditorService>();
		}

		public virtual void Configure(IApplicationBuilder app, IWebHostEnvironment env, ILoggerFactory loggerFactory)
		{
			var serviceProvider = app.ApplicationServices;
			var cmsExtenderService = serviceProvider.GetService<ICmsExtenderService>();
			if (cmsExtenderService != null)
			{
				cmsExtenderService.RegisterTab(CmsExtenderViewLocation.Content,
					new TabContainer
					{
						Label = "Section editor",
						FormReference = "sectionEditor",
						ViewPath = "~/Portal/Views/SectionEditor/SectionEditor.cshtml",
						FormModelType = typeof(NodeModel)
					});
			}
			// This runs whether or not the tab was registered.
			serviceProvider.GetService<SectionEditorService>().ForceUpdate();
		}
	}
}
