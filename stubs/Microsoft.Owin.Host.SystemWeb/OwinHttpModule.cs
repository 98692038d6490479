// Stand-in for the unserved Microsoft.Owin.Host.SystemWeb package: runs the OWIN pipeline of the application's
// [assembly: OwinStartup] class inside System.Web. Register it in Web.config (system.web/httpModules);
// appSettings "owin:AutomaticAppStartup" = "false" turns it off. A request the pipeline passes on to its end goes on
// to the rest of System.Web (MVC, Web API); one it answers ends there.
using Owin;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using Microsoft.Owin.Builder;

namespace Microsoft.Owin.Host.SystemWeb
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public sealed class OwinHttpModule : IHttpModule
    {
        private const string PassedOn = "systemweb.PassedOn";
        private static readonly Lazy<AppFunc> pipeline = new Lazy<AppFunc>(Build);
        private static readonly CancellationTokenSource appDisposing = new CancellationTokenSource();

        /// <summary>
        /// Microsoft.Owin.Host.SystemWeb registers its module itself at application start; this
        /// stub runs only when Web.config lists it.
        /// </summary>
        public void Init(HttpApplication application)
        {
            if (pipeline.Value != null)
            {
                // The whole pipeline runs at PostAuthorizeRequest; the package runs middleware
                // without a stage marker at PreHandlerExecute and can split it across stages,
                // which this stub cannot.
                application.AddOnPostAuthorizeRequestAsync(BeginRequest, EndRequest);
            }
        }

        public void Dispose() { }

        /// <summary>Builds the pipeline from the startup class that an assembly names with [assembly: OwinStartup].</summary>
        private static AppFunc Build()
        {
            if (string.Equals(ConfigurationManager.AppSettings["owin:AutomaticAppStartup"], "false", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            List<Assembly> assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            OwinStartupAttribute startup = assemblies.SelectMany(a => a.GetCustomAttributes(typeof(OwinStartupAttribute), false))
                .Cast<OwinStartupAttribute>().FirstOrDefault();
            // Only the attribute is searched, and without one the module stays idle; the package
            // also reads the owin:appStartup setting, falls back to a class named Startup, and
            // throws when it finds no startup class.
            if (startup == null)
            {
                return null;
            }
            var builder = new AppBuilder();
            builder.Properties["host.AppName"] = HostingEnvironment.ApplicationID;
            builder.Properties["host.OnAppDisposing"] = appDisposing.Token;
            builder.Properties["host.ReferencedAssemblies"] = assemblies;
            builder.Properties["server.Capabilities"] = new Dictionary<string, object>();
            builder.Properties["builder.DefaultApp"] = (AppFunc)(env => { env[PassedOn] = true; return Task.FromResult(0); });
            AppDomain.CurrentDomain.DomainUnload += (s, e) => appDisposing.Cancel();
            MethodInfo configuration = startup.StartupType.GetMethod(string.IsNullOrEmpty(startup.MethodName) ? "Configuration" : startup.MethodName, new[] { typeof(IAppBuilder) });
            configuration.Invoke(configuration.IsStatic ? null : Activator.CreateInstance(startup.StartupType), new object[] { builder });
            return (AppFunc)builder.Build(typeof(AppFunc));
        }

        private static IAsyncResult BeginRequest(object sender, EventArgs e, AsyncCallback callback, object state)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            IDictionary<string, object> env = Environment(context);
            var done = new TaskCompletionSource<IDictionary<string, object>>(state);
            Task run;
            try { run = pipeline.Value(env); }
            catch (Exception ex) { run = Task.FromException(ex); }
            // System.Web goes on in the callback's thread: on this one when the pipeline ended at once (a request
            // passed on), else on the thread that ended it, which has the request's HttpContext while it does.
            run.ContinueWith(t =>
            {
                if (t.IsFaulted) done.SetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled) done.SetCanceled();
                else done.SetResult(env);
                HttpContext previous = HttpContext.Current;
                HttpContext.Current = context;
                try { if (callback != null) callback(done.Task); }
                finally { HttpContext.Current = previous; }
            }, TaskContinuationOptions.ExecuteSynchronously);
            return done.Task;
        }

        private static void EndRequest(IAsyncResult result)
        {
            IDictionary<string, object> env = ((Task<IDictionary<string, object>>)result).GetAwaiter().GetResult();
            if (!env.ContainsKey(PassedOn))
            {
                var body = (ResponseStream)env["owin.ResponseBody"];
                body.Start();
                body.Context.ApplicationInstance.CompleteRequest();
            }
        }

        /// <summary>The OWIN environment of one request.</summary>
        private static IDictionary<string, object> Environment(HttpContext context)
        {
            HttpRequest request = context.Request;
            var headers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string name in request.Headers.AllKeys)
            {
                headers[name] = request.Headers.GetValues(name);
            }
            var env = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                ["owin.Version"] = "1.0",
                ["owin.RequestProtocol"] = request.ServerVariables["SERVER_PROTOCOL"],
                ["owin.RequestMethod"] = request.HttpMethod,
                ["owin.RequestScheme"] = request.IsSecureConnection ? "https" : "http",
                ["owin.RequestPathBase"] = request.ApplicationPath.TrimEnd('/'),
                ["owin.RequestPath"] = request.AppRelativeCurrentExecutionFilePath.Substring(1) + request.PathInfo,
                ["owin.RequestQueryString"] = request.ServerVariables["QUERY_STRING"] ?? "",
                ["owin.RequestHeaders"] = headers,
                ["owin.RequestBody"] = request.InputStream,
                ["owin.ResponseStatusCode"] = 200,
                ["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase),
                ["server.RemoteIpAddress"] = request.UserHostAddress,
                ["server.RemotePort"] = request.ServerVariables["REMOTE_PORT"],
                ["server.LocalIpAddress"] = request.ServerVariables["LOCAL_ADDR"],
                ["server.LocalPort"] = request.ServerVariables["SERVER_PORT"],
                ["server.IsLocal"] = request.IsLocal,
                ["server.User"] = context.User,
                ["server.DisableResponseBuffering"] = (Action)(() => context.Response.BufferOutput = false),
                ["System.Web.HttpContextBase"] = new HttpContextWrapper(context),
            };
            var body = new ResponseStream(context, env);
            env["owin.ResponseBody"] = body;
            env["owin.CallCancelled"] = body.ClientGone.Token;
            return env;
        }

        /// <summary>
        /// The response body: the first write or flush sends the OWIN status and headers; a flush sends what is
        /// written so far (nginx is told not to hold it back, for server-sent events) and finds out whether the client
        /// is still there: when it is gone, the call is cancelled.
        /// </summary>
        private sealed class ResponseStream : Stream
        {
            public readonly HttpContext Context;
            public readonly CancellationTokenSource ClientGone = new CancellationTokenSource();
            private readonly IDictionary<string, object> env;
            private bool started;

            public ResponseStream(HttpContext context, IDictionary<string, object> env) { Context = context; this.env = env; }

            public void Start()
            {
                if (started) return;
                started = true;
                HttpResponse response = Context.Response;
                response.StatusCode = (int)env["owin.ResponseStatusCode"];
                object reason;
                if (env.TryGetValue("owin.ResponseReasonPhrase", out reason) && reason != null) response.StatusDescription = (string)reason;
                foreach (KeyValuePair<string, string[]> header in (IDictionary<string, string[]>)env["owin.ResponseHeaders"])
                {
                    if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) response.ContentType = header.Value[0];
                    else foreach (string value in header.Value) response.AppendHeader(header.Key, value);
                }
                if (!response.BufferOutput) response.AppendHeader("X-Accel-Buffering", "no");
            }

            public override void Write(byte[] buffer, int offset, int count) { Start(); Context.Response.OutputStream.Write(buffer, offset, count); }

            public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
            {
                Write(buffer, offset, count);
                return Task.FromResult(0);
            }

            public override void Flush()
            {
                Start();
                Context.Response.Flush();
                if (!Context.Response.IsClientConnected) ClientGone.Cancel();
            }

            public override Task FlushAsync(CancellationToken cancellationToken) { Flush(); return Task.FromResult(0); }

            public override bool CanRead { get { return false; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }
    }
}
