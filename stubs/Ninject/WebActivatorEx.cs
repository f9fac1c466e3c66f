// Stand-in for WebActivatorEx: runs the methods named by the assembly attributes PreApplicationStartMethod when the
// web application starts (through ASP.NET's own pre-start hook) and ApplicationShutdownMethod when it stops.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;

[assembly: PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class BaseActivationMethodAttribute : Attribute
    {
        readonly Type type;
        readonly string methodName;

        protected BaseActivationMethodAttribute(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        public void InvokeMethod()
        {
            type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : BaseActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : BaseActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        static bool started;

        /// <summary>Called by ASP.NET before the application starts: runs every start method of the application's assemblies.</summary>
        public static void Run()
        {
            if (started) return;
            started = true;
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            // Start methods run in the order their attributes are found, while WebActivatorEx
            // sorts them by their Order value first.
            foreach (var a in Attributes<PreApplicationStartMethodAttribute>(assemblies)) a.InvokeMethod();
            var shutdown = Attributes<ApplicationShutdownMethodAttribute>(assemblies);
            AppDomain.CurrentDomain.DomainUnload += (s, e) => { foreach (var a in shutdown) a.InvokeMethod(); };
        }

        static List<T> Attributes<T>(IEnumerable<Assembly> assemblies) where T : Attribute
        {
            return assemblies.Where(a => !a.IsDynamic).SelectMany(a => a.GetCustomAttributes(typeof(T), false).Cast<T>()).ToList();
        }
    }
}
