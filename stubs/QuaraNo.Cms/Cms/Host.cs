// Stands in for the CMS host: plug-in loading, portal tabs, and the models and enums the plug-in names.
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace QuaraNo.Cms
{
	/// <summary>A plug-in class the host creates at start.</summary>
	public interface ICmsServiceInstance
	{
	}

	public interface ICmsConfigureServices
	{
		void ConfigureServices(IServiceCollection services);
	}

	public interface ICmsConfigure
	{
		void Configure(IApplicationBuilder app, IWebHostEnvironment env, ILoggerFactory loggerFactory);
	}

	/// <summary>A service of the CMS.</summary>
	public interface ICmsService
	{
	}

	[Flags]
	public enum eClientScript
	{
		Jquery = 1,
		AppUI = 2,
		WmCmsJQuery = 4,
		ButtonToggleInput = 8,
		DevelopmentTools2 = 16,
		DevelopmentTools3 = 32
	}

	public enum SweetAlertIcon
	{
		warning,
		question
	}
}

namespace QuaraNo.Cms.Portal
{
	public enum CmsExtenderViewLocation
	{
		Content
	}

	public class TabContainer
	{
		public string Label { get; set; }
		public string FormReference { get; set; }
		public string ViewPath { get; set; }
		public Type FormModelType { get; set; }
	}

	public interface ICmsExtenderService
	{
		void RegisterTab(CmsExtenderViewLocation location, TabContainer tab);
		List<TabContainer> Tabs(CmsExtenderViewLocation location);
	}

	/// <summary>Keeps the tabs plug-ins add to the portal's screens.</summary>
	public class CmsExtenderService : ICmsExtenderService
	{
		private readonly List<(CmsExtenderViewLocation Location, TabContainer Tab)> _tabs = new();

		public void RegisterTab(CmsExtenderViewLocation location, TabContainer tab)
		{
			lock (_tabs) _tabs.Add((location, tab));
		}

		public List<TabContainer> Tabs(CmsExtenderViewLocation location)
		{
			lock (_tabs) return _tabs.Where(t => t.Location == location).Select(t => t.Tab).ToList();
		}
	}
}

namespace QuaraNo.Cms.Nodes
{
	public class NodeModel
	{
		public uint? Id { get; set; }
	}

	public class SiteNode
	{
		public uint? Id { get; set; }
	}

	public class ViewNodeModel
	{
		public SiteNode Node { get; set; }
	}
}

namespace QuaraNo.Cms.Models
{
	public class NodeReferenceModel
	{
		public uint? FkNode { get; set; }
		public string Description { get; set; }
	}

	/// <summary>A list holds between minItems and maxItems items; no list counts as empty.</summary>
	public class RequiresItemsAttribute(int minItems, int maxItems) : ValidationAttribute
	{
		public override bool IsValid(object value)
		{
			var count = (value as IEnumerable)?.Cast<object>().Count() ?? 0;
			return count >= minItems && count <= maxItems;
		}
	}
}

namespace QuaraNo.Cms.Validation
{
	/// <summary>An international phone number: a plus, then 8 to 15 digits, spaces allowed; empty is valid.</summary>
	public class CmsPhoneNumberAttribute : ValidationAttribute
	{
		public override bool IsValid(object value) =>
			string.IsNullOrEmpty(value as string) || Regex.IsMatch((string)value, @"^\+(\s*\d){8,15}$");
	}
}

namespace QuaraNo.Cms.MediaBrowser.Common
{
	using QuaraNo.Cms.Entities;
	using QuaraNo.Orm.Entities;

	/// <summary>The media library the host keeps; the plug-in only takes it in.</summary>
	public interface ICmsMediaLibraryService
	{
	}

	public class CmsMediaLibraryService : ICmsMediaLibraryService
	{
	}

	/// <summary>A media file linked to a node: its library id and file, from the node-media and media-library rows.</summary>
	public class MediaBrowserFileModel
	{
		[EntityProjector(true)]
		[NodeMediaField(NodeMediaFieldIndex.FkCmsMediaLibrary)]
		public uint? FkMediaLibrary { get; set; }

		[MediaLibraryField(MediaLibraryFieldIndex.Filename)]
		public string Filename { get; set; }

		public string Thumbnail { get; set; }

		[MediaLibraryField(MediaLibraryFieldIndex.Description)]
		public virtual string Description { get; set; }
	}

	public class MediaLibraryAutoloadModel
	{
		public class MediaLibraryFilter
		{
			public string Search { get; set; }
		}
	}

	public class MediaBrowserFileThumbnailerModel
	{
		public uint? FkMediaLibrary { get; set; }
	}
}
