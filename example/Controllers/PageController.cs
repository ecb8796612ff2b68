// Stands in for the CMS host program: shows a node as a public page through its view.
using Microsoft.AspNetCore.Mvc;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.Nodes;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.Example.Controllers
{
	public class PageController : Controller
	{
		public IActionResult Show(uint id)
		{
			using var entityHelper = EntityHelper.Create();
			var node = entityHelper.FetchEntity<NodeEntity>(NodeFields.Id == id);
			var view = node == null ? null : entityHelper.FetchEntity<NodeViewEntity>(NodeViewFields.Id == node.FkView);
			if (view == null) return NotFound();
			return View(view.ViewPath, new ViewNodeModel { Node = new SiteNode { Id = id } });
		}
	}
}
