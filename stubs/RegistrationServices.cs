// Stand-in for System.Runtime.InteropServices.RegistrationServices, which Mono leaves
// unimplemented. Compiled into regutil only where the OS is not Windows. It writes the COM
// registration of an assembly's classes into the registry that Mono keeps (HKEY_CLASSES_ROOT).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace regutil
{
    public class RegistrationServices
    {
        public bool RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
        {
            bool registered = false;
            foreach (Type type in ComClasses(assembly))
            {
                string clsid = Clsid(type);
                using (RegistryKey progId = Registry.ClassesRoot.CreateSubKey(Marshal.GenerateProgIdForType(type) + "\\CLSID"))
                {
                    progId.SetValue("", clsid);
                }
                using (RegistryKey server = Registry.ClassesRoot.CreateSubKey("CLSID\\" + clsid + "\\InprocServer32"))
                {
                    server.SetValue("", "mscoree.dll");
                    server.SetValue("Class", type.FullName);
                    server.SetValue("Assembly", assembly.FullName);
                    if ((flags & AssemblyRegistrationFlags.SetCodeBase) != 0)
                    {
                        server.SetValue("CodeBase", assembly.CodeBase);
                    }
                }
                registered = true;
            }
            return registered;
        }

        public bool UnregisterAssembly(Assembly assembly)
        {
            bool removed = false;
            foreach (Type type in ComClasses(assembly))
            {
                string clsid = "CLSID\\" + Clsid(type);
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(clsid))
                {
                    removed |= key != null;
                }
                Registry.ClassesRoot.DeleteSubKeyTree(clsid, false);
                Registry.ClassesRoot.DeleteSubKeyTree(Marshal.GenerateProgIdForType(type), false);
            }
            return removed;
        }

        /// <summary>
        /// Public classes with a public parameterless constructor that ComVisible doesn't hide.
        /// </summary>
        private static IEnumerable<Type> ComClasses(Assembly assembly)
        {
            foreach (Type type in assembly.GetExportedTypes())
            {
                var visible = (ComVisibleAttribute)(Attribute.GetCustomAttribute(type, typeof(ComVisibleAttribute), false)
                    ?? Attribute.GetCustomAttribute(assembly, typeof(ComVisibleAttribute)));
                if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
                    && type.GetConstructor(Type.EmptyTypes) != null && (visible == null || visible.Value))
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// The class's Guid attribute; Mono gives an empty GUID without one, so it is then made
        /// from a hash of the class's assembly-qualified name.
        /// </summary>
        private static string Clsid(Type type)
        {
            Guid guid = type.GUID;
            if (guid == Guid.Empty)
            {
                using (MD5 md5 = MD5.Create())
                {
                    guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(type.AssemblyQualifiedName)));
                }
            }
            return guid.ToString("B").ToUpper();
        }
    }
}
