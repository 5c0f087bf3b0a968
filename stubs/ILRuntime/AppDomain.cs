// Stand-in for ILRuntime (the hot-fix interpreter): the DLL's bytes are loaded with
// System.Reflection and its types run as real CLR types. Types are found by full name,
// Instantiate creates the real object (ILTypeInstance.CLRInstance), Invoke and BeginInvoke call
// methods by reflection, public or not. Delegate registration has nothing to do on CLR types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Intepreter;

namespace ILRuntime.Runtime.Enviorment
{
    public class AppDomain
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly List<Assembly> m_Assemblies = new List<Assembly>();

        public DelegateManager DelegateManager { get; } = new DelegateManager();

        public void LoadAssembly(Stream stream) => LoadAssembly(stream, null, null);

        /// <summary>
        /// The symbolReader argument is ignored in this stub. Symbol bytes, when given and not
        /// empty, go straight to Assembly.Load, whereas ILRuntime reads them through that provider.
        /// </summary>
        public void LoadAssembly(Stream stream, Stream symbol, ILRuntime.Mono.Cecil.Cil.ISymbolReaderProvider symbolReader)
        {
            byte[] dll = ReadAll(stream);
            byte[] pdb = symbol == null ? null : ReadAll(symbol);
            m_Assemblies.Add(pdb == null || pdb.Length == 0 ? Assembly.Load(dll) : Assembly.Load(dll, pdb));
        }

        private static byte[] ReadAll(Stream s)
        {
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        private Type FindType(string fullName)
        {
            foreach (Assembly a in m_Assemblies)
            {
                Type t = a.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>The loaded type of that full name, or null.</summary>
        public IType GetType(string fullName)
        {
            Type t = FindType(fullName);
            return t == null ? null : new CLRType(t);
        }

        /// <summary>A new instance of the loaded type, or null when there is no such type.</summary>
        public ILTypeInstance Instantiate(string type, object[] args = null)
        {
            Type t = FindType(type);
            if (t == null) return null;
            return new ILTypeInstance(Activator.CreateInstance(t, All, null, args ?? new object[0], null));
        }

        /// <summary>Calls a method of the type by name (inherited ones too); null when there is none.</summary>
        public object Invoke(string type, string method, object instance, params object[] p)
        {
            Type t = FindType(type);
            IMethod m = t == null ? null : new CLRType(t).GetMethod(method, p == null ? 0 : p.Length);
            return m == null ? null : Invoke(m, instance, p);
        }

        public object Invoke(IMethod m, object instance, params object[] p)
        {
            MethodInfo method = ((CLRMethod)m).MethodInfo;
            object target = instance is ILTypeInstance il ? il.CLRInstance : instance;
            try
            {
                return method.Invoke(method.IsStatic ? null : target, p == null || p.Length == 0 ? null : p);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                throw;
            }
        }

        public InvocationContext BeginInvoke(IMethod m) => new InvocationContext(this, m);
    }

    /// <summary>Collects the instance and the arguments, then calls the method.</summary>
    public struct InvocationContext : IDisposable
    {
        private readonly AppDomain m_Domain;
        private readonly IMethod m_Method;
        private readonly List<object> m_Pushed;

        internal InvocationContext(AppDomain domain, IMethod method)
        {
            m_Domain = domain;
            m_Method = method;
            m_Pushed = new List<object>();
        }

        public void PushObject(object obj) => m_Pushed.Add(obj);

        public void Invoke()
        {
            bool isStatic = ((CLRMethod)m_Method).MethodInfo.IsStatic;
            object instance = isStatic || m_Pushed.Count == 0 ? null : m_Pushed[0];
            List<object> args = isStatic ? m_Pushed : m_Pushed.GetRange(Math.Min(1, m_Pushed.Count), m_Pushed.Count - Math.Min(1, m_Pushed.Count));
            m_Domain.Invoke(m_Method, instance, args.ToArray());
        }

        /// <summary>
        /// This is empty in this stub. In ILRuntime, disposing the context hands its interpreter
        /// back for reuse.
        /// </summary>
        public void Dispose() { }
    }

    public class DelegateManager
    {
        public void RegisterMethodDelegate<T1>() { }
        public void RegisterFunctionDelegate<TResult>() { }
        public void RegisterDelegateConvertor<T>(Func<Delegate, Delegate> action) { }
    }
}

namespace ILRuntime.CLR.TypeSystem
{
    using System;
    using System.Reflection;
    using ILRuntime.CLR.Method;

    public interface IType
    {
        IMethod GetMethod(string name, int paramCount, bool declaredOnly = false);
    }

    internal sealed class CLRType : IType
    {
        private readonly Type m_Type;

        internal CLRType(Type type)
        {
            m_Type = type;
        }

        /// <summary>A method of that name and parameter count; only the type's own with declaredOnly.</summary>
        public IMethod GetMethod(string name, int paramCount, bool declaredOnly = false)
        {
            for (Type t = m_Type; t != null; t = declaredOnly ? null : t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount) return new CLRMethod(m);
                }
            }
            return null;
        }
    }
}

namespace ILRuntime.CLR.Method
{
    using System.Reflection;

    public interface IMethod
    {
    }

    internal sealed class CLRMethod : IMethod
    {
        internal readonly MethodInfo MethodInfo;

        internal CLRMethod(MethodInfo method)
        {
            MethodInfo = method;
        }
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    public class ILTypeInstance
    {
        public ILTypeInstance(object instance)
        {
            CLRInstance = instance;
        }

        /// <summary>The script object itself.</summary>
        public object CLRInstance { get; }
    }
}

namespace ILRuntime.Mono.Cecil.Cil
{
    public interface ISymbolReaderProvider
    {
    }
}

namespace ILRuntime.Mono.Cecil.Pdb
{
    public class PdbReaderProvider : ILRuntime.Mono.Cecil.Cil.ISymbolReaderProvider
    {
    }
}
