// Stands in for the CMS host: the HTML helpers, dynamic forms and script helpers of the portal's views.
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using QuaraNo.Cms.Extensions;

namespace QuaraNo.Cms.Html
{
	public enum FancyButtonIcon
	{
		Add
	}

	public static class CmsHtmlHelperExtensions
	{
		public static IHtmlContent CmsLabelFor<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
		{
			var label = new TagBuilder("label");
			label.Attributes["for"] = html.ModelPropertyName(expression);
			label.InnerHtml.Append(html.DisplayNameFor(expression));
			return label;
		}

		public static IHtmlContent CmsTextBox<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null) =>
			Field(html, expression, "input", htmlAttributes, TagRenderMode.SelfClosing, ("type", "text"));

		public static IHtmlContent CmsTextarea<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null) =>
			Field(html, expression, "textarea", htmlAttributes);

		public static IHtmlContent CmsDiv<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null) =>
			Field(html, expression, "div", htmlAttributes);

		public static IHtmlContent CmsDropDownList<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null) =>
			Field(html, expression, "select", htmlAttributes);

		public static IHtmlContent CmsUnsortedList<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null) =>
			Field(html, expression, "ul", htmlAttributes);

		public static IHtmlContent FancyButton(this IHtmlHelper html, string id, string text, FancyButtonIcon icon, string cssClass)
		{
			var button = new TagBuilder("a");
			button.Attributes["href"] = "#";
			button.Attributes["id"] = id;
			button.AddCssClass("fancyButton " + cssClass);
			button.InnerHtml.AppendHtml($"<i class=\"icon-{icon.ToString().ToLowerInvariant()}\"></i>");
			var label = new TagBuilder("span");
			label.InnerHtml.Append(text);
			button.InnerHtml.AppendHtml(label);
			return button;
		}

		/// <summary>An element bound to a model property: id the property path with '_', data-prop the path.</summary>
		private static IHtmlContent Field<TModel, TValue>(IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, string tag, object htmlAttributes,
			TagRenderMode mode = TagRenderMode.Normal, params (string Name, string Value)[] attributes)
		{
			var element = new TagBuilder(tag) { TagRenderMode = mode };
			foreach (var (name, value) in attributes) element.Attributes[name] = value;
			element.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), true);
			var path = html.NameFor(expression);
			element.Attributes["id"] = html.ModelPropertyName(expression);
			element.Attributes["name"] = path;
			element.Attributes["data-prop"] = path;
			return element;
		}
	}

	public static class ScriptHtmlHelperExtensions
	{
		private static readonly Dictionary<eClientScript, string> Files = new()
		{
			[eClientScript.Jquery] = "~/Asset/script/jquery.min.js",
			[eClientScript.AppUI] = "~/_content/QuaraNo.Cms/portal.js",
			[eClientScript.WmCmsJQuery] = "~/_content/QuaraNo.Cms/portal.js",
			[eClientScript.ButtonToggleInput] = "~/_content/QuaraNo.Cms/portal.js",
			[eClientScript.DevelopmentTools2] = "~/_content/QuaraNo.Cms/portal.js",
			[eClientScript.DevelopmentTools3] = "~/_content/QuaraNo.Cms/portal.js"
		};

		/// <summary>Registers the host script files of each flag on the request; writes nothing.</summary>
		public static IHtmlContent RequiresScript(this IHtmlHelper html, eClientScript scripts)
		{
			foreach (var file in Files.Where(f => scripts.HasFlag(f.Key)))
				html.RequestContext().Scripts.Add(file.Value);
			return HtmlString.Empty;
		}

		public static IHtmlContent RegisterScript(this IHtmlHelper html, string url)
		{
			html.RequestContext().Scripts.Add(url);
			return HtmlString.Empty;
		}
	}

	public static class ScriptUIDExtensions
	{
		/// <summary>
		/// A selector of the innermost element of that tag holding the script that holds it: the token in it is
		/// new per render, and the portal script gives each created copy of a dynamic form a token of its own.
		/// </summary>
		public static IHtmlContent ScriptUID(this IHtmlHelper html, string tag)
		{
			var token = "suid-" + Guid.NewGuid().ToString("N");
			var holder = $"{tag}:has(script:contains('{token}'))";
			return new HtmlString($"{holder}:not(:has({holder}))");
		}
	}

	/// <summary>A form the portal script creates copies of: its markup and the assets it needs.</summary>
	public class DynamicFormContainer
	{
		public string Path { get; set; }
		public string Html { get; set; }
		public List<string> Scripts { get; set; }
		public List<string> Css { get; set; }
		public List<string> Modules { get; set; }
	}

	public static class DynamicFormHelper
	{
		/// <summary>Renders the form at path for a model of that type, without a model.</summary>
		public static DynamicFormContainer Create(CmsRequestContext requestContext, Type modelType, string path)
		{
			var httpContext = requestContext.HttpContext;
			var services = httpContext.RequestServices;
			var actionContext = new ActionContext(httpContext, httpContext.GetRouteData() ?? new RouteData(), new ActionDescriptor());
			var view = services.GetRequiredService<ICompositeViewEngine>().GetView(null, path, false).View
				?? throw new InvalidOperationException("The form " + path + " was not found.");
			var viewData = (ViewDataDictionary)Activator.CreateInstance(typeof(ViewDataDictionary<>).MakeGenericType(modelType),
				services.GetRequiredService<IModelMetadataProvider>(), new ModelStateDictionary());
			using var writer = new StringWriter();
			var tempData = services.GetRequiredService<ITempDataDictionaryFactory>().GetTempData(httpContext);
			var viewContext = new ViewContext(actionContext, view, viewData, tempData, writer, new HtmlHelperOptions());
			view.RenderAsync(viewContext).GetAwaiter().GetResult();
			return new DynamicFormContainer { Path = path, Html = writer.ToString(), Scripts = [], Css = [], Modules = [] };
		}
	}

	public static class DynamicFormExtensions
	{
		private static readonly JsonSerializerSettings ScriptSafe = new() { StringEscapeHandling = StringEscapeHandling.EscapeHtml };

		/// <summary>The form at path as a script object, for $form.registerForm(name, …).</summary>
		public static IHtmlContent DynamicForm<TModel>(this IHtmlHelper html, string path) =>
			new HtmlString(JsonConvert.SerializeObject(DynamicFormHelper.Create(html.RequestContext(), typeof(TModel), path), ScriptSafe));

		public static IHtmlContent DynamicForm(this IHtmlHelper html, string path) => html.DynamicForm<object>(path);
	}

	public static class AutoLoadMoreFormExtensions
	{
		public static AutoLoadMoreForm<TModel> AutoLoadMoreForm<TModel>(this IHtmlHelper html, Func<object, IHtmlContent> listTemplate) => new(listTemplate);
	}

	/// <summary>Writes the script that sets up a list the portal script renders items into.</summary>
	public class AutoLoadMoreForm<TModel>(Func<object, IHtmlContent> listTemplate)
	{
		private bool _initialLoad = true;
		private Func<object, IHtmlContent> _renderView;
		private Func<object, IHtmlContent> _renderDone;

		public AutoLoadMoreForm<TModel> InitialLoad(bool initialLoad) { _initialLoad = initialLoad; return this; }
		public AutoLoadMoreForm<TModel> OnRenderView(Func<object, IHtmlContent> template) { _renderView = template; return this; }
		public AutoLoadMoreForm<TModel> OnRenderDone(Func<object, IHtmlContent> template) { _renderDone = template; return this; }

		public IHtmlContent Render() => new HtmlString(
			$"{Text(listTemplate)}.autoLoadMore({{ initialLoad: {(_initialLoad ? "true" : "false")}, renderView: {Text(_renderView) ?? "null"}, renderDone: {Text(_renderDone) ?? "null"} }});");

		private static string Text(Func<object, IHtmlContent> template)
		{
			if (template == null) return null;
			using var writer = new StringWriter();
			template(null).WriteTo(writer, HtmlEncoder.Default);
			return writer.ToString();
		}
	}

	public static class SimpleXmlTagGenerator
	{
		/// <summary>The element with its attributes; a null value writes the bare attribute name.</summary>
		public static string Create(string tag, IDictionary<string, string> attributes) =>
			$"<{tag}{string.Concat(attributes.Select(a => a.Value == null ? " " + a.Key : $" {a.Key}=\"{HtmlEncoder.Default.Encode(a.Value)}\""))}></{tag}>";
	}
}

namespace QuaraNo.Cms.Extensions
{
	public static class ModelPropertyNameExtension
	{
		/// <summary>The element id of a model property: its path with '_' for '.'.</summary>
		public static string ModelPropertyName<TModel, TValue>(this IHtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression) =>
			html.IdFor(expression);
	}
}

namespace QuaraNo.Cms
{
	public static class UrlHelperActionExtensions
	{
		/// <summary>The url of the controller action the expression calls.</summary>
		public static string Action<TController>(this IUrlHelper url, Expression<Func<TController, object>> action) where TController : Controller
		{
			var body = action.Body is UnaryExpression convert ? convert.Operand : action.Body;
			var controller = typeof(TController).Name;
			return url.Action(((MethodCallExpression)body).Method.Name, controller.Substring(0, controller.Length - "Controller".Length));
		}
	}
}
