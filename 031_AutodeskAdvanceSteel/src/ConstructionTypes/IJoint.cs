using Autodesk.AdvanceSteel.Modelling;
using System.Linq;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    /// <summary>
    /// Contract a joint object exposes to rules and external rule creators. Input objects are set
    /// through SetInputObjects, created objects through SetCreatedObjects, and the joint state is
    /// persisted through Save and Load with an IFiler. Save returns null on error, so callers must
    /// check the result before using or disposing the filer.
    /// </summary>
    public interface IJoint
    {
        /// <summary>
        /// Returns joint object ID
        /// </summary>
        ObjectId Id { get; }

        /// <summary>
        /// Returns a collection of input objects
        /// </summary>
        System.Collections.Generic.IEnumerable<FilerObject> InputObjects { get; }

        /// <summary>
        /// Returns a collection of created objects
        /// </summary>
        System.Collections.Generic.IEnumerable<FilerObject> CreatedObjects { get; }

        /// <summary>
        /// Sets input objects and theirs grouping. The method is intended for external rule creators. The method cannot be used if TemplateDesigner is used!
        /// Rule ID must be the first item of the the list in C# grouping list.
        /// </summary>
        /// <param name="objects"> list of input objects to be stored in joint (C# list expected) </param>
        /// <param name="groupIds"> list of input object group IDs (C# list expected) </param>
        void SetInputObjects(IEnumerable<FilerObject> objects, IEnumerable<int> groupIds);

        /// <summary>
        /// Sets created objects and the rule creation status, by default the status is true
        /// </summary>
        /// <param name="objects"> list of created objects to be stored in joint</param>
        /// <param name="bCreationStatus"> true if rule passed OK, false if wasn't passing</param>
        void SetCreatedObjects(IEnumerable<CreatedObjectInformation> objects, bool bCreationStatus);

        /// <summary>
        /// Updates all driven objects of all rules
        /// </summary>
        void UpdateDrivenConstruction();

        /// <summary>
        /// Fully saves joint state to computer memory
        /// </summary>
        void SaveData();

        /// <summary>
        /// Saves joint to the filer (header only)
        /// </summary>
        /// <returns> valid IFiler reference or null in case of error</returns>
        IFiler Save();
        
        /// <summary>
        /// Loads joint from the filer 
        /// </summary>
        void Load(IFiler filer);

        /// <summary>
        /// Sets default input state for each input 
        /// </summary>
        bool DefaultAttributeStateAccessible { set; }
   }
}
