/*
 * Carries a node's key together with its list of section details, both marked for entity
 * projection.
 */
using System.Collections.Generic;
using QuaraNo.Cms.Entities;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.SectionEditor.Common
{
	public class NodeSectionContainerModel
	{
		[EntityProjector(true)]
		[NodeField(NodeFieldIndex.PkId)]
		public uint? PkNode { get; set; }

		[EntityProjector]
		public List<NodeSectionDetails> Sections { get; set; }
	}
}
