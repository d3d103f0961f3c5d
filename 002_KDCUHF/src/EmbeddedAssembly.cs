/*
 * Loads an assembly from a manifest resource of the executing assembly into memory and caches it
 * in a static dictionary keyed by its full name, so an AssemblyResolve handler can return it
 * through Get. Load must run first, and Get returns null for any name not loaded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.IO;

namespace KDCUHF
{
    public class EmbeddedAssembly
    {
        private static Dictionary<string, Assembly> libAsm = new Dictionary<string, Assembly>();

        public static void Load(string embeddedResource, string fileName)
        {
            byte[] ba = null;
            Assembly asm = null;
            Assembly curAsm = Assembly.GetExecutingAssembly();

            try
            {
                using (Stream stm = curAsm.GetManifestResourceStream(embeddedResource))
                {
                    if (stm == null)
                    {
                        throw (new Exception(embeddedResource + " is not found in Embedded Resources."));
                    }

                    ba = new byte[(int)stm.Length];

                    stm.Read(ba, 0, (int)stm.Length);
                    asm = Assembly.Load(ba);
                    // Add throws on a second Load of the same assembly, so each resource should be
                    // loaded only once.
                    libAsm.Add(asm.FullName, asm);

                    return;
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }

        }

        public static Assembly Get(string assemblyFullName)
        {
            if (libAsm.ContainsKey(assemblyFullName) == true)
            {
                return libAsm[assemblyFullName];
            }

            return null;
        }
    }
}
