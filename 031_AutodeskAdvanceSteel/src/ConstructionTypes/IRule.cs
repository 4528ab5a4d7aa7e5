namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    /// <summary>
    /// Contract for a connection rule hosted by a joint. Query gathers input through the IUI
    /// prompts, and CreateObjects then builds the resulting objects. Save and Load must read and
    /// write the same items in the same order and under the same names, or data stored by one will
    /// not load with the other.
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// Performs "query" function
        /// </summary>
        void Query(IUI ui);

        /// <summary>
        /// Performs "create objects" function
        /// </summary>
        void CreateObjects();

        /// <summary>
        /// Assigns a joint id to the rule
        /// </summary>
        CADLink.Database.ObjectId JointId { get; set;  }

        /// <summary>
        /// Saves rule data to filer
        /// </summary>
        void Save(IFiler filer);

        /// <summary>
        /// Loads rule data from filer
        /// </summary>
        void Load(IFiler filer);
        /// <summary>
        /// Gets rule page description
        /// </summary>
        void GetRulePages(IRuleUIBuilder builder);


        /// <summary>
        /// Returns the name of the table that backs this rule.
        /// </summary>
        string GetTableName();

    }
}
