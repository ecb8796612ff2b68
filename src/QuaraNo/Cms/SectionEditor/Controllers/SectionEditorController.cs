/*
 * Serves the section editor's two AJAX actions, both limited to the portal content or module
 * roles. SectionDetailsOverview loads a node's sections. SectionDetailsSave stores the posted
 * sections and then reloads them, so the client gets the stored state back. Both successful
 * replies attach the list of section view descriptors as form data.
 */
using Microsoft.AspNetCore.Mvc;
using QuaraNo.Cms.Authentication;
using QuaraNo.Cms.Common;
using QuaraNo.Cms.Controllers;
using QuaraNo.Cms.Nodes;
using QuaraNo.Cms.Session;
using QuaraNo.Cms.SectionEditor.Common;

namespace QuaraNo.Cms.SectionEditor.Controllers
{
	[AuthorizationRequired(CmsAuthorizationRoles.PortalContent, CmsAuthorizationRoles.PortalModule)]
	public class SectionEditorController : CmsRequestContextControllerBase
	{
		public readonly SectionEditorService SectionEditorService;

		public SectionEditorController(CmsRequestContext requestContext, SectionEditorService sectionEditorService)
			: base(requestContext)
		{
			SectionEditorService = sectionEditorService;
		}

		[AjaxRequest]
		[SessionUpdate]
		[SessionRequestValidator]
		public IActionResult SectionDetailsOverview([FromBody] NodeModel model)
		{
			// A missing body or node id is rejected before anything is loaded.
			if (model?.Id == null) throw new InvalidRequestException();

			var response = CreateResponse<NodeSectionContainerModel>();
			response.Data = SectionEditorService.ViewDetails(RequestContext, model.Id.Value);
			response.Succes = true;
			response.FormData = new
			{
				Sections = SectionEditorService.SectionViewDescriptors(RequestContext)
			};
			return Json(response);
		}

		[AjaxRequest]
		[SessionUpdate]
		[SessionRequestValidator]
		public IActionResult SectionDetailsSave([FromBody] NodeSectionContainerModel model)
		{
			if (model?.PkNode == null) throw new InvalidRequestException();

			var response = CreateResponse<NodeSectionContainerModel>();
			if (SectionEditorService.Save(RequestContext, model))
			{
				response.Data = SectionEditorService.ViewDetails(RequestContext, model.PkNode.Value);
				// Success depends on the reload, so a save that returns true but whose reload
				// yields null is still reported as failed.
				response.Succes = response.Data != null;
				response.FormData = new
				{
					Sections = SectionEditorService.SectionViewDescriptors(RequestContext)
				};
			}
			else
			{
				response.SetError("Failed to save");
			}
			return Json(response);
		}
	}
}
