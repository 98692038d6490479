// Stand-in for the unserved Microsoft.Owin.Security package: the data protection types SignalR.Core uses.
using Owin;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);

        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    /// <summary>
    /// This stub has only GetDataProtectionProvider; Microsoft.Owin.Security's class also offers
    /// SetDataProtectionProvider and CreateDataProtector.
    /// </summary>
    public static class AppBuilderExtensions
    {
        /// <summary>The provider a host put under "security.DataProtectionProvider" (a create function), or null.</summary>
        public static IDataProtectionProvider GetDataProtectionProvider(this IAppBuilder app)
        {
            object value;
            var create = app.Properties.TryGetValue("security.DataProtectionProvider", out value)
                ? value as Func<string[], Tuple<Func<byte[], byte[]>, Func<byte[], byte[]>>> : null;
            return create == null ? null : new FuncProvider(create);
        }

        private class FuncProvider : IDataProtectionProvider, IDataProtector
        {
            private readonly Func<string[], Tuple<Func<byte[], byte[]>, Func<byte[], byte[]>>> create;
            private Tuple<Func<byte[], byte[]>, Func<byte[], byte[]>> pair;

            public FuncProvider(Func<string[], Tuple<Func<byte[], byte[]>, Func<byte[], byte[]>>> create) { this.create = create; }

            public IDataProtector Create(params string[] purposes) { return new FuncProvider(create) { pair = create(purposes) }; }

            public byte[] Protect(byte[] userData) { return pair.Item1(userData); }

            public byte[] Unprotect(byte[] protectedData) { return pair.Item2(protectedData); }
        }
    }

    /// <summary>Protects data with the machine's data protection API, scoped by application name and purposes.</summary>
    public class DpapiDataProtectionProvider : IDataProtectionProvider
    {
        private readonly string appName;

        public DpapiDataProtectionProvider(string appName) { this.appName = appName; }

        public IDataProtector Create(params string[] purposes)
        {
            return new Protector(Encoding.UTF8.GetBytes(appName + "\0" + string.Join("\0", purposes)));
        }

        private class Protector : IDataProtector
        {
            private readonly byte[] entropy;

            public Protector(byte[] entropy) { this.entropy = entropy; }

            public byte[] Protect(byte[] userData) { return ProtectedData.Protect(userData, entropy, DataProtectionScope.CurrentUser); }

            public byte[] Unprotect(byte[] protectedData) { return ProtectedData.Unprotect(protectedData, entropy, DataProtectionScope.CurrentUser); }
        }
    }
}
