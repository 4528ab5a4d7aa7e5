/*
 * Hands out Forge API clients. GetClient first asks a dependency-injection container, then falls
 * back to building the API class by reflection with the base URL and the current access token. The
 * container is created once inside a lazily built singleton and registers only
 * ForgeClientDelegatingHandler, so requests for API interfaces end up on the reflection path.
 * Interfaces have no constructors, so the generic attempt fails for them, and a fixed table then
 * maps six known interfaces to their concrete classes.
 */
using Autodesk.Forge;
using Autodesk.Forge.Client;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Reflection;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    public class ClientServicesProxy
    {
        /// <summary>
        /// Created on the first read of Instance and then kept.
        /// </summary>
        static ClientServicesProxy _instance = null;
        ServiceCollection _services;
        public ServiceProvider Provider { get; private set; }

        /// <summary>
        /// This class is a singleton.
        /// </summary>
        public static ClientServicesProxy Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ClientServicesProxy();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Create a new proxy
        /// </summary>
        internal ClientServicesProxy()
        {
            _services = new ServiceCollection();

            // Transient, so each resolution gives a new handler instance.
            _services.AddTransient<ForgeClientDelegatingHandler>();

            // The provider is built once here. Services added to _services afterwards are not
            // visible through Provider.
            Provider = _services.BuildServiceProvider();
        }

        /// <summary>
        /// Attempt to retrieve a service, if not available fall back to a new Forge API instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetClient<T>() where T : class
        {
            Type typeT = typeof(T);
            T client = default(T);
            try
            {
                // GetService returns null for a type that is not registered. An
                // InvalidOperationException from the provider is caught and ignored so that the
                // fallback still runs.
                client = Instance.Provider.GetService<T>();
            }
            catch (InvalidOperationException iox)
            {
                string strErrorMsg = iox.Message;
            }

           // For a concrete class with a single-string constructor, such as ItemsApi, NewForgeApi
           // succeeds directly. For an interface such as IItemsApi it returns null, and the table
           // below is used.
           if (null == client)
            {
                // Try a default api
                client = NewForgeApi<T>();
                // SPECIAL CASE
                if (null == client)
                {
                    // Each branch builds the concrete class and casts it back to T. An interface
                    // outside this list leaves client null, and null is returned to the caller.
                    if (typeT == typeof(IHubsApi))
                    {
                        client = NewForgeApi<HubsApi>() as T;
                    }
                    else if (typeT == typeof(IProjectsApi))
                    {
                        client = NewForgeApi<ProjectsApi>() as T;
                    }
                    else if (typeT == typeof(IDerivativesApi))
                    {
                        client = NewForgeApi<DerivativesApi>() as T;
                    }
                    else if (typeT == typeof(IFoldersApi))
                    {
                        client = NewForgeApi<FoldersApi>() as T;
                    }
                    else if (typeT == typeof(IItemsApi))
                    {
                        client = NewForgeApi<ItemsApi>() as T;
                    }
                    else if (typeT == typeof(IVersionsApi))
                    {
                        client = NewForgeApi<VersionsApi>() as T;
                    }
                }
            }
            return client;
        }

        /// <summary>
        /// Attempt to create a new Forge API instance, if not possible, return null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private static T NewForgeApi<T>() where T : class
        {
            T forgeApi = default(T);

            // Create a new one, with the base path constructor
            Type typeT = typeof(T);
            // Only a public constructor taking exactly one string is used. Without one, the method
            // returns null.
            var ctor = typeT.GetConstructor(new Type[] { typeof(string) });

            try
            {
                if (null != ctor)
                {
                    // The argument is ForgeAddresses.BasePath, so the client targets the host
                    // selected by ForgeAddresses.Environment.
                    forgeApi = ctor?.Invoke(new object[] { ForgeAddresses.BasePath }) as T;
                    if (null != forgeApi)
                    {
                        // The token is renewed if needed, then written by reflection into the
                        // client's Configuration.AccessToken. The client therefore carries the
                        // token that is current when it is created. Any exception on this path is
                        // rethrown to the caller.
                        Authenticator.EnsureValidToken();

                        var config = typeT.GetProperty("Configuration");
                        var configValue = config.GetValue(forgeApi);
                        var prop_token = configValue.GetType().GetProperty("AccessToken");
                        prop_token.SetValue(configValue, Authenticator.GetToken());
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return forgeApi;
        }
    }
}
