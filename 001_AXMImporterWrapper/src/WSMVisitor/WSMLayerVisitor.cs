/*
 * Moves objects that have no layer onto a newly created layer in the given history. Nothing
 * happens when noLayerObjectIds is empty or the layer name is empty, and failures are logged
 * rather than returned.
 */
using System.Collections;
using System.Collections.Generic;


using WSMDotNetWrapper;

namespace AXMImporterWrapper.WSMVisitor
{
    public class WSMLayerVisitor : WSMVisitorBase
    {
        public WSMLayerVisitor(RevitHelper revitHelper)
            : base(revitHelper) { }

        /// <summary>
        /// layerInfo.Key is the layer name, and layerInfo.Value is passed unchanged to
        /// APICreateLayer.
        /// </summary>
        public void VisitingLayers(ulong history, ArrayList noLayerObjectIds, KeyValuePair<string, bool> layerInfo)
        {
            if (0 < noLayerObjectIds.Count && string.Empty != layerInfo.Key)
            {
                ulong createdLayerId;
                if (WSMAPI.APICreateLayer(history, layerInfo.Key, layerInfo.Value, out createdLayerId))
                {
                    // The new layer id is wrapped in a one-item list because APIAddObjectsLayers
                    // takes a list of layer ids.
                    if (!WSMAPI.APIAddObjectsLayers(history, new ArrayList { createdLayerId }, noLayerObjectIds))
                    {
                        ErrorUtils.log("Failed to add objects to layer: " + layerInfo.Key +
                            " in history: " + history);
                    }
                }
                else
                {
                    ErrorUtils.log("Failed to create layer: " + layerInfo.Key + " in history: " + history);
                }
            }
        }
    }
}
