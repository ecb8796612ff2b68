// Stands in for the CMS host: the tables, entities and column attributes the plug-in reads and writes.
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.Entities
{
	public enum eNodeContentType
	{
		Page,
		Section
	}

	public enum eNodeState
	{
		Active
	}

	public enum eNodeViewType
	{
		Views,
		Section
	}

	public static class NodeFields
	{
		public static readonly Table Table = new("Node");
		public static readonly EntityField Id = new(Table, nameof(Id));
		public static readonly EntityField PkId = new(Table, nameof(PkId));
		public static readonly EntityField ContentType = new(Table, nameof(ContentType));
		public static readonly EntityField State = new(Table, nameof(State));
		public static readonly EntityField FkView = new(Table, nameof(FkView));
		public static readonly EntityField Prio = new(Table, nameof(Prio));
		public static readonly EntityField Label = new(Table, nameof(Label));
		public static readonly EntityField Article = new(Table, nameof(Article));
		public static readonly EntityField DateCreated = new(Table, nameof(DateCreated));
		public static readonly EntityField DateModified = new(Table, nameof(DateModified));
	}

	public static class NodeViewFields
	{
		public static readonly Table Table = new("NodeView");
		public static readonly EntityField Id = new(Table, nameof(Id));
		public static readonly EntityField Guid = new(Table, nameof(Guid));
		public static readonly EntityField ViewType = new(Table, nameof(ViewType));
		public static readonly EntityField Label = new(Table, nameof(Label));
		public static readonly EntityField Description = new(Table, nameof(Description));
		public static readonly EntityField ViewPath = new(Table, nameof(ViewPath));
		public static readonly EntityField EditorPath = new(Table, nameof(EditorPath));
		public static readonly EntityField ViewModelType = new(Table, nameof(ViewModelType));
		public static readonly EntityField DateCreated = new(Table, nameof(DateCreated));
		public static readonly EntityField DateModified = new(Table, nameof(DateModified));
	}

	public static class NodeMediaFields
	{
		public static readonly Table Table = new("NodeMedia");
		public static readonly EntityField FkCmsNode = new(Table, nameof(FkCmsNode));
		public static readonly EntityField FkCmsMediaLibrary = new(Table, nameof(FkCmsMediaLibrary));
		public static readonly EntityField Title = new(Table, nameof(Title));
		public static readonly EntityField Url = new(Table, nameof(Url));
		public static readonly EntityField Description = new(Table, nameof(Description));
	}

	public static class MediaLibraryFields
	{
		public static readonly Table Table = new("MediaLibrary");
		public static readonly EntityField Id = new(Table, nameof(Id));
		public static readonly EntityField Filename = new(Table, nameof(Filename));
		public static readonly EntityField Description = new(Table, nameof(Description));
	}

	public enum NodeFieldIndex { Id, PkId, FkView, Prio, Article }
	public enum NodesViewsFieldIndex { Id, Guid, Label, ViewPath, EditorPath }
	public enum NodeMediaFieldIndex { FkCmsMediaLibrary, Title, Url, Description }
	public enum MediaLibraryFieldIndex { Filename, Description }

	/// <summary>Each index names the column of the same name.</summary>
	public class NodeFieldAttribute(NodeFieldIndex index) : EntityFieldAttribute
	{
		public override EntityField Field => new(NodeFields.Table, index.ToString());
	}

	public class NodesViewsFieldAttribute(NodesViewsFieldIndex index) : EntityFieldAttribute
	{
		public override EntityField Field => new(NodeViewFields.Table, index.ToString());
	}

	public class NodeMediaFieldAttribute(NodeMediaFieldIndex index) : EntityFieldAttribute
	{
		public override EntityField Field => new(NodeMediaFields.Table, index.ToString());
	}

	public class MediaLibraryFieldAttribute(MediaLibraryFieldIndex index) : EntityFieldAttribute
	{
		public override EntityField Field => new(MediaLibraryFields.Table, index.ToString());
	}

	public class NodeEntity() : Entity(NodeFields.Table)
	{
		public uint? Id { get => GetValue<uint?>(NodeFields.Id); set => SetValue(NodeFields.Id, value); }
		public uint? PkId { get => GetValue<uint?>(NodeFields.PkId); set => SetValue(NodeFields.PkId, value); }
		public eNodeContentType ContentType { get => GetValue<eNodeContentType>(NodeFields.ContentType); set => SetValue(NodeFields.ContentType, value); }
		public eNodeState State { get => GetValue<eNodeState>(NodeFields.State); set => SetValue(NodeFields.State, value); }
		public uint? FkView { get => GetValue<uint?>(NodeFields.FkView); set => SetValue(NodeFields.FkView, value); }
		public uint? Prio { get => GetValue<uint?>(NodeFields.Prio); set => SetValue(NodeFields.Prio, value); }
		public DateTime? DateCreated { get => GetValue<DateTime?>(NodeFields.DateCreated); set => SetValue(NodeFields.DateCreated, value); }
		public DateTime? DateModified { get => GetValue<DateTime?>(NodeFields.DateModified); set => SetValue(NodeFields.DateModified, value); }
	}

	public class NodeViewEntity() : Entity(NodeViewFields.Table)
	{
		public uint? Id { get => GetValue<uint?>(NodeViewFields.Id); set => SetValue(NodeViewFields.Id, value); }
		public Guid? Guid { get => GetValue<Guid?>(NodeViewFields.Guid); set => SetValue(NodeViewFields.Guid, value); }
		public eNodeViewType ViewType { get => GetValue<eNodeViewType>(NodeViewFields.ViewType); set => SetValue(NodeViewFields.ViewType, value); }
		public string Label { get => GetValue<string>(NodeViewFields.Label); set => SetValue(NodeViewFields.Label, value); }
		public string ViewPath { get => GetValue<string>(NodeViewFields.ViewPath); set => SetValue(NodeViewFields.ViewPath, value); }
		public string EditorPath { get => GetValue<string>(NodeViewFields.EditorPath); set => SetValue(NodeViewFields.EditorPath, value); }
		public string ViewModelType { get => GetValue<string>(NodeViewFields.ViewModelType); set => SetValue(NodeViewFields.ViewModelType, value); }
		public DateTime? DateCreated { get => GetValue<DateTime?>(NodeViewFields.DateCreated); set => SetValue(NodeViewFields.DateCreated, value); }
		public DateTime? DateModified { get => GetValue<DateTime?>(NodeViewFields.DateModified); set => SetValue(NodeViewFields.DateModified, value); }
	}

	public class NodeMediaEntity() : Entity(NodeMediaFields.Table)
	{
		public uint? FkCmsNode { get => GetValue<uint?>(NodeMediaFields.FkCmsNode); set => SetValue(NodeMediaFields.FkCmsNode, value); }
		public uint? FkCmsMediaLibrary { get => GetValue<uint?>(NodeMediaFields.FkCmsMediaLibrary); set => SetValue(NodeMediaFields.FkCmsMediaLibrary, value); }
	}

	public class MediaLibraryEntity() : Entity(MediaLibraryFields.Table)
	{
		public uint? Id { get => GetValue<uint?>(MediaLibraryFields.Id); set => SetValue(MediaLibraryFields.Id, value); }
		public string Filename { get => GetValue<string>(MediaLibraryFields.Filename); set => SetValue(MediaLibraryFields.Filename, value); }
		public string Description { get => GetValue<string>(MediaLibraryFields.Description); set => SetValue(MediaLibraryFields.Description, value); }
	}
}
