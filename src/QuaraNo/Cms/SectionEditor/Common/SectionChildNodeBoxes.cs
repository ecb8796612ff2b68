/*
 * Section model with a class string, a reference-node list limited to zero or one item, and a
 * ParentNode property.
 */
using System.Collections.Generic;
using QuaraNo.Cms.Models;
using QuaraNo.Cms.Nodes;

namespace QuaraNo.Cms.SectionEditor.Common
{
	public class SectionChildNodeBoxes : ISectionParentNodeModel
    {
        public string Class { get; set; }

        [RequiresItems(minItems: 0, maxItems: 1)]
        public List<NodeReferenceModel> ReferenceNode { get; set; }

        public SiteNode ParentNode { get; set; }
    }
}
