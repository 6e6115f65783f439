/*
 * Rejects any controller action with a 400 response when model validation failed; assigning
 * context.Result stops the action from running.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace OceanSync.DesktopApp.Controllers.Filters
{
    public class DoNotAllowInvalid : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            if (!context.ModelState.IsValid)
            {
                context.Result = new BadRequestObjectResult("Model Data is Invalid");
            }
        }
    }
}
