using Microsoft.Owin;
using Owin;

[assembly: OwinStartup(typeof(Obmevex.Application.Web.Startup))]
namespace Obmevex.Application.Web
{
    /// <summary>
    /// OWIN start (run inside System.Web by the OwinHttpModule that Web.config registers): SignalR at /signalr
    /// for Hubs/ChatHub.
    /// </summary>
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            app.MapSignalR();
        }
    }
}
