using System;
using System.Collections.Generic;


namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        /// <summary>
        /// Orders tree groups by their element type enum value.
        /// </summary>
        private class SdxTreeGroupComparer : IComparer<SdxTreeGroup>
        {
            #region IComparer implementation
            public int Compare(SdxTreeGroup x, SdxTreeGroup y)
            {
                return x.Group.CompareTo(y.Group);
            }
            #endregion
        }

        #region Public properties
#if false // declared in SdxHeader.Properties.cs
        public SdxDictionary<int, SdxResultInfo> Result { get; set; }
        public SdxDictionary<int, SdxMeasureUnits> Measure { get; set; }
#endif
        #endregion


        #region SdxHeader functions
        public SdxList<SdxTreeGroup> GetTree(List<string> measureNode, List<string> measureBar, List<string> measureSurf,
                                             SdxHeader header, List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>> data)
        {
            // Fill tree
            SdxList<SdxTreeGroup> tree = new SdxList<SdxTreeGroup>(header, "s_tree");

            foreach (KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>> element in data)
            {
                SdxTreeGroup group = new SdxTreeGroup(tree, "el");
                group.Group = element.Key;

                foreach (KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>> measure in element.Value)
                {
                    SdxTreeMeasure megasure = new SdxTreeMeasure(group, "qnt");
                    megasure.Measure = measure.Key;

                    int barIndex = 0, surfIndex = 0, nodeIndex = 0;
                    for (int i = 0; i < measure.Value.Count; i++)
                    {
                        SdxTreePhysical physical = new SdxTreePhysical(megasure, "res");

                        // Physical result value
                        physical.Physical = measure.Value[i];
                        switch (physical.Physical)
                        {
                            case SdxData.EPhysical.I_RES_OTHER_BAR:
                                // Each kind of custom result counts its own position within this
                                // measure; when that count runs past the custom names, the first
                                // name is reused.
                                if (measureBar.Count > 0) physical.PhysicalName = measureBar[(barIndex > measureBar.Count - 1) ? 0 : barIndex];
                                barIndex++;
                                break;
                            case SdxData.EPhysical.I_RES_OTHER_SURF:
                                if (measureSurf.Count > 0) physical.PhysicalName = measureSurf[(surfIndex > measureSurf.Count - 1) ? 0 : surfIndex];
                                surfIndex++;
                                break;
                            case SdxData.EPhysical.I_RES_OTHER_NODE:
                                if (measureNode.Count > 0) physical.PhysicalName = measureNode[(nodeIndex > measureNode.Count - 1) ? 0 : nodeIndex];
                                nodeIndex++;
                                break;
                        }

                        // Only results listed in the header's Result dictionary are kept, keyed by
                        // the integer value of the physical enum; others are built and discarded,
                        // so a custom name may be consumed by an index that is then dropped.
                        if (header.Result.ContainsKey((int)physical.Physical))
                        {
                            megasure.Add(physical);
                        }
                    }

                    // Measures
                    if (megasure.Count > 0)
                    {
                        group.Add(megasure);
                    }
                }

                // Groups
                if (group.Count > 0)
                {
                    tree.Add(group);
                }
            }

            return tree;
        }
        #endregion
    }
}
