// Stand-in for Ninject (the dependency injection kernel): StandardKernel with Bind<T>().To<U>() / ToMethod, and
// constructor injection of unbound concrete classes (as Ninject's implicit self-binding does).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    public interface IKernel : IDisposable
    {
        BindingToSyntax<T> Bind<T>();
        object TryGet(Type service);
        IEnumerable<object> GetAll(Type service);
    }

    public class BindingToSyntax<T>
    {
        readonly Action<Func<IContext, object>> add;
        internal BindingToSyntax(Action<Func<IContext, object>> add) { this.add = add; }

        public void To<TImplementation>() where TImplementation : T
        {
            add(ctx => ((StandardKernel)ctx.Kernel).Create(typeof(TImplementation)));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            add(ctx => method(ctx));
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        readonly Dictionary<Type, List<Func<IContext, object>>> bindings = new Dictionary<Type, List<Func<IContext, object>>>();
        bool disposed;

        public IKernel Kernel { get { return this; } }

        public BindingToSyntax<T> Bind<T>()
        {
            return new BindingToSyntax<T>(provider =>
            {
                lock (bindings)
                {
                    if (!bindings.ContainsKey(typeof(T))) bindings[typeof(T)] = new List<Func<IContext, object>>();
                    bindings[typeof(T)].Add(provider);
                }
            });
        }

        List<Func<IContext, object>> BindingsOf(Type service)
        {
            if (disposed) throw new ObjectDisposedException("StandardKernel");
            lock (bindings)
            {
                List<Func<IContext, object>> list;
                return bindings.TryGetValue(service, out list) ? list.ToList() : new List<Func<IContext, object>>();
            }
        }

        static bool SelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        bool CanResolve(Type type)
        {
            return BindingsOf(type).Count > 0 || SelfBindable(type);
        }

        /// <summary>The first binding's instance; an unbound concrete class is built; else null.</summary>
        public object TryGet(Type service)
        {
            var list = BindingsOf(service);
            if (list.Count > 0) return list[0](this);
            return SelfBindable(service) ? Create(service) : null;
        }

        public T Get<T>()
        {
            object o = TryGet(typeof(T));
            if (o == null) throw new InvalidOperationException("Error activating " + typeof(T).Name + ": no binding is available.");
            return (T)o;
        }

        public IEnumerable<object> GetAll(Type service)
        {
            return BindingsOf(service).Select(p => p(this)).ToList();
        }

        /// <summary>Builds the type through its public constructor with the most parameters that can all be resolved.</summary>
        internal object Create(Type type)
        {
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
            if (ctor == null) throw new InvalidOperationException("Error activating " + type.Name + ": no constructor whose parameters can be resolved.");
            return ctor.Invoke(ctor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            disposed = true;
            lock (bindings) bindings.Clear();
        }
    }
}
