/*
 * Section model holding a plain list of text items.
 */
namespace QuaraNo.Cms.SectionEditor.Common
{
	using System.Collections.Generic;

	public class SectionOpsommingView
	{
		public List<string> Items { get; set; }
	}
}
