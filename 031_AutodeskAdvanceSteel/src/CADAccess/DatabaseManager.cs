using System;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADLink.Database;
using OutArg_Handle = System.Runtime.InteropServices.HandleRef;
using OutArg_uint = System.UInt32;
using ASObjectsAPI;
using OutArg_ObjectId = System.Runtime.InteropServices.HandleRef;


namespace Autodesk.AdvanceSteel.CADAccess
{
/// <summary>  
/// Manager class for a database. 
/// </summary>
public partial class DatabaseManager
{
    /// <summary>  
    /// Find FilerObject.
    /// </summary>
    /// <param name = "id">[IN] id of filer object to be found</param>
    /// <returns>FilerObject</returns>
        static public FilerObject Open(Autodesk.AdvanceSteel.CADLink.Database.ObjectId id)
        {
            // Opens the object with kNormal mode. Use the overload with a mode argument to open it
            // any other way.
            return Open(id, FilerObject.eOpenMode.kNormal);
        }


    /// <summary>  
    /// Returns the pointer of a filer object which is contained inside a CAD entity pointer.
    /// </summary>
    /// <param name = "idCadEntity">[IN] A filer object id</param>
    /// <returns>ObjectId</returns>
        static public Autodesk.AdvanceSteel.CADLink.Database.ObjectId GetFilerObjectId(Autodesk.AdvanceSteel.CADLink.Database.ObjectId idCadEntity)
        {
            // Passes true as the second argument to the two-argument overload.
            return GetFilerObjectId(idCadEntity, true);
        }


    /// <summary>  
    /// Retrieves current selection
    /// </summary>
    /// <param name = "ids">[OUT] an array of ObjectId .</param>
    /// <remarks> If nothing was selected it returns an empty array.
    /// </remarks>
    /// 
        static public void GetModelObjectIds(out  Autodesk.AdvanceSteel.CADLink.Database.ObjectId[] ids)
        {
            // Passes a null filter, so no class filtering is applied. The result is an empty
            // array, not null, when nothing is selected.
            GetModelObjectIds(out ids, null);
        }



    /// <summary>  
    /// Retrieves current selection
    /// </summary>
    /// <param name = "ids">[OUT] an array of ObjectId .</param>
    /// <param name = "pFilter">[IN] Filter for selection</param>
    /// <remarks> If nothing was selected it returns an empty array.
    /// </remarks>
    /// 
        static public void GetModelObjectIds(out  Autodesk.AdvanceSteel.CADLink.Database.ObjectId[] ids,
                                                 ClassTypeFilter pFilter)
        {
            // Passes null as the third argument. The filter may be null.
            GetModelObjectIds(out ids, pFilter, null);
        }


}


} // namespace
