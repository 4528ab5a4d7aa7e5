// Stand-in for the native translator behind the producer translator (007), compiled into its assembly: the target
// types, the module's functions and the translation event listener. A translator writes the plainest file that
// carries the exported views' elements: the host stand-in's JSON model format, with the target type's name.
// Listener layout: the output path (a wide string that stays the caller's), the target type, the exported view count.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;

namespace ATFRevitProducerTranslator
{
    /// <summary>The native translators, named by the extension of the paths they write.</summary>
    public enum TargetType
    {
        STL,
        OBJ,
        UFCAD,
        ATFX,
        SAT,
        SAB,
        SMT,
        SMB
    }
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct ATFTranslationEventListener
{
    private char* m_pOutputPath;
    private int m_eTargetType;
    private int m_nExportedViews;

    public static void Construct(ATFTranslationEventListener* listener, ATFRevitProducerTranslator.TargetType targetType, char* pOutputPath)
    {
        listener->m_pOutputPath = pOutputPath;
        listener->m_eTargetType = (int)targetType;
        listener->m_nExportedViews = 0;
    }

    /// <summary>Translates the elements that the exported views show to the listener's output path.</summary>
    public static void OnViewsExported(ATFTranslationEventListener* listener, Document document, IList<ElementId> viewIds)
    {
        if (null == listener->m_pOutputPath)
            return;
        var elements = viewIds.SelectMany(viewId => new FilteredElementCollector(document, viewId)).Distinct();
        var items = new JArray(elements.Select(e => new JObject(
            new JProperty("Id", e.Id.IntegerValue),
            new JProperty("Class", e.ClassName),
            new JProperty("Name", e.Name),
            new JProperty("Properties", JObject.FromObject(e.Properties)))));
        var file = new JObject(new JProperty("Title", document.Title),
            new JProperty("Format", ((ATFRevitProducerTranslator.TargetType)listener->m_eTargetType).ToString()), new JProperty("Elements", items));
        File.WriteAllText(new string(listener->m_pOutputPath), file.ToString());
        listener->m_nExportedViews += viewIds.Count;
    }

    public static bool HasTranslated(ATFTranslationEventListener* listener)
    {
        return listener->m_nExportedViews > 0;
    }
}

internal static unsafe class NativeModule
{
    internal static void* @new(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void delete(void* p, ulong size)
    {
        if (p != null)
            Marshal.FreeHGlobal((IntPtr)p);
    }

    /// <summary>The translator for the path's extension; null where no translator writes it.</summary>
    internal static Enum GetTranslatorForPath(string path)
    {
        string name = Path.GetExtension(path).TrimStart('.').ToUpperInvariant();
        return Enum.IsDefined(typeof(ATFRevitProducerTranslator.TargetType), name) ? (Enum)Enum.Parse(typeof(ATFRevitProducerTranslator.TargetType), name) : null;
    }

    /// <summary>The stand-in's export options carry no measure factor, so there is nothing to take out for any type.</summary>
    internal static void RemoveMeasureFactor(ATFRevitProducerTranslator.TargetType targetType, ATFBaseExportOptions options)
    {
    }

    internal static void DestroyTranslationEventListener(ATFTranslationEventListener* listener)
    {
        *listener = default(ATFTranslationEventListener);
    }

    internal static void NativeCopyHandleCopy(NativeCopyHandle* target, NativeCopyHandle* source)
    {
        *target = *source;
    }

    internal static void NativeCopyHandleDestroy(NativeCopyHandle* handle)
    {
        *handle = default(NativeCopyHandle);
    }

    internal static void NativeSharedHandleCopy(NativeSharedHandle* target, NativeSharedHandle* source)
    {
        *target = *source;
    }

    internal static void NativeSharedHandleDestroy(NativeSharedHandle* handle)
    {
        *handle = default(NativeSharedHandle);
    }

    internal static void __ExceptionPtrCopy(std.exception_ptr* target, std.exception_ptr* source)
    {
        *target = *source;
    }

    internal static void __ExceptionPtrDestroy(std.exception_ptr* ptr)
    {
        *ptr = default(std.exception_ptr);
    }

    internal static void FreeBuffer(sbyte* buffer)
    {
        Marshal.FreeHGlobal((IntPtr)buffer);
    }
}
