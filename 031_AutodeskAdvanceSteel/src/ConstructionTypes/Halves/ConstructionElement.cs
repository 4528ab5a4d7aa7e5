namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    /// <summary>
    /// The other half of ConstructionElement: a plain element has no driving passive construction object; the
    /// passive objects that have one say so.
    /// </summary>
    public partial class ConstructionElement
    {
        public virtual bool HasDrivingPassiveConstructionObject
        {
            get { return false; }
        }

        public virtual PassiveConstructionObject DrivingPassiveConstructionObject
        {
            get { return null; }
        }

        /// <summary>
        /// The stand-in's drawings have no working planes, so no object is adjusted: answers 0.
        /// </summary>
        public int AdjustGeometryToWorkingPlanes(bool bUpdate)
        {
            return 0;
        }
    }

    /// <summary>
    /// The other half of AtomicElement: its main part's position number and how many parts of the model share it.
    /// </summary>
    public partial class AtomicElement
    {
        public unsafe string GetMainPartPositionNumber(eAssemblyLocation level, string prefix)
        {
            return prefix + (string)NativeMethods.GetObjectValue(m_pFilerObject, "MainPartPositionNumber", "");
        }

        /// <summary>
        /// The parts of the current drawing with this part's position number (this part included).
        /// </summary>
        public unsafe int GetQuantityInModel(eSingpartState singlePartState, eAssemblyLocation level, string prefix)
        {
            string number = GetMainPartPositionNumber(level, "");
            return NativeMethods.CountObjectsWithValue("MainPartPositionNumber", number);
        }
    }

    public partial class MainAlias
    {
        /// <summary>
        /// The standard weight kept with the part, for the given count of parts.
        /// </summary>
        public unsafe double GetStandardWeight(int count)
        {
            return count * (double)NativeMethods.GetObjectValue(m_pFilerObject, "StandardWeight", 0.0);
        }
    }
}
