// Stands in for the CMS host: the catalogue of views, kept in the view rows.
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Razor.Compilation;
using QuaraNo.Cms.Entities;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.Views
{
	public class CompiledView
	{
		public string Path { get; set; }
		public Type ModelType { get; set; }
		internal Type ViewType { get; set; }
	}

	public class ViewDescriptorService(ApplicationPartManager applicationPartManager)
	{
		/// <summary>Every compiled view of the app: its path ("/Portal/…") and model type.</summary>
		public List<CompiledView> GetAllCompiledViews()
		{
			var feature = new ViewsFeature();
			applicationPartManager.PopulateFeature(feature);
			return feature.ViewDescriptors.Select(d => new CompiledView { Path = d.RelativePath, ModelType = ModelTypeOf(d.Type), ViewType = d.Type }).ToList();
		}

		private static Type ModelTypeOf(Type viewType)
		{
			for (var type = viewType; type != null; type = type.BaseType)
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(RazorPage<>))
					return type.GetGenericArguments()[0];
			return null;
		}
	}

	public class NodeViewDescriptorService(ViewDescriptorService viewDescriptorService)
	{
		public ViewDescriptorService ViewDescriptorService { get; } = viewDescriptorService;

		/// <summary>
		/// Writes a view row for each compiled view that carries a view-descriptor attribute. The attribute
		/// belongs to a plug-in, so its properties are read by name.
		/// </summary>
		public void SyncViewsFromViewAttributes(EntityHelper entityHelper)
		{
			foreach (var view in ViewDescriptorService.GetAllCompiledViews())
			{
				var descriptor = view.ViewType?.GetCustomAttributes(true).FirstOrDefault(a => IsViewDescriptor(a.GetType()));
				if (descriptor == null || Read<string>(descriptor, "UID") is not string uid) continue;
				var entity = GetNodeViewEntityByGuid(entityHelper, uid);
				UpdateEntity(entityHelper, entity, Read<eNodeViewType>(descriptor, "ViewType"), Guid.Parse(uid), Read<string>(descriptor, "Label"),
					Read<string>(descriptor, "ViewPath") ?? "~" + view.Path, Read<string>(descriptor, "EditorPath"),
					Read<Type>(descriptor, "ViewModelType") ?? view.ModelType);
			}
		}

		public NodeViewEntity GetNodeViewEntityByGuid(EntityHelper entityHelper, string guid) =>
			entityHelper.FetchEntity<NodeViewEntity>(NodeViewFields.Guid == Guid.Parse(guid)) ?? new NodeViewEntity { DateCreated = DateTime.Now };

		/// <summary>Sets the row's columns and saves it, with its DateModified, only when one changed.</summary>
		public void UpdateEntity(EntityHelper entityHelper, NodeViewEntity entity, eNodeViewType viewType, Guid? guid, string label,
			string viewPath, string editorPath, Type viewModelType)
		{
			entity.ViewType = viewType;
			entity.Guid = guid;
			entity.Label = label;
			entity.ViewPath = viewPath;
			entity.EditorPath = editorPath;
			entity.ViewModelType = viewModelType?.FullName;
			if (!entity.IsDirty) return;
			entity.DateModified = DateTime.Now;
			entity.Save(entityHelper);
		}

		private static bool IsViewDescriptor(Type type) =>
			type != null && (type.Name == "ViewDescriptorAttribute" || IsViewDescriptor(type.BaseType));

		private static T Read<T>(object descriptor, string property) =>
			descriptor.GetType().GetProperty(property)?.GetValue(descriptor) is T value ? value : default;
	}
}
