/*
 * Converts between managed proxy objects and native object pointers for site, grid, HVAC load,
 * image, import option, tag, level, annotation and lighting types. Three patterns repeat
 * throughout. To-native converters write a proxy's native pointer into a caller-supplied slot, and
 * settle a null proxy through the conversion parameter. Creator functions wrap a raw native
 * pointer and an ownership flag in a new proxy, returned as object. From-native converters move a
 * pointer out of a native slot, clearing the slot, into a proxy built with the flag set to true.
 * The methods share no state, and each call stands alone.
 */
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Analysis;
using Autodesk.Revit.Proxy.DB.Lighting;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{
    /// <summary>
    /// Writes the native pointer behind a managed proxy into *nativeObj. nativeObj must point to
    /// writable storage, because every path that assigns writes through it. With a non-null proxy,
    /// the result is whatever getNativeObjectAsProjectPosition returns. With a null proxy,
    /// convParam decides what happens: the default-value option gives a null pointer, and any other
    /// option throws.
    /// </summary>
    internal static unsafe void ConvertProjectPositionToNative(ProjectPositionProxy managedObj, ProjectPosition** nativeObj
                                                               , ManagedProxyToNativeParameter convParam
                                                              )
    {
        // This comparison has no cast to object, so it uses any == operator the proxy type
        // declares. Converters below that write (object)managedObj always do a plain reference
        // check.
        if (null == managedObj)
        {
            // If convParam is itself null and the proxy is null, neither branch runs. The method
            // returns without writing, so *nativeObj keeps whatever the caller put there before
            // the call.
            if (null != (object)convParam)
            {
                // kUseDefaultValue lets a null proxy mean "no object" and pass through as a null
                // native pointer. Every other option treats a null proxy as a missing required
                // argument.
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                // The identifier records a source location string, a number and a function name.
                // The thrown exception carries it to mark where the conversion failed.
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIProjectPositionProxyTypeConverter.h", 70, "APIProjectPositionProxyTypeConverter::ManagedToNative");
                // The exception names the argument through convParam.ArgName and also passes the
                // conversion parameter's text. This lets the caller tell which argument was null.
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsProjectPosition();
        }
    }

    /// <summary>
    /// Wraps a native GeoLocation pointer in a ProjectLocationProxy. The proxy type and native type
    /// differ in name, so this creator is the only link shown between them. MarshalAs U1 makes the
    /// bool cross the boundary as a single byte, so 0 is false and any nonzero byte is true.
    /// </summary>
    internal static unsafe object ProjectLocationProxy_GeoLocation_Creator(GeoLocation* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ProjectLocationProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Same wrapping pattern, with a GeoSite pointer becoming a SiteLocationProxy. The owned flag
    /// is passed through unchanged.
    /// </summary>
    internal static unsafe object SiteLocationProxy_GeoSite_Creator(GeoSite* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new SiteLocationProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Maps the native GridAttributes type to the managed GridTypeProxy.
    /// </summary>
    internal static unsafe object GridTypeProxy_GridAttributes_Creator(GridAttributes* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new GridTypeProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Same null handling as the project-position converter. Here the proxy is cast to object
    /// before the null test, so a null proxy is detected by reference. A non-null proxy yields
    /// getNativeObjectAsGrid.
    /// </summary>
    internal static unsafe void ConvertGridToNative(GridProxy managedObj, Grid** nativeObj
                                                    , ManagedProxyToNativeParameter convParam
                                                   )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIGridProxyTypeConverter.h", 79, "APIGridProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsGrid();
        }
    }

    /// <summary>
    /// A native GridChain pointer becomes a MultiSegmentGridProxy. Plain Grid pointers go through
    /// the separate creator that follows.
    /// </summary>
    internal static unsafe object MultiSegmentGridProxy_GridChain_Creator(GridChain* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new MultiSegmentGridProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Paired with ConvertGridToNative, which takes the pointer back out of a GridProxy through
    /// getNativeObjectAsGrid.
    /// </summary>
    internal static unsafe object GridProxy_Grid_Creator(Grid* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new GridProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Each of the three HVAC load creators maps a native type whose name ends in Elem to the proxy
    /// without that suffix. The pointer and flag are passed through as given.
    /// </summary>
    internal static unsafe object HVACLoadBuildingTypeProxy_HVACLoadBuildingTypeElem_Creator(HVACLoadBuildingTypeElem* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new HVACLoadBuildingTypeProxy(pNativeObj, owned);
    }

    internal static unsafe object HVACLoadSpaceTypeProxy_HVACLoadSpaceTypeElem_Creator(HVACLoadSpaceTypeElem* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new HVACLoadSpaceTypeProxy(pNativeObj, owned);
    }

    internal static unsafe object HVACLoadTypeProxy_HVACLoadTypeElem_Creator(HVACLoadTypeElem* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new HVACLoadTypeProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Wraps a hemispherical light distribution. No cast is applied, so the pointer goes in as its
    /// declared type.
    /// </summary>
    internal static unsafe object HemisphericalLightDistributionProxy_HemisphericalLightDistribution_Creator(HemisphericalLightDistribution* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new HemisphericalLightDistributionProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Uses the same three-way null rule as the other to-native converters: default option gives
    /// null, any other option throws, and a null convParam leaves the slot unwritten. A non-null
    /// proxy yields getNativeObjectAsImagePlacementOptions.
    /// </summary>
    internal static unsafe void ConvertImagePlacementOptionsToNative(ImagePlacementOptionsProxy managedObj, ImagePlacementOptions** nativeObj
                                                                     , ManagedProxyToNativeParameter convParam
                                                                    )
    {
        // Uncast null test, like the other options-type and lighting converters that have no
        // (object) cast.
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIImagePlacementOptionsProxyTypeConverter.h", 83, "APIImagePlacementOptionsProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsImagePlacementOptions();
        }
    }

    /// <summary>
    /// Image instances map name for name, ImageInstance to ImageInstanceProxy.
    /// </summary>
    internal static unsafe object ImageInstanceProxy_ImageInstance_Creator(ImageInstance* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ImageInstanceProxy(pNativeObj, owned);
    }

    /// <summary>
    /// The image type proxy wraps a native ImageSymbol, not a type named after the proxy.
    /// </summary>
    internal static unsafe object ImageTypeProxy_ImageSymbol_Creator(ImageSymbol* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ImageTypeProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Resource reference conversion follows the same rule. The exception identifier passed on
    /// failure is specific to this converter, so failures can be told apart from those of the other
    /// converters.
    /// </summary>
    internal static unsafe void ConvertExternalResourceReferenceToNative(ExternalResourceReferenceProxy managedObj, ExternalResourceReference** nativeObj
                                                                         , ManagedProxyToNativeParameter convParam
                                                                        )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIExternalResourceReferenceProxyTypeConverter.h", 83, "APIExternalResourceReferenceProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsExternalResourceReference();
        }
    }

    /// <summary>
    /// Converts a GeometryObjectProxy to a native GNode pointer. The native target type is named
    /// differently from the proxy, and getNativeObjectAsGNode supplies it.
    /// </summary>
    internal static unsafe void ConvertGeometryObjectToNative(GeometryObjectProxy managedObj, GNode** nativeObj
                                                              , ManagedProxyToNativeParameter convParam
                                                             )
    {
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGNodeProxyTypeConverter.h", 118, "APIGNodeProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsGNode();
        }
    }

    /// <summary>
    /// The next five converters handle the DGN, DWG, 3DM, SAT and SKP import option proxies. They
    /// differ only in the native type, the getter called and the identifier passed to the
    /// exception. Each tests for null by reference.
    /// </summary>
    internal static unsafe void ConvertDgnImportOptionsToNative(DGNImportOptionsProxy managedObj, DGNImportOptions** nativeObj
                                                                , ManagedProxyToNativeParameter convParam
                                                               )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIDGNImportOptionsProxyTypeConverter.h", 79, "APIDGNImportOptionsProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsDGNImportOptions();
        }
    }

    /// <summary>
    /// Same pattern with the DWG option types. Changes to the null rule must be made in each
    /// converter separately, because none of them calls a shared helper.
    /// </summary>
    internal static unsafe void ConvertDwgImportOptionsToNative(DWGImportOptionsProxy managedObj, DWGImportOptions** nativeObj
                                                                , ManagedProxyToNativeParameter convParam
                                                               )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIDWGImportOptionsProxyTypeConverter.h", 79, "APIDWGImportOptionsProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsDWGImportOptions();
        }
    }

    /// <summary>
    /// Note the casing mismatch: the method name says ImportOptions3dm while the types use 3DM.
    /// Search by both spellings when tracing callers.
    /// </summary>
    internal static unsafe void ConvertImportOptions3dmToNative(ImportOptions3DMProxy managedObj, ImportOptions3DM** nativeObj
                                                                , ManagedProxyToNativeParameter convParam
                                                               )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIImportOptions3DMProxyTypeConverter.h", 79, "APIImportOptions3DMProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsImportOptions3DM();
        }
    }

    /// <summary>
    /// The SAT variant has the same three outcomes: native pointer, null by default option, or a
    /// thrown null-argument exception.
    /// </summary>
    internal static unsafe void ConvertSatImportOptionsToNative(SATImportOptionsProxy managedObj, SATImportOptions** nativeObj
                                                                , ManagedProxyToNativeParameter convParam
                                                               )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APISATImportOptionsProxyTypeConverter.h", 79, "APISATImportOptionsProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsSATImportOptions();
        }
    }

    /// <summary>
    /// The SKP variant is the last of the import option converters in this group.
    /// </summary>
    internal static unsafe void ConvertSkpImportOptionsToNative(SKPImportOptionsProxy managedObj, SKPImportOptions** nativeObj
                                                                , ManagedProxyToNativeParameter convParam
                                                               )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Revit\\RevitDBAPI\\inc\\APISKPImportOptionsProxyTypeConverter.h", 79, "APISKPImportOptionsProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsSKPImportOptions();
        }
    }

    /// <summary>
    /// An import instance wraps name for name, with the ownership flag passed straight to the proxy
    /// constructor.
    /// </summary>
    internal static unsafe object ImportInstanceProxy_ImportInstance_Creator(ImportInstance* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ImportInstanceProxy(pNativeObj, owned);
    }

    /// <summary>
    /// An independent tag wraps name for name, with the ownership flag unchanged.
    /// </summary>
    internal static unsafe object IndependentTagProxy_IndependentTag_Creator(IndependentTag* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new IndependentTagProxy(pNativeObj, owned);
    }

    /// <summary>
    /// InitialColor has both directions here. This converter extracts the native pointer, and the
    /// creator below builds a proxy from one. A round trip therefore goes through
    /// getNativeObjectAsInitialColor and then the InitialColorProxy constructor.
    /// </summary>
    internal static unsafe void ConvertInitialColorToNative(InitialColorProxy managedObj, InitialColor** nativeObj
                                                            , ManagedProxyToNativeParameter convParam
                                                           )
    {
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIInitialColorProxyTypeConverter.h", 79, "APIInitialColorProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsInitialColor();
        }
    }

    /// <summary>
    /// The reverse of ConvertInitialColorToNative. Whether the proxy later releases the pointer
    /// depends on the owned value the caller supplies.
    /// </summary>
    internal static unsafe object InitialColorProxy_InitialColor_Creator(InitialColor* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InitialColorProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Flux intensity has only a creator here, with no to-native converter, so conversions in that
    /// direction are not handled by this class.
    /// </summary>
    internal static unsafe object InitialFluxIntensityProxy_InitialFluxIntensity_Creator(InitialFluxIntensity* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InitialFluxIntensityProxy(pNativeObj, owned);
    }

    internal static unsafe object InitialIlluminanceIntensityProxy_InitialIlluminanceIntensity_Creator(InitialIlluminanceIntensity* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InitialIlluminanceIntensityProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Converts the general intensity proxy. The flux, illuminance, luminous and wattage intensity
    /// creators each build their own proxy type. Only this general type has a to-native converter
    /// in this class.
    /// </summary>
    internal static unsafe void ConvertInitialIntensityToNative(InitialIntensityProxy managedObj, InitialIntensity** nativeObj
                                                                , ManagedProxyToNativeParameter convParam
                                                               )
    {
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIInitialIntensityProxyTypeConverter.h", 79, "APIInitialIntensityProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsInitialIntensity();
        }
    }

    /// <summary>
    /// Counterpart of the converter above for the general intensity type.
    /// </summary>
    internal static unsafe object InitialIntensityProxy_InitialIntensity_Creator(InitialIntensity* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InitialIntensityProxy(pNativeObj, owned);
    }

    internal static unsafe object InitialLuminousIntensityProxy_InitialLuminousIntensity_Creator(InitialLuminousIntensity* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InitialLuminousIntensityProxy(pNativeObj, owned);
    }

    internal static unsafe object InitialWattageIntensityProxy_InitialWattageIntensity_Creator(InitialWattageIntensity* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InitialWattageIntensityProxy(pNativeObj, owned);
    }

    /// <summary>
    /// The only creator that casts its input. The InsertableObj pointer is reinterpreted as an
    /// ElementType pointer for the proxy constructor, and the address is passed as is with no
    /// adjustment.
    /// </summary>
    internal static unsafe object InsertableObjectProxy_InsertableObj_Creator(InsertableObj* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        // The result is still an InsertableObjectProxy. Only the pointer type given to its
        // constructor changes.
        return new InsertableObjectProxy((ElementType*)pNativeObj, owned);
    }

    /// <summary>
    /// Instances and leaders wrap name for name, with the pointer and flag passed through.
    /// </summary>
    internal static unsafe object InstanceProxy_Instance_Creator(Instance* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new InstanceProxy(pNativeObj, owned);
    }

    internal static unsafe object LeaderProxy_Leader_Creator(Leader* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LeaderProxy(pNativeObj, owned);
    }

    /// <summary>
    /// A level association proxy wraps a native LevelAssociationCell. The next creator maps
    /// LevelAttributes to LevelTypeProxy, and the one after maps Level to LevelProxy.
    /// </summary>
    internal static unsafe object LevelAssociationDataProxy_LevelAssociationCell_Creator(LevelAssociationCell* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LevelAssociationDataProxy(pNativeObj, owned);
    }

    internal static unsafe object LevelTypeProxy_LevelAttributes_Creator(LevelAttributes* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LevelTypeProxy(pNativeObj, owned);
    }

    internal static unsafe object LevelProxy_Level_Creator(Level* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LevelProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Light distribution gets the same uncast null test. It is paired with the creator below.
    /// </summary>
    internal static unsafe void ConvertLightDistributionToNative(LightDistributionProxy managedObj, LightDistribution** nativeObj
                                                                 , ManagedProxyToNativeParameter convParam
                                                                )
    {
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APILightDistributionProxyTypeConverter.h", 79, "APILightDistributionProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsLightDistribution();
        }
    }

    /// <summary>
    /// Builds a LightDistributionProxy from a pointer, so both directions for this type live in
    /// this class.
    /// </summary>
    internal static unsafe object LightDistributionProxy_LightDistribution_Creator(LightDistribution* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LightDistributionProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Moves a native pointer out of a slot into a new proxy. nativeObj is reinterpreted as the
    /// address of a LightFamily pointer. An empty slot gives a null proxy and nothing else changes.
    /// </summary>
    internal static unsafe void ConvertLightFamilyFromNative(NativeSlot138* nativeObj, ref LightFamilyProxy managedObj)
    {
        // The cast does not check anything. The slot must really hold a LightFamily pointer or
        // null.
        LightFamily** slot = (LightFamily**)nativeObj;
        if (null == *slot)
        {
            managedObj = null;
        }
        else
        {
            // The pointer is read first and the slot nulled next. After this, the slot no longer
            // refers to the object, and the proxy built next is the only holder shown.
            LightFamily* native = *slot;
            *slot = null;
            // The flag is always true here, unlike the creators, which take it from the caller.
            managedObj = new LightFamilyProxy(native, true);
        }
    }

    /// <summary>
    /// Same take-and-clear steps for a LightType pointer, read from a slot passed as
    /// NativeBlock003.
    /// </summary>
    internal static unsafe void ConvertLightTypeFromNative(NativeBlock003* nativeObj, ref LightTypeProxy managedObj)
    {
        LightType** slot = (LightType**)nativeObj;
        if (null == *slot)
        {
            managedObj = null;
        }
        else
        {
            LightType* native = *slot;
            *slot = null;
            managedObj = new LightTypeProxy(native, true);
        }
    }

    /// <summary>
    /// Same take-and-clear steps for a LightGroupManager slot. Calling it twice on one slot gives a
    /// proxy the first time and null the second, because the first call empties the slot.
    /// </summary>
    internal static unsafe void ConvertLightGroupManagerFromNative(NativeSlot139* nativeObj, ref LightGroupManagerProxy managedObj)
    {
        LightGroupManager** slot = (LightGroupManager**)nativeObj;
        if (null == *slot)
        {
            managedObj = null;
        }
        else
        {
            LightGroupManager* native = *slot;
            *slot = null;
            managedObj = new LightGroupManagerProxy(native, true);
        }
    }

    /// <summary>
    /// The managed parameter and the constructed proxy use the fully qualified Lighting namespace
    /// name, while the slot cast uses the short name. Apart from that, it follows the same
    /// take-and-clear steps as the other from-native converters.
    /// </summary>
    internal static unsafe void ConvertLightGroupFromNative(NativeSlot140* nativeObj, ref Autodesk.Revit.Proxy.DB.Lighting.LightGroupProxy managedObj)
    {
        // The slot is read, checked for null, then cleared before the proxy is built, the same
        // order as above.
        LightGroupProxy** slot = (LightGroupProxy**)nativeObj;
        if (null == *slot)
        {
            managedObj = null;
        }
        else
        {
            LightGroupProxy* native = *slot;
            *slot = null;
            managedObj = new Autodesk.Revit.Proxy.DB.Lighting.LightGroupProxy(native, true);
        }
    }

    /// <summary>
    /// Light shape conversion follows the same rule. The creator below handles the reverse
    /// direction.
    /// </summary>
    internal static unsafe void ConvertLightShapeToNative(LightShapeProxy managedObj, LightShape** nativeObj
                                                          , ManagedProxyToNativeParameter convParam
                                                         )
    {
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APILightShapeProxyTypeConverter.h", 79, "APILightShapeProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsLightShape();
        }
    }

    /// <summary>
    /// Builds a LightShapeProxy. Line light shapes have their own creator further down.
    /// </summary>
    internal static unsafe object LightShapeProxy_LightShape_Creator(LightShape* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LightShapeProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Loss factor conversion follows the same three-way null rule as the other converters.
    /// </summary>
    internal static unsafe void ConvertLossFactorToNative(LossFactorProxy managedObj, LossFactor** nativeObj
                                                          , ManagedProxyToNativeParameter convParam
                                                         )
    {
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APILossFactorProxyTypeConverter.h", 79, "APILossFactorProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsLossFactor();
        }
    }

    /// <summary>
    /// A line and text attribute symbol wraps name for name, with the flag unchanged.
    /// </summary>
    internal static unsafe object LineAndTextAttrSymbolProxy_LineAndTextAttrSymbol_Creator(LineAndTextAttrSymbol* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LineAndTextAttrSymbolProxy(pNativeObj, owned);
    }

    /// <summary>
    /// A line light shape is created as its own proxy type, separate from the general light shape
    /// creator.
    /// </summary>
    internal static unsafe object LineLightShapeProxy_LineLightShape_Creator(LineLightShape* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LineLightShapeProxy(pNativeObj, owned);
    }

    /// <summary>
    /// The reverse of ConvertLossFactorToNative.
    /// </summary>
    internal static unsafe object LossFactorProxy_LossFactor_Creator(LossFactor* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new LossFactorProxy(pNativeObj, owned);
    }

    /// <summary>
    /// The annotation type converter tests for null by reference, while the options converter that
    /// follows does not. A proxy type that overloads == could therefore be treated differently by
    /// the two.
    /// </summary>
    internal static unsafe void ConvertMultiReferenceAnnotationTypeToNative(MultiReferenceAnnotationTypeProxy managedObj, MultiReferenceAnnotationType** nativeObj
                                                                            , ManagedProxyToNativeParameter convParam
                                                                           )
    {
        if (null == (object)managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIMultiReferenceAnnotationTypeProxyTypeConverter.h", 79, "APIMultiReferenceAnnotationTypeProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsMultiReferenceAnnotationType();
        }
    }

    /// <summary>
    /// The annotation options converter uses the uncast null test, with the same three outcomes as
    /// the other converters.
    /// </summary>
    internal static unsafe void ConvertMultiReferenceAnnotationOptionsToNative(MultiReferenceAnnotationOptionsProxy managedObj, MultiReferenceAnnotationOptions** nativeObj
                                                                               , ManagedProxyToNativeParameter convParam
                                                                              )
    {
        if (null == managedObj)
        {
            if (null != (object)convParam)
            {
                if (convParam.Option == ManagedProxyToNativeOption.kUseDefaultValue)
                {
                    (*nativeObj) = null;
                    return;
                }
                FunctionIdProxy fid = new FunctionIdProxy("E:\\Ship\\2022_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIMultiReferenceAnnotationOptionsProxyTypeConverter.h", 83, "APIMultiReferenceAnnotationOptionsProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(fid, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            (*nativeObj) = managedObj.getNativeObjectAsMultiReferenceAnnotationOptions();
        }
    }

    /// <summary>
    /// The last creator wraps a multi-reference annotation. Together with the two converters above,
    /// it covers the annotation type, options and instance.
    /// </summary>
    internal static unsafe object MultiReferenceAnnotationProxy_MultiReferenceAnnotation_Creator(MultiReferenceAnnotation* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new MultiReferenceAnnotationProxy(pNativeObj, owned);
    }
}
