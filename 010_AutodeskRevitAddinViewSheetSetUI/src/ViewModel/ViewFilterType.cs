namespace Autodesk.Revit.Addin.ViewSheetSetUI.ViewModel
{
    /// <summary>
    /// Option to filter out 2D views, 3D views, or sheets
    /// </summary>
    enum ViewFilterType
    {
        /// <summary>
        /// Whether to show normal 2D view
        /// </summary>
        Show2DViews = 0,

        /// <summary>
        /// Whether to show Perspective View and Isometric View
        /// </summary>
        Show3DViews,

        /// <summary>
        /// Whether to show sheets
        /// </summary>
        ShowSheets,
    }
}
