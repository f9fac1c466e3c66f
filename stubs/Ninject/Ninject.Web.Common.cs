// Stand-in for Ninject.Web.Common (with the MVC part of Ninject.MVC3): the Bootstrapper that holds the application's
// kernel and hands it to MVC as its dependency resolver, and the HTTP modules NinjectWebCommon registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        static IKernel kernelInstance;

        public IKernel Kernel { get { return kernelInstance; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            if (kernelInstance != null) throw new InvalidOperationException("Bootstrapper is already initialized.");
            kernelInstance = createKernelCallback();
            DependencyResolver.SetResolver(new NinjectDependencyResolver(kernelInstance));
        }

        public void ShutDown()
        {
            if (kernelInstance == null) return;
            kernelInstance.Dispose();
            kernelInstance = null;
        }
    }

    /// <summary>MVC's dependency resolver over the kernel: controllers get their constructor arguments from it.</summary>
    public class NinjectDependencyResolver : IDependencyResolver
    {
        readonly IKernel kernel;
        public NinjectDependencyResolver(IKernel kernel) { this.kernel = kernel; }

        public object GetService(Type serviceType) { return kernel.TryGet(serviceType); }

        public IEnumerable<object> GetServices(Type serviceType) { return kernel.GetAll(serviceType); }
    }

    /// <summary>Ends request-scoped objects at the end of a request; the kernel keeps none, so it has nothing to end.</summary>
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }
        public void Dispose() { }
    }

    /// <summary>Starts the IHttpModules bound in the kernel on each HttpApplication.</summary>
    public class NinjectHttpModule : IHttpModule
    {
        List<IHttpModule> modules = new List<IHttpModule>();

        public void Init(HttpApplication context)
        {
            var kernel = new Bootstrapper().Kernel;
            if (kernel == null) return;
            modules = kernel.GetAll(typeof(IHttpModule)).Cast<IHttpModule>().ToList();
            foreach (var module in modules) module.Init(context);
        }

        public void Dispose()
        {
            foreach (var module in modules) module.Dispose();
        }
    }

    /// <summary>Bound as IHttpModule, started by NinjectHttpModule; the application class has nothing to inject.</summary>
    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }
        public void Dispose() { }
    }
}
