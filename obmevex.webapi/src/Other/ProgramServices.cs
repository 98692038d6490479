using Autofac;
using obmevex.appdev;
using obmevex.operat;
using obmevex.webapi.Controllers.Other;

/// <summary>
/// Services of program A that are not IBLLs: the sign-in token maker and the electronic tag device
/// stand-in (UserIBLL and LogIBLL come with RegisterIBLL, their classes derive from BLLBase).
/// </summary>
public partial class Program
{
    static partial void RegisterServices(ContainerBuilder container)
    {
        container.RegisterType<Operator>().As<IOperator>().SingleInstance();
        container.RegisterType<ElectronicTagInterface>().As<IElectronicTagInterface>().SingleInstance();
    }
}
