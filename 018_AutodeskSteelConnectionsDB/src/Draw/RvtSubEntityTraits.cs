/*
 * Holds sub-entity traits as plain fields, so drawing code can set and read color, layer, line
 * style, fill, material and related attributes with no display behind them. Each property only
 * stores or returns its field; nothing is validated, converted or passed on.
 */
using System;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.SteelConnectionsDB.Draw
{
    internal class RvtSubEntityTraits : SubEntityTraits
    {
        private short _color;
        private int _drawFlags;
        private Fill _fill;
        /// <summary>
        /// Starts as FillNever, so geometry stays unfilled until a caller sets FillType.
        /// </summary>
        private FillType _fillType = FillType.FillNever;
        private ObjectId _layer;
        private ObjectId _lineType;
        /// <summary>
        /// A scale of 1 leaves linetype patterns at their defined size.
        /// </summary>
        private double _lineTypeScale = 1;
        /// <summary>
        /// ByLayer leaves line weight to the layer until a caller sets it.
        /// </summary>
        private LineWeight _lineWeight= LineWeight.ByLayer;
        private Mapper _mapper;
        private ObjectId _material;
        private PlotStyleDescriptor _plotStyleDescriptor;
        private bool _selectionOnlyGeometry;
        /// <summary>
        /// Geometry counts as sectionable unless a caller turns this off.
        /// </summary>
        private bool _sectionable = true;
        /// <summary>
        /// Starts by ignoring shadows.
        /// </summary>
        private ShadowFlags _shadowFlags = ShadowFlags.ShadowsIgnore;
        /// <summary>
        /// Thickness defaults to 1, not 0.
        /// </summary>
        private double _thickness = 1;
        private Transparency _transparency;
        private EntityColor _trueColor;
        private ObjectId _visualStyle;

        public override short Color { get { return _color; } set { _color = value; } }
        public override int DrawFlags { get { return _drawFlags; } set { _drawFlags = value; } }
        public override Fill Fill { get { return _fill; } set { _fill = value; } }
        public override FillType FillType { get { return _fillType; } set { _fillType = value; } }

        public override ObjectId Layer { get { return _layer; } set { _layer = value; } }

        public override ObjectId LineType { get { return _lineType; } set { _lineType = value; } }
        public override double LineTypeScale { get { return _lineTypeScale; } set { _lineTypeScale = value; } }
        public override LineWeight LineWeight { get { return _lineWeight; } set { _lineWeight = value; } }
        public override Mapper Mapper { get { return _mapper; } set { _mapper = value; } }
        public override ObjectId Material { get { return _material; } set { _material = value; } }
        public override PlotStyleDescriptor PlotStyleDescriptor { get { return _plotStyleDescriptor; } set { _plotStyleDescriptor = value; } }
        public override bool Sectionable { get { return _sectionable; } set { _sectionable = value; } }
        public override bool SelectionOnlyGeometry { get { return _selectionOnlyGeometry; } set { _selectionOnlyGeometry = value; } }
        public override ShadowFlags ShadowFlags { get { return _shadowFlags; } set { _shadowFlags = value; } }
        public override double Thickness { get { return _thickness; } set { _thickness = value; } }
        public override Transparency Transparency { get { return _transparency; } set { _transparency = value; } }
        public override EntityColor TrueColor { get { return _trueColor; } set { _trueColor = value; } }

        public override ObjectId VisualStyle { get { return _visualStyle; } set { _visualStyle = value; } }
        /// <summary>
        /// Selection markers are accepted and dropped; no marker is kept or reported back.
        /// </summary>
        public override void SetSelectionMarker(IntPtr markerId) {}
    }
}
