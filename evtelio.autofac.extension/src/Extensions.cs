/*
 * Registers types from the running application's own assemblies into an Autofac ContainerBuilder.
 * RegisterIBLL gets its assemblies from GetAssemblies, which takes the dependency context's
 * default assembly names, drops framework and library names through GetFilterAssemblies, loads the
 * rest and caches the list in _referenceAssembly for later calls. In each assembly, types
 * assignable to IBLL or BLL without a BLLNameAttribute are registered under their implemented
 * interfaces, while attributed types are also registered under the attribute's name. A type-load
 * failure is rethrown as its first loader exception.
 */
using Autofac;
using Autofac.Core;
using Microsoft.Extensions.DependencyModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace evtelio.autofac.extension
{
    //
    // 摘要:
    //     Autofac拓展类
    public static class Extensions
    {
        //
        // 摘要:
        //     引用类库程序集集合(反射加载程序集)
        private static List<Assembly> _referenceAssembly;

        //
        // 摘要:
        //     Autofac注入
        public static ContainerBuilder RegisterIBLL(this ContainerBuilder builder)
        {
            try
            {
                foreach (Assembly assembly in GetAssemblies())
                {
                    // Only interface types assignable to IBLL that carry no BLLNameAttribute pass
                    // this filter; the next call covers types assignable to BLL.
                    builder.RegisterAssemblyTypes(assembly)
                        .Where(t => typeof(IBLL).GetTypeInfo().IsAssignableFrom(t) && t.IsInterface && t.GetTypeInfo().GetCustomAttribute<BLLNameAttribute>() == null)
                        .AsImplementedInterfaces();
                    builder.RegisterAssemblyTypes(assembly)
                        .Where(t => typeof(BLL).GetTypeInfo().IsAssignableFrom(t) && t.GetTypeInfo().GetCustomAttribute<BLLNameAttribute>() == null)
                        .AsImplementedInterfaces();
                    // Types carrying the attribute are left out of both filters above and
                    // registered here instead, so their name can be attached.
                    foreach (Type item in from t in assembly.GetTypes()
                                          where typeof(IBLL).GetTypeInfo().IsAssignableFrom(t) && t.GetTypeInfo().GetCustomAttribute<BLLNameAttribute>() != null
                                          select t)
                    {
                        BLLNameAttribute customAttribute = item.GetTypeInfo().GetCustomAttribute<BLLNameAttribute>();
                        // The first interface assignable to IBLL becomes the service type for the
                        // name; a type with no such interface is skipped entirely.
                        Type type = item.GetInterfaces().FirstOrDefault((Type t) => typeof(IBLL).GetTypeInfo().IsAssignableFrom(t));
                        if (type != null)
                        {
                            // AsImplementedInterfaces keeps the interface services, and Named adds
                            // a keyed one, so a name "X" resolves through ResolveKeyed("X",
                            // interface).
                            builder.RegisterType(item).AsImplementedInterfaces().Named(customAttribute.BLLName, type);
                            // A second registration keys the same name to the concrete type, so
                            // ResolveKeyed("X", item) also works.
                            builder.RegisterType(item).Named(customAttribute.BLLName, item);
                        }
                    }
                }

                return builder;
            }
            catch (Exception ex)
            {
                if (ex is ReflectionTypeLoadException)
                {
                    // GetTypes can fail with this wrapper, so the first underlying loader error is
                    // thrown in its place.
                    throw (ex as ReflectionTypeLoadException).LoaderExceptions[0];
                }

                throw ex;
            }
        }

        //
        // 摘要:
        //     获取程序集
        private static IEnumerable<Assembly> GetAssemblies()
        {
            if (_referenceAssembly == null)
            {
                // The list is published only when full, so a concurrent caller never scans a
                // half-built one.
                List<Assembly> assemblies = new List<Assembly>();
                // Default assembly names come from the running application's dependency context;
                // only the simple names are passed to the filter.
                string[] filterAssemblies = GetFilterAssemblies(Microsoft.Extensions.DependencyModel.DependencyContext.Default.GetDefaultAssemblyNames().Select((AssemblyName p) => p.Name).ToArray());
                foreach (string name in filterAssemblies)
                {
                    // Assemblies are loaded by simple name; a failure here reaches RegisterIBLL's
                    // catch block.
                    assemblies.Add(Assembly.Load(name));
                }

                _referenceAssembly = assemblies;
                return _referenceAssembly;
            }

            return _referenceAssembly;
        }

        //
        // 摘要:
        //     获取指定限制程序集集合
        //
        // 参数:
        //   assemblyNames:
        //     程序集名称集合
        private static string[] GetFilterAssemblies(string[] assemblyNames)
        {
            // Matching is by name prefix, so names such as "System.Linq", "Autofac" or
            // "Newtonsoft.Json" are excluded.
            string pattern = "^Microsoft.\\w*|^System.\\w*|^DotNetty.\\w*|^runtime.\\w*|^ZooKeeperNetEx\\w*|^StackExchange.Redis\\w*|^Consul\\w*|^Newtonsoft.Json.\\w*|^Newtonsoft.Json\\w*|^Autofac.\\w*|^Autofac\\w*|^SOS.NETCore\\w*|^System\\w*|^WindowsBase\\w*|^mscorlib\\w*|^netstandard\\w*";
            Regex notRelatedRegex = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Names that match no alternative are kept in their original order, case ignored.
            return assemblyNames.Where((string name) => !notRelatedRegex.IsMatch(name)).ToArray();
        }
    }
}
