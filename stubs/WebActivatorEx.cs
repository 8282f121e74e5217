// Stand-in for WebActivatorEx, which the package registry does not serve: ASP.NET calls Run before
// the application starts; Run calls the methods that the assemblies of the application name in a
// PreApplicationStartMethod attribute, and those named in ApplicationShutdownMethod when the
// application's domain unloads.
using System;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class ActivationMethodAttribute : Attribute
    {
        protected ActivationMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; }
        public string MethodName { get; }

        public void InvokeMethod() =>
            Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : ActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : ActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            foreach (var start in assemblies.SelectMany(a => a.GetCustomAttributes<PreApplicationStartMethodAttribute>()))
                start.InvokeMethod();
            var shutdowns = assemblies.SelectMany(a => a.GetCustomAttributes<ApplicationShutdownMethodAttribute>()).ToList();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => shutdowns.ForEach(s => s.InvokeMethod());
        }
    }
}
