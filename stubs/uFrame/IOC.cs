// Stand-in for uFrame's IOC container (uFrame.IOC): instances registered by type and name, and
// [Inject("name")] fields and properties filled by name and type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace uFrame.IOC
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
        public string Name { get; }
        public InjectAttribute() { }
        public InjectAttribute(string name) { Name = name; }
    }

    public interface IUFrameContainer
    {
        void RegisterInstance(Type type, object instance, string name = null);
        void RegisterInstance<T>(T instance, string name = null);
        object Resolve(Type type, string name = null);
        T Resolve<T>(string name = null);
        IEnumerable<T> ResolveAll<T>();
        void Inject(object target);
    }

    public class UFrameContainer : IUFrameContainer
    {
        readonly Dictionary<(Type, string), object> instances = new Dictionary<(Type, string), object>();
        readonly List<object> all = new List<object>();

        public void RegisterInstance(Type type, object instance, string name = null)
        {
            instances[(type, name)] = instance;
            if (!all.Contains(instance)) all.Add(instance);
        }
        public void RegisterInstance<T>(T instance, string name = null) { RegisterInstance(typeof(T), instance, name); }

        public object Resolve(Type type, string name = null)
        {
            return instances.TryGetValue((type, name), out var o) ? o : null;
        }
        public T Resolve<T>(string name = null) { return (T)Resolve(typeof(T), name); }
        public IEnumerable<T> ResolveAll<T>() { return all.OfType<T>().ToList(); }

        /// <summary>Fills every [Inject] field and property of the target from the container.</summary>
        public void Inject(object target)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags | BindingFlags.DeclaredOnly))
                {
                    var a = f.GetCustomAttribute<InjectAttribute>();
                    if (a != null) f.SetValue(target, Resolve(f.FieldType, a.Name));
                }
                foreach (var p in t.GetProperties(flags | BindingFlags.DeclaredOnly))
                {
                    var a = p.GetCustomAttribute<InjectAttribute>();
                    if (a != null && p.CanWrite) p.SetValue(target, Resolve(p.PropertyType, a.Name));
                }
            }
        }
    }
}
