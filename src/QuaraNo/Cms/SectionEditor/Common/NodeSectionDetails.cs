using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.Nodes;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.SectionEditor.Common
{
	/// <summary>
	/// One section row: its node, its view, its position and its serialized view model.
	/// </summary>
	public class NodeSectionDetails
	{
		[EntityProjector(true)]
		[NodeField(NodeFieldIndex.Id)]
		public uint? Id { get; set; }

		[NodeField(NodeFieldIndex.FkView)]
		public uint? FkSection { get; set; }

		/// <summary>
		/// Prio is kept as the node's position and sets the section order.
		/// </summary>
		[NodeField(NodeFieldIndex.Prio)]
		public uint? Prio { get; set; }

		[NodesViewsField(NodesViewsFieldIndex.Guid)]
		public string SectionUID { get; set; }

		/// <summary>
		/// Filled from the section's joined view row.
		/// </summary>
		[EntityProjector]
		public SectionViewDescriptor ViewRenderer { get; set; }

		/// <summary>
		/// Stored as JSON in the node's Article column and kept out of binding and data
		/// contracts; the client sends ViewModel instead.
		/// </summary>
		[BindNever]
		[IgnoreDataMember]
		[NodeField(NodeFieldIndex.Article)]
		public string ViewModelSerialized
		{
			get => JsonConvert.SerializeObject(ViewModel);
			// Null stays null; other text is parsed without a target type, so ViewModel holds
			// untyped JSON until converted.
			set => ViewModel = value == null ? null : JsonConvert.DeserializeObject(value);
		}

		public object ViewModel { get; set; }

		[EntityProjector]
		public List<SectionMediaModel> Media { get; set; }
	}
}
