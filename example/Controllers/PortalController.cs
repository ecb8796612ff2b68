// Stands in for the CMS host program: the portal's content screen of a node, with the tabs plug-ins registered.
using Microsoft.AspNetCore.Mvc;
using QuaraNo.Cms.Authentication;
using QuaraNo.Cms.Nodes;

namespace QuaraNo.Cms.Example.Controllers
{
	[AuthorizationRequired(CmsAuthorizationRoles.PortalContent, CmsAuthorizationRoles.PortalModule)]
	public class PortalController : Controller
	{
		public IActionResult Content(uint id) => View("~/Views/Portal/Content.cshtml", new NodeModel { Id = id });
	}
}
