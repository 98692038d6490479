using Autofac;
using Autofac.Extensions.DependencyInjection;
using evtelio.autofac.extension;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using obmevex.cache;
using obmevex.util;
using obmevex.webapi;

// Start of program A: settings (appsettings.json, environment, command line), Autofac with the BLLs,
// the sign-in and exception filters, Swagger with the token header, on the address the settings name (127.0.0.1).
var builder = WebApplication.CreateBuilder(args);
ConfigHelper.Configuration = builder.Configuration;
ServerOp serverOp = ConfigHelper.GetConfig();

builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
builder.Host.ConfigureContainer<ContainerBuilder>(container =>
{
    container.RegisterIBLL();
    if (string.Equals(serverOp.CacheType, "redis", System.StringComparison.OrdinalIgnoreCase))
    {
        container.RegisterType<CacheByRedis>().As<ICache>().SingleInstance();
    }
    else
    {
        container.RegisterType<MemoryCache>().As<ICache>().SingleInstance();
    }
    Program.RegisterServices(container);
});
builder.Services.AddMemoryCache();
builder.Services.AddHttpContextAccessor();
builder.Services.AddControllers(options => { options.Filters.Add<LoginFilter>(); options.Filters.Add<ExceptionFilter>(); });
if (serverOp.IsSwagger)
{
    builder.Services.AddEndpointsApiExplorer();
    builder.Services.AddSwaggerGen(options => options.OperationFilter<AddAuthTokenHeaderParameter>());
}

var app = builder.Build();
IocManager.Instance.Container = app.Services.GetAutofacRoot();
if (serverOp.IsSwagger)
{
    app.UseSwagger();
    app.UseSwaggerUI();
}
app.MapControllers();
app.Run();

/// <summary>
/// Public so tests can host the program (WebApplicationFactory&lt;Program&gt;).
/// </summary>
public partial class Program
{
    /// <summary>
    /// Registrations of services that are not IBLLs (sign-in, log, devices): another file of this
    /// class may implement it.
    /// </summary>
    static partial void RegisterServices(ContainerBuilder container);
}
