// Stands in for the CMS host: the controller base of plug-ins and the filters on their actions.
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace QuaraNo.Cms.Controllers
{
	using QuaraNo.Cms.Common;

	/// <summary>The answer the portal script reads: Succes, Data, FormData and Error, named as written.</summary>
	public class CmsResponse<T>
	{
		public T Data { get; set; }
		public bool Succes { get; set; }
		public object FormData { get; set; }
		public string Error { get; set; }

		public void SetError(string error)
		{
			Error = error;
			Succes = false;
		}
	}

	public abstract class CmsRequestContextControllerBase(CmsRequestContext requestContext) : Controller
	{
		public CmsRequestContext RequestContext { get; } = requestContext;

		public CmsResponse<T> CreateResponse<T>() => new();

		/// <summary>An invalid request is answered with 400.</summary>
		public override void OnActionExecuted(ActionExecutedContext context)
		{
			if (context.Exception is InvalidRequestException)
			{
				context.Result = BadRequest();
				context.ExceptionHandled = true;
			}
		}
	}
}

namespace QuaraNo.Cms.Common
{
	public class InvalidRequestException : Exception
	{
		public InvalidRequestException() : base("Invalid request")
		{
		}
	}

	/// <summary>Only the portal script's requests (X-Requested-With: XMLHttpRequest) reach the action; others get 400.</summary>
	public class AjaxRequestAttribute : ActionFilterAttribute
	{
		public override void OnActionExecuting(ActionExecutingContext context)
		{
			if (context.HttpContext.Request.Headers.XRequestedWith != "XMLHttpRequest")
				context.Result = new BadRequestResult();
		}
	}
}

namespace QuaraNo.Cms.Authentication
{
	public static class CmsAuthorizationRoles
	{
		public const string PortalContent = "PortalContent";
		public const string PortalModule = "PortalModule";
	}

	/// <summary>Refuses a caller without one of the roles: 401 when nobody is signed in, 403 without the role.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public class AuthorizationRequiredAttribute(params string[] roles) : Attribute, IAuthorizationFilter
	{
		public void OnAuthorization(AuthorizationFilterContext context)
		{
			var user = context.HttpContext.User;
			if (user.Identity?.IsAuthenticated != true)
				context.Result = new UnauthorizedResult();
			else if (!roles.Any(user.IsInRole))
				context.Result = new StatusCodeResult(403);
		}
	}
}

namespace QuaraNo.Cms.Session
{
	/// <summary>Renews the caller's sign-in after the action, so an active session does not run out.</summary>
	public class SessionUpdateAttribute : ActionFilterAttribute
	{
		public override async Task OnResultExecutionAsync(ResultExecutingContext context, ResultExecutionDelegate next)
		{
			var httpContext = context.HttpContext;
			if (httpContext.User.Identity?.IsAuthenticated == true)
				await httpContext.SignInAsync(httpContext.User);
			await next();
		}
	}

	/// <summary>Refuses (403) a request sent from another site than the one it is made to.</summary>
	public class SessionRequestValidatorAttribute : ActionFilterAttribute
	{
		public override void OnActionExecuting(ActionExecutingContext context)
		{
			var request = context.HttpContext.Request;
			var origin = request.Headers.Origin.ToString();
			if (origin.Length > 0 && (!Uri.TryCreate(origin, UriKind.Absolute, out var uri) || uri.Authority != request.Host.Value))
				context.Result = new StatusCodeResult(403);
		}
	}
}
