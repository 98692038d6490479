using Autofac;
using Autofac.Core;
using System;

namespace evtelio.autofac.extension
{
    //
    // 摘要:
    //     Ioc容器管理器
    public class IocManager
    {
        //
        // 摘要:
        //     默认实例
        public static IocManager Instance = new IocManager();

        //
        // 摘要:
        //     Autofac容器
        public ILifetimeScope Container { get; set; }

        //
        // 摘要:
        //     获取服务(通过类型)
        public T GetService<T>()
        {
            // Container must be set before any call here; it is null until assigned.
            return Container.Resolve<T>();
        }

        //
        // 摘要:
        //     获取命名服务
        //
        // 参数:
        //   serviceKey:
        //     注册名称
        public T GetService<T>(string serviceKey)
        {
            // Named lookups only find types registered with BLLNameAttribute, keyed by interface
            // or concrete type.
            return Container.ResolveKeyed<T>(serviceKey);
        }

        //
        // 摘要:
        //     获取命名服务
        //
        // 参数:
        //   serviceKey:
        //     注册名称
        //
        //   parameters:
        //     参数
        public T GetService<T>(string serviceKey, params Parameter[] parameters)
        {
            // The parameters are passed to the constructor of the resolved instance.
            return Container.ResolveKeyed<T>(serviceKey, parameters);
        }

        //
        // 摘要:
        //     获取服务(通过类型)
        //
        // 参数:
        //   serviceType:
        //     类型
        public object GetService(Type serviceType)
        {
            return Container.Resolve(serviceType);
        }

        //
        // 摘要:
        //     获取命名服务
        //
        // 参数:
        //   serviceKey:
        //     注册名称
        //
        //   serviceType:
        //     类型
        public object GetService(string serviceKey, Type serviceType)
        {
            return Container.ResolveKeyed(serviceKey, serviceType);
        }

        //
        // 摘要:
        //     检查指定服务是否已注册
        //
        //
        // 类型参数:
        //   T:
        //     服务类型
        public bool IsRegistered<T>()
        {
            return Container.IsRegistered<T>();
        }

        //
        // 摘要:
        //     检查指定服务是否已注册
        //
        // 参数:
        //   serviceKey:
        //     注册名称
        //
        //
        // 类型参数:
        //   T:
        //     服务类型
        public bool IsRegistered<T>(string serviceKey)
        {
            // True only for the same name and service type used at registration.
            return Container.IsRegisteredWithKey<T>(serviceKey);
        }

        //
        // 摘要:
        //     检查指定服务是否已注册
        //
        // 参数:
        //   serviceType:
        //     类型
        public bool IsRegistered(Type serviceType)
        {
            return Container.IsRegistered(serviceType);
        }

        //
        // 摘要:
        //     检查指定服务是否已注册
        //
        // 参数:
        //   serviceKey:
        //     注册名称
        //
        //   serviceType:
        //     类型
        public bool IsRegisteredWithKey(string serviceKey, Type serviceType)
        {
            // Argument order is key then type, the reverse of the generic overload's usage.
            return Container.IsRegisteredWithKey(serviceKey, serviceType);
        }
    }
}
