using System.IO;
using System.Web.Mvc;

namespace Obmevex.Application.Web
{
    /// <summary>
    /// 视图填充过滤器
    /// </summary>
    public class ResultFillters : FilterAttribute, IResultFilter
    {
        /// <summary>
        /// 结果执行前
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnResultExecuting(ResultExecutingContext filterContext)
        {
            // Only ViewResult is handled. Other results such as JSON or redirects pass through
            // unchanged.
            if (filterContext.Result is ViewResult)
            {
                ViewResult view = (ViewResult)filterContext.Result;
                string html = string.Empty;
                // FindView is given an empty master name, so the view's own layout setting
                // applies.
                IView iview = ViewEngines.Engines.FindView(filterContext, view.ViewName, string.Empty).View;
                using (StringWriter output = new StringWriter())
                {
                    // The view is rendered into a StringWriter, using the same ViewData and
                    // TempData as the original result.
                    ViewContext viewContext = new ViewContext(filterContext, iview, view.ViewData, view.TempData, output);
                    viewContext.View.Render(viewContext, output);
                    html = output.ToString();
                }
                ContentResult result = new ContentResult();
                result.Content = html;
                // The result is replaced, before it runs, with a ContentResult holding the HTML
                // rendered above.
                filterContext.Result = result;
            }
        }
        /// <summary>
        /// 结果执行后
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnResultExecuted(ResultExecutedContext filterContext)
        {
        }
    }
}
