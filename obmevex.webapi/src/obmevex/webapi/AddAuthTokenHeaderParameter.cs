/*
 * Adds a required "token" header parameter to each Swagger operation whose action method lacks
 * [AllowAnonymous], so the generated docs and test UI ask for the login token.
 */
using obmevex.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;
using System.Collections.Generic;
using System.Linq;

namespace obmevex.webapi {
    public class AddAuthTokenHeaderParameter : IOperationFilter {

        public void Apply(OpenApiOperation operation, OperationFilterContext context) {
            var ca2 = context.ApiDescription.ActionDescriptor as ControllerActionDescriptor;
            if (ca2 != null) {
                // Only attributes on the action method itself are inspected, so [AllowAnonymous]
                // placed on the controller class does not remove the header.
                var customAttributes = ca2.MethodInfo.GetCustomAttributes(true);
                var isSetSecurity = customAttributes.Any(a => a is AllowAnonymousAttribute);

                if (!isSetSecurity) {
                    // If the operation has no parameter list yet, one is created so the Add below
                    // has a target.
                    if (operation.Parameters == null) {
                        operation.Parameters = new List<OpenApiParameter>();
                    }
                    operation.Parameters.Add(new OpenApiParameter() { Name = "token", Description = "登录密钥", In = ParameterLocation.Header, Schema = new OpenApiSchema { Type = "string" }, Required = true });
                }
            }
        }
    }
}
