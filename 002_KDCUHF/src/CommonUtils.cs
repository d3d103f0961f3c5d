using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace KDCUHF
{
    public static class CommonUtils
    {
        /// <summary>
        /// Copies a native library from the assembly's resources next to the assembly file, then
        /// loads it by bare name.
        /// </summary>
        public static string LoadUnmanagedLibraryFromResource(Assembly assembly, string libraryResourceName, string libraryName)
        {
            string path = string.Empty;
            using (Stream stm = assembly.GetManifestResourceStream(libraryResourceName))
            {
                // Reads the whole stream in one call; the length is cast to int, so the resource
                // must be under 2 GB.
                byte[] libraryData = new BinaryReader(stm).ReadBytes((int)stm.Length);

                path = Path.Combine(Path.GetDirectoryName(assembly.Location), libraryName);

                // Overwrites any existing file with the same name on every call.
                File.WriteAllBytes(path, libraryData);
            }

            // The handle returned by LoadLibrary is discarded; the return value is the written
            // path, not the load result.
            NativeMethods.LoadLibrary(libraryName);
            return path;
        }
    }

    public static class NativeMethods
    {
        [System.Runtime.InteropServices.DllImportAttribute("kernel32.dll", EntryPoint = "LoadLibrary")]
        public static extern System.IntPtr LoadLibrary(string dllToLoad);
    }
    /// <summary>
    /// Caches assemblies loaded from embedded resources, keyed by full name, so Get can return them
    /// later.
    /// </summary>
    public class EmbeddedAssembly
    {
        static System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> dic;

        public static void Load(string embeddedResource, string fileName)
        {
            // Lazily created on the first Load; Get returns null until then.
            if (dic == null)
                dic = new System.Collections.Generic.Dictionary<string, System.Reflection.Assembly>();

            byte[] ba = null;
            Assembly asm = null;

            using (System.IO.Stream stm = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
            {
                if (stm == null)
                    throw new System.Exception(embeddedResource + " is not found in Embedded Resources.");

                ba = new byte[(int)stm.Length];
                stm.Read(ba, 0, (int)stm.Length);
                try
                {
                    // First tries to load straight from the bytes; on success the temp file path
                    // below is skipped.
                    asm = System.Reflection.Assembly.Load(ba);
                    // Dictionary.Add throws on a duplicate full name; that throw is swallowed
                    // here, so a second Load of the same assembly falls through to the file path.
                    dic.Add(asm.FullName, asm);
                    return;
                }
                catch
                {
                }
            }

            bool isAssemblyExists = false;
            string filePath = "";
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                // The SHA-1 of the embedded bytes decides whether an existing temp file can be
                // reused instead of rewritten.
                var origChksum = BitConverter.ToString(sha1.ComputeHash(ba)).Replace("-", string.Empty);
                // The file goes directly into the user's temp folder under the given name, shared
                // by every caller using that name.
                filePath = System.IO.Path.GetTempPath() + fileName;
                if (System.IO.File.Exists(filePath))
                {
                    var bytes = System.IO.File.ReadAllBytes(filePath);
                    var extChksum = BitConverter.ToString(sha1.ComputeHash(bytes)).Replace("-", string.Empty);
                    if (origChksum == extChksum)
                    {
                        isAssemblyExists = true;
                    }
                    else
                    {
                        isAssemblyExists = false;
                    }
                }
                else
                {
                    isAssemblyExists = false;
                }
            }
            if (!isAssemblyExists)
            {
                // Written only when the file is missing or its contents differ, so an unchanged
                // copy is left in place between runs.
                System.IO.File.WriteAllBytes(filePath, ba);
            }
            asm = System.Reflection.Assembly.LoadFile(filePath);
            // Unlike the earlier Add, a duplicate name here is not caught and propagates to the
            // caller.
            dic.Add(asm.FullName, asm);
        }

        /// <summary>
        /// Returns null when nothing was loaded or the name is not cached; any lookup exception is
        /// swallowed.
        /// </summary>
        public static Assembly Get(string assemblyFullName)
        {
            try
            {
                if (dic == null || dic.Count == 0)
                    return null;
                if (dic.ContainsKey(assemblyFullName))
                    return dic[assemblyFullName];
            }
            catch
            { }
            return null;
        }
    }

    /// <summary>
    /// Lock Bank Parameters of RFID Tag Memory Banks.
    /// </summary>
    public enum LockBank
    {
        /// <summary>
        /// Lock Bank Command Parameter For Access Bank Of RFID Tag Memory.
        /// </summary>
        ACCESS = 0,
        /// <summary>
        /// Lock Bank Command Parameter For Kill Bank Of RFID Tag Memory.
        /// </summary>
        KILL,
        /// <summary>
        /// Lock Bank Command Parameter For EPC Bank Of RFID Tag Memory.
        /// </summary>
        EPC,
        /// <summary>
        /// Lock Bank Command Parameter For TID Bank Of RFID Tag Memory.
        /// </summary>
        TID,
        /// <summary>
        /// Lock Bank Command Parameter For User Bank Of RFID Tag Memory.
        /// </summary>
        USER
    }

    /// <summary>
    /// Lock/Unlock Parameter for Memory Banks.
    /// </summary>
    public enum LockParam
    {
        /// <summary>
        /// Unlocks the bank until tag power is reset. 
        /// </summary>
        UNLOCK = 0,
        /// <summary>
        /// Lock the bank until tag power is reset. 
        /// </summary>
        LOCK,
        /// <summary>
        /// Permanently unlocks the bank. 
        /// </summary>
        PERM_UNLOCK,
        /// <summary>
        /// Permanently locks the bank. 
        /// </summary>
        PERM_LOCK,
    }

    /// <summary>
    /// Bank IDs of RFID UHF Tag Memory.
    /// </summary>
    public enum ReadWriteBank
    {
        /// <summary>
        /// Password Bank ID of RFID Tag Memory.
        /// </summary>
        PASSWORD = 0,
        /// <summary>
        /// EPC Bank ID of RFID Tag Memory.
        /// </summary>
        EPC,
        /// <summary>
        /// TID Bank ID of RFID Tag Memory.
        /// </summary>
        TID,
        /// <summary>
        /// User Bank ID of RFID Tag Memory.
        /// </summary>
        USER,
    }

    public enum SelectedTabItem
    {
        Inventory,
        AccessTag,
        Settings,
        KDCInfo
    }

    public enum SelectedAccessTabItem
    {
        None,
        SelectTag,
        ReadWriteTag,
        LockTag,
        KillTag,
        SelectParameter,
        QueryParameter,
        UntracebleTag
    }
}
