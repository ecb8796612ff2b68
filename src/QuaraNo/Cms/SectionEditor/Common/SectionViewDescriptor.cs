/*
 * Describes a section type as read from a node-view row: key, GUID, label, view path and editor
 * path map to that row's fields, while icon, view model type, dynamic flag and editor form have no
 * field mapping. ViewModelType is kept out of binding and data contracts. Every member is virtual
 * and may be overridden in derived descriptors.
 */
using System;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Runtime.Serialization;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.Html;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.SectionEditor.Common
{
	public class SectionViewDescriptor
	{
		[EntityProjector(true)]
		[NodesViewsField(NodesViewsFieldIndex.Id)]
		public virtual uint? Id { get; set; }

		[NodesViewsField(NodesViewsFieldIndex.Guid)]
		public virtual Guid? UID { get; set; }
		public virtual string Icon { get; set; }

		[NodesViewsField(NodesViewsFieldIndex.Label)]
		public virtual string Label { get; set; }

		[BindNever]
		[IgnoreDataMember]
		public virtual Type ViewModelType { get; set; }

		[NodesViewsField(NodesViewsFieldIndex.ViewPath)]
		public virtual string ViewPath { get; set; }

		[NodesViewsField(NodesViewsFieldIndex.EditorPath)]
		public virtual string EditorPath { get; set; }
		public virtual bool Dynamic { get; set; }
		public virtual DynamicFormContainer EditorForm { get; set; }
	}
}
