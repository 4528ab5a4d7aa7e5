/*
 * Converts a Revit StructuralSection into an Autodesk.AdvanceSteel ProfileType whose dimensions
 * are in millimetres and whose angles are in degrees. CreateDynamicProfType first picks a builder
 * by the section's exact shape, and falls back to one chosen by its general shape when the first
 * gives null. It then passes the built profile to AddDesignParameters, which uses reflection to
 * read area, moduli, centroids, perimeter and weight from the section and attaches them. Each
 * builder casts the section to a specific Revit subclass, converts each value from Revit internal
 * units and fills the profile's fields. A builder that throws returns null, and a null result
 * means no profile could be made.
 */
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using System;
using System.Reflection;

namespace Autodesk.SteelConnections.ASDynamicProfiles
{
    /// <summary>
    /// Holds no fields; every method is static, so calls share no state.
    /// </summary>
    public class ASDynamicProfileCreator
    {
        /// <summary>
        /// Returns null when the section is null or no longer valid, when neither its exact shape
        /// nor its general shape has a builder, or when the chosen builders fail. A non-null result
        /// has had design values added by AddDesignParameters.
        /// </summary>
        public static ProfileType CreateDynamicProfType(StructuralSection rvtSection, Autodesk.Revit.DB.Document doc)
        {
            // Checking IsValidObject first means no property of a stale section is read by the
            // builders or by reflection.
            if (rvtSection == null || !rvtSection.IsValidObject)
                return null;

            ProfileType profType = null;
            // Only wide-flange, welded and sigma shapes are matched by exact shape here; every
            // other shape leaves profType null and goes to the general-shape switch below.
            switch (rvtSection.StructuralSectionShape)
            {
                case StructuralSectionShape.IWideFlange:
                    profType = CreateIProfile(rvtSection);
                    break;
                case StructuralSectionShape.IWelded:
                    profType = CreateIAsymProfile(rvtSection);
                    break;
				// The sigma shapes use the sigma builder. If it returns null, they are mapped by their
				// general shape, like any shape not listed here.
				case StructuralSectionShape.SigmaProfile:
				case StructuralSectionShape.SigmaProfileWithBend:
				case StructuralSectionShape.SigmaProfileWithTopBend:
                    profType = CreateSigmaProfile(rvtSection);
                    break;
            }
			
			// Reached both for shapes the first switch does not list and for a listed shape whose
			// builder returned null, so a failed wide-flange build is tried again through
			// GeneralI.
			if (profType == null)
			{
				// General shapes without a case here, and builders that fail, leave profType null,
				// which is then returned.
				switch (rvtSection.StructuralSectionGeneralShape)
				{
					case StructuralSectionGeneralShape.GeneralI:
						profType = CreateIProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralT:
						profType = CreateTProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralU:
						profType = CreateUProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralW:
						profType = CreateWProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralLA:
						profType = CreateLAProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralH:
						profType = CreateHProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralR:
						profType = CreateRProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralF:
						profType = CreateFProfile(rvtSection);
						break;
					// GeneralC can yield either a U profile or a C profile; the builder decides by
					// the lip length.
					case StructuralSectionGeneralShape.GeneralC:
						profType = CreateCorUProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralCEx:
						profType = CreateCExProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralLZ:
						profType = CreateLZProfile(rvtSection);
						break;
					case StructuralSectionGeneralShape.GeneralS:
						profType = CreateSProfile(rvtSection);
						break;
				}
			}

            // Design values are attached only to a built profile. Because AddDesignParameters
            // catches every exception, a profile is still returned when that step fails.
            if (profType != null)
            {
                // AddDesignParameters never assigns a new object to profType; it only calls the
                // profile's setters, so the same instance comes back.
                AddDesignParameters(rvtSection, ref profType);
            }

            return profType;
        }

		/// <summary>
		/// Reads values by property name from the section's runtime type, so any subclass that
		/// exposes these names contributes, and a missing or non-double property leaves its value
		/// at 0.0. Any exception ends the method silently, and SetCalcValues may already have run
		/// by then.
		/// </summary>
		private static void AddDesignParameters(StructuralSection rvtSection, ref ProfileType profType)
		{
			try
			{
				// The 0.0 defaults are what get written when a property is absent, null or not a
				// double. The trailing names show which Advance Steel field each value feeds.
				double area = 0.0;
				double sx = 0.0; // Wy
				double zpx = 0.0; // Wypl
				double zpy = 0.0; // Wzpl
				double ix = 0.0; // Iy
				double av = 0.0; // Avy
				double ah = 0.0; // Avz

				// centriodV feeds Ey and centriodH feeds Ez, so vertical and horizontal are
				// crossed over to the y and z names.
				double centriodV = 0.0; // Ey
				double centriodH = 0.0; // Ez
				double perimeter = 0.0; // U
				double weight = 0.0; // G

				// GetProperties returns the public properties of the runtime type, and each name
				// below is matched at most once per pass.
				foreach (var item in rvtSection.GetType().GetProperties())
				{
					PropertyInfo pi = item as PropertyInfo;

					// Names are compared exactly, with case, against the Revit property names; any
					// other property falls through untouched.
					switch (pi.Name)
					{
						case "SectionArea":
							var valueArea = pi.GetValue(rvtSection, null);
							// Here continue moves on to the next property in the foreach, not the
							// next case, so the default 0.0 is kept.
							if (valueArea == null || !(valueArea is double))
								continue;

							// Area is stored in square millimetres and is later written to both
							// the calc and the static values.
							area = UnitUtils.ConvertFromInternalUnits((double)valueArea, UnitTypeId.SquareMillimeters);
							break;
						// Shear area on the strong axis goes to ah, which becomes Avz. The
						// weak-axis value below goes to av, which becomes Avy.
						case "ShearAreaStrongAxis":
							var valueAVX = pi.GetValue(rvtSection, null);
							if (valueAVX == null || !(valueAVX is double))
								continue;

							ah = UnitUtils.ConvertFromInternalUnits((double)valueAVX, UnitTypeId.SquareMillimeters);
							break;
						// Weak-axis shear area goes to av and ends in Avy.
						case "ShearAreaWeakAxis":
							var valueAX = pi.GetValue(rvtSection, null);
							if (valueAX == null || !(valueAX is double))
								continue;

							av = UnitUtils.ConvertFromInternalUnits((double)valueAX, UnitTypeId.SquareMillimeters);
							break;
						// Section moduli are converted to cubic millimetres. Elastic strong-axis
						// feeds Wy, plastic strong-axis feeds Wypl and plastic weak-axis feeds
						// Wzpl.
						case "ElasticModulusStrongAxis":
							var valueElasticModulusStrongAxis = pi.GetValue(rvtSection, null);
							if (valueElasticModulusStrongAxis == null || !(valueElasticModulusStrongAxis is double))
								continue;

							sx = UnitUtils.ConvertFromInternalUnits((double)valueElasticModulusStrongAxis, UnitTypeId.CubicMillimeters);
							break;
						case "PlasticModulusStrongAxis":
							var valuePlasticModulusStrongAxis = pi.GetValue(rvtSection, null);
							if (valuePlasticModulusStrongAxis == null || !(valuePlasticModulusStrongAxis is double))
								continue;

							zpx = UnitUtils.ConvertFromInternalUnits((double)valuePlasticModulusStrongAxis, UnitTypeId.CubicMillimeters);
							break;
						case "PlasticModulusWeakAxis":
							var valuePlasticModulusWeakAxis = pi.GetValue(rvtSection, null);
							if (valuePlasticModulusWeakAxis == null || !(valuePlasticModulusWeakAxis is double))
								continue;

							zpy = UnitUtils.ConvertFromInternalUnits((double)valuePlasticModulusWeakAxis, UnitTypeId.CubicMillimeters);
							break;
						// Only the strong-axis moment of inertia is read, converted to millimetres
						// to the fourth power, and written to Iy.
						case "MomentOfInertiaStrongAxis":
							var valueMomentOfInertiaStrongAxis = pi.GetValue(rvtSection, null);
							if (valueMomentOfInertiaStrongAxis == null || !(valueMomentOfInertiaStrongAxis is double))
								continue;

							ix = UnitUtils.ConvertFromInternalUnits((double)valueMomentOfInertiaStrongAxis, UnitTypeId.MillimetersToTheFourthPower);
							break;
						// The horizontal centroid becomes Ez in the static values.
						case "CentroidHorizontal":
							var valueCentroidHorizontal = pi.GetValue(rvtSection, null);
							if (valueCentroidHorizontal == null || !(valueCentroidHorizontal is double))
								continue;

							centriodH = UnitUtils.ConvertFromInternalUnits((double)valueCentroidHorizontal, UnitTypeId.Millimeters);
							break;
						// The vertical centroid becomes Ey in the static values.
						case "CentroidVertical":
							var valueCentroidVertical = pi.GetValue(rvtSection, null);
							if (valueCentroidVertical == null || !(valueCentroidVertical is double))
								continue;

							centriodV = UnitUtils.ConvertFromInternalUnits((double)valueCentroidVertical, UnitTypeId.Millimeters);
							break;
						// Converting to square metres per metre gives the perimeter as a number of
						// metres. It is scaled to millimetres when U is set below.
						case "Perimeter":
							var valuePerimeter = pi.GetValue(rvtSection, null);
							if (valuePerimeter == null || !(valuePerimeter is double))
								continue;

							perimeter = UnitUtils.ConvertFromInternalUnits((double)valuePerimeter, UnitTypeId.SquareMetersPerMeter);
							break;
						// Nominal weight is converted to kilograms-force per metre and written to
						// G.
						case "NominalWeight":
							var valueNominalWeight = pi.GetValue(rvtSection, null);
							if (valueNominalWeight == null || !(valueNominalWeight is double))
								continue;

							weight = UnitUtils.ConvertFromInternalUnits((double)valueNominalWeight, UnitTypeId.KilogramsForcePerMeter);
							break;


					}
				}

				// These values are applied to the profile through SetCalcValues, and the static
				// values through SetStaticValues.
				ProfileCalcValues calcValues = new ProfileCalcValues();
				calcValues.A = area;
				calcValues.Iy = ix;
				calcValues.Wypl = zpx;
				calcValues.Wzpl = zpy;
				calcValues.Wy = sx;
				calcValues.Avy = av;
				calcValues.Avz = ah;
				// Calc values are set before static values. If building or setting the static
				// values throws, the calc values stay on the profile.
				profType.SetCalcValues(calcValues);

				// Area is written here a second time, so A appears in both value sets.
				ProfileStaticValues staticValues = new ProfileStaticValues();
				staticValues.A = area;
				staticValues.Ey = centriodV;
				staticValues.Ez = centriodH;
				staticValues.G = weight;
				// Turns the metres-per-metre perimeter into millimetres. For example, 0.5 m²/m
				// gives perimeter 0.5 and U = 500.
				staticValues.U = perimeter * 1000;
				profType.SetStaticValues(staticValues);
			}
			catch (Exception)
			{
			}
		}

		#region Standard Shapes
		/// <summary>
		/// Builds an LZ profile in which one nominal wall thickness serves as flange and web
		/// thickness and as both B1 and B2. Returns null if the cast or any conversion throws.
		/// </summary>
		private static ProfileTypeLZ CreateLZProfile(StructuralSection rvtSection)
        {
            try
            {
                double h = 0.0;
                double s = 0.0;
                double r = 0.0;
                double bf2 = 0.0;
                double c = 0.0;
                double bf1 = 0.0;

                // The cast throws if the runtime object is not a StructuralSectionGeneralLZ. The
                // catch then turns that into a null result.
                StructuralSectionGeneralLZ rvtLZSection = (StructuralSectionGeneralLZ)rvtSection;
                h = UnitUtils.ConvertFromInternalUnits(rvtLZSection.Height, UnitTypeId.Millimeters);
                s = UnitUtils.ConvertFromInternalUnits(rvtLZSection.WallNominalThickness, UnitTypeId.Millimeters);
                r = UnitUtils.ConvertFromInternalUnits(rvtLZSection.InnerFillet, UnitTypeId.Millimeters);
                bf2 = UnitUtils.ConvertFromInternalUnits(rvtLZSection.BottomFlangeLength, UnitTypeId.Millimeters);
                c = UnitUtils.ConvertFromInternalUnits(rvtLZSection.LipLength, UnitTypeId.Millimeters);
                bf1 = UnitUtils.ConvertFromInternalUnits(rvtLZSection.Width, UnitTypeId.Millimeters);


                // The variable name rectType is reused by several builders. Here it holds a
                // ProfileTypeLZ.
                ProfileTypeLZ rectType = new ProfileTypeLZ();
                rectType.H = h;
                rectType.Tf = s;
                rectType.Tw = rectType.Tf;
                rectType.R = r;
                // Bf1 is derived, not copied. With width 100, bottom flange 60 and thickness 3,
                // Bf1 = 100 − 60 + 3 = 43.
                rectType.Bf1 = bf1 - bf2 + s;
                rectType.Bf2 = bf2;
                // Dy is the lip length less the wall thickness. A 20 mm lip with 3 mm wall gives
                // Dy = 17.
                rectType.Dy = c - s;
                rectType.B1 = s;
                rectType.B2 = s;
                return rectType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds a CEx profile from a StructuralSectionGeneralCEx. The cast or a conversion
        /// throwing makes it return null.
        /// </summary>
        private static ProfileTypeCEx CreateCExProfile(StructuralSection rvtSection)
        {
            try
            {
                // The cast fails for any other runtime type, and the catch turns that into a null
                // result.
                StructuralSectionGeneralCEx rvtCExSection = (StructuralSectionGeneralCEx)rvtSection;
                ProfileTypeCEx rectType = new ProfileTypeCEx();
                rectType.H = UnitUtils.ConvertFromInternalUnits(rvtCExSection.Height, UnitTypeId.Millimeters);
                rectType.B = UnitUtils.ConvertFromInternalUnits(rvtCExSection.Width, UnitTypeId.Millimeters);
                rectType.Tf = UnitUtils.ConvertFromInternalUnits(rvtCExSection.WallNominalThickness, UnitTypeId.Millimeters);
                // One wall thickness is used for Tf, Tw and H2. H3 is fixed at 0, and the inner
                // fillet is copied to all three radii R1, R2 and R3.
                rectType.Tw = rectType.Tf;
                rectType.H1 = UnitUtils.ConvertFromInternalUnits(rvtCExSection.LipLength, UnitTypeId.Millimeters);
                // H2 reuses the wall thickness; the lip length went into H1 on the line before.
                rectType.H2 = rectType.Tf;
                rectType.H3 = 0;
                rectType.B1 = UnitUtils.ConvertFromInternalUnits(rvtCExSection.FoldLength, UnitTypeId.Millimeters);
                rectType.R1 = UnitUtils.ConvertFromInternalUnits(rvtCExSection.InnerFillet, UnitTypeId.Millimeters);
                rectType.R2 = rectType.R1;
                rectType.R3 = rectType.R1;
                rectType.E = UnitUtils.ConvertFromInternalUnits(rvtCExSection.CentroidHorizontal, UnitTypeId.Millimeters);
                return rectType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Returns a ProfileTypeU when the section has no lip and a ProfileTypeC otherwise. Any
        /// exception yields null.
        /// </summary>
        private static ProfileType CreateCorUProfile(StructuralSection rvtSection)
        {
            try
            {
                StructuralSectionGeneralC rvtCSection = (StructuralSectionGeneralC)rvtSection;
                // The lip length is compared in Revit internal units against 1e-12, so only an
                // effectively zero lip selects the lipless U shape. A lip of even a fraction of a
                // millimetre gives a C profile.
                if (Math.Abs(rvtCSection.LipLength) < 0.000000000001)
                {
                    double h = 0.0;
                    double b = 0.0;
                    double tw = 0.0;
                    double tf = 0.0;
                    double r1 = 0.0;
                    double r2 = 0.0;
                    double e = 0.0;
                    double h3 = 0.0;
                    double h4 = 0.0;
                    double w1 = 0.0;

                    // Web and flange thickness both come from the single WallNominalThickness, and
                    // R2, H3 and w1 are fixed at 0.
                    h = UnitUtils.ConvertFromInternalUnits(rvtCSection.Height, UnitTypeId.Millimeters);
                    b = UnitUtils.ConvertFromInternalUnits(rvtCSection.Width, UnitTypeId.Millimeters);
                    tw = UnitUtils.ConvertFromInternalUnits(rvtCSection.WallNominalThickness, UnitTypeId.Millimeters);
                    tf = UnitUtils.ConvertFromInternalUnits(rvtCSection.WallNominalThickness, UnitTypeId.Millimeters);
                    r1 = UnitUtils.ConvertFromInternalUnits(rvtCSection.InnerFillet, UnitTypeId.Millimeters);
                    r2 = 0;
                    // H4 is the inner fillet plus the flange thickness. A 4 mm fillet and a 3 mm
                    // wall give H4 = 7.
                    h4 = r1 + tf;
                    e = UnitUtils.ConvertFromInternalUnits(rvtCSection.CentroidHorizontal, UnitTypeId.Millimeters);
                    h3 = 0;
                    w1 = 0;

                    // The U profile gets the centroid offset E from CentroidHorizontal and no bolt
                    // spacing.
                    ProfileTypeU uType = new ProfileTypeU();
                    uType.H = h;
                    uType.B = b;
                    uType.W1 = b;
                    uType.Tw = tw;
                    uType.Tf = tf;
                    uType.R1 = r1;
                    uType.R2 = r2;
                    uType.E = e;
                    uType.H3 = h3;
                    uType.H4 = h4;
                    // This later assignment is the one that holds, so W1 ends as 0 rather than the
                    // width set above.
                    uType.W1 = w1;
                    return uType;
                }

                // A lipped C uses the wall thickness for Tf, Tw and H2, takes the lip length as H1
                // and takes a single radius R from the inner fillet.
                ProfileTypeC rectType = new ProfileTypeC();
                rectType.H = UnitUtils.ConvertFromInternalUnits(rvtCSection.Height, UnitTypeId.Millimeters);
                rectType.B = UnitUtils.ConvertFromInternalUnits(rvtCSection.Width, UnitTypeId.Millimeters);
                rectType.Tf = UnitUtils.ConvertFromInternalUnits(rvtCSection.WallNominalThickness, UnitTypeId.Millimeters);
                rectType.Tw = rectType.Tf;
                rectType.H1 = UnitUtils.ConvertFromInternalUnits(rvtCSection.LipLength, UnitTypeId.Millimeters);
                rectType.H2 = rectType.Tf;
                rectType.R = UnitUtils.ConvertFromInternalUnits(rvtCSection.InnerFillet, UnitTypeId.Millimeters);
                rectType.E = UnitUtils.ConvertFromInternalUnits(rvtCSection.CentroidHorizontal, UnitTypeId.Millimeters);
                return rectType;
            }
            catch
            {

            }

            return null;
        }

        private static ProfileType CreateIAsymProfile(StructuralSection rvtSection)
        {
            try
            {
                // The cast requires the runtime object to be a StructuralSectionIWelded.
                StructuralSectionIWelded rvtISection = (StructuralSectionIWelded)rvtSection;
                double bf1 = UnitUtils.ConvertFromInternalUnits(rvtISection.TopFlangeWidth, UnitTypeId.Millimeters);
                double bf2 = UnitUtils.ConvertFromInternalUnits(rvtISection.BottomFlangeWidth, UnitTypeId.Millimeters);
                double tf1 = UnitUtils.ConvertFromInternalUnits(rvtISection.TopFlangeThickness, UnitTypeId.Millimeters);
                double tf2 = UnitUtils.ConvertFromInternalUnits(rvtISection.BottomFlangeThickness, UnitTypeId.Millimeters);
                double h = UnitUtils.ConvertFromInternalUnits(rvtISection.Height, UnitTypeId.Millimeters);
                double tw = UnitUtils.ConvertFromInternalUnits(rvtISection.WebThickness, UnitTypeId.Millimeters);

                // object.Equals boxes both doubles and compares them exactly, so any difference
                // between top and bottom, however small, selects the asymmetric profile. For
                // example, flanges 200/200 wide and 10/12 thick give IAsym.
                if (!object.Equals(bf1, bf2) || !object.Equals(tf1, tf2))
                {
                    ProfileTypeIAsym iAsymType = new ProfileTypeIAsym();
                    iAsymType.H = h;
                    iAsymType.Tw = tw;
                    iAsymType.B1 = bf1;
                    iAsymType.B2 = bf2;
                    iAsymType.Tf1 = tf1;
                    iAsymType.Tf2 = tf2;
                    // E is the vertical centroid less half the height. With H = 400 and
                    // CentroidVertical = 180, E = 180 − 200 = −20.
                    iAsymType.E = UnitUtils.ConvertFromInternalUnits(rvtISection.CentroidVertical, UnitTypeId.Millimeters) - iAsymType.H / 2.0;
                    return iAsymType;
                }
                else
                {
                    ProfileTypeI iType = new ProfileTypeI();
                    iType.H = h;
                    iType.Tw = tw;
                    iType.B = bf1;
                    iType.Tf = tf1;
                    return iType;
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// The values are declared outside the try, so each one that is not read keeps 0.0. A
        /// section whose general shape is not GeneralT gets only a bolt spacing, if any.
        /// </summary>
        private static ProfileTypeT CreateTProfile(StructuralSection rvtSection)
        {
            double h = 0.0;
            double b = 0.0;
            double tw = 0.0;
            double tf = 0.0;
            double r1 = 0.0;
            double r2 = 0.0;
            double r3 = 0.0;
            double e = 0.0;
            double h3 = 0.0;
            double h4 = 0.0;
            double w1 = 0.0;
            
            try
            {
                // Reads the base dimensions only when the general shape is GeneralT, which is how
                // CreateDynamicProfType calls this builder.
                if (rvtSection.StructuralSectionGeneralShape == StructuralSectionGeneralShape.GeneralT)
                {
                    StructuralSectionGeneralT rvtTSection = (StructuralSectionGeneralT)rvtSection;
                    h = UnitUtils.ConvertFromInternalUnits(rvtTSection.Height, UnitTypeId.Millimeters);
                    b = UnitUtils.ConvertFromInternalUnits(rvtTSection.Width, UnitTypeId.Millimeters);
                    // Sloped parts vary in thickness, so the web is measured at the centre of its
                    // height and the flange at a quarter of its width.
                    tw = UnitUtils.ConvertFromInternalUnits(rvtTSection.GetWebThicknessInHeightCenter(), UnitTypeId.Millimeters);
                    tf = UnitUtils.ConvertFromInternalUnits(rvtTSection.GetFlangeThicknessInQuarterWidth(), UnitTypeId.Millimeters);
                    r1 = UnitUtils.ConvertFromInternalUnits(rvtTSection.WebFillet, UnitTypeId.Millimeters);
                    r2 = UnitUtils.ConvertFromInternalUnits(rvtTSection.FlangeFillet, UnitTypeId.Millimeters);
                    r3 = UnitUtils.ConvertFromInternalUnits(rvtTSection.TopWebFillet, UnitTypeId.Millimeters);
                    e = UnitUtils.ConvertFromInternalUnits(rvtTSection.CentroidHorizontal, UnitTypeId.Millimeters);
                    // The two slope angles are converted to degrees and stored in the H3 and H4
                    // fields.
                    h3 = UnitUtils.ConvertFromInternalUnits(rvtTSection.SlopedFlangeAngle, UnitTypeId.Degrees);
                    h4 = UnitUtils.ConvertFromInternalUnits(rvtTSection.SlopedWebAngle, UnitTypeId.Degrees);
                }

                // Only split-I and structural-tee shapes carry a bolt spacing. For any other T
                // shape W1 stays 0.
                if (rvtSection.StructuralSectionShape == StructuralSectionShape.ISplitParallelFlange)
                {
                    StructuralSectionISplitParallelFlange rvtTSection = (StructuralSectionISplitParallelFlange)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtTSection.BoltSpacing, UnitTypeId.Millimeters);
                }
                else if (rvtSection.StructuralSectionShape == StructuralSectionShape.ISplitSlopedFlange)
                {
                    StructuralSectionISplitSlopedFlange rvtTSection = (StructuralSectionISplitSlopedFlange)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtTSection.BoltSpacing, UnitTypeId.Millimeters);
                }
                else if (rvtSection.StructuralSectionShape == StructuralSectionShape.StructuralTees)
                {
                    StructuralSectionStructuralTees rvtTSection = (StructuralSectionStructuralTees)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtTSection.BoltSpacing, UnitTypeId.Millimeters);
                }

                // The profile is filled from the local values, so fields whose branch did not run
                // hold 0.0.
                ProfileTypeT tType = new ProfileTypeT();
                tType.H = h;
                tType.B = b;
                tType.Tw = tw;
                tType.Tf = tf;
                tType.R1 = r1;
                tType.R2 = r2;
                tType.R3 = r3;
                tType.E = e;
                tType.H3 = h3;
                tType.H4 = h4;
                tType.W1 = w1;
                return tType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds a W profile from a GeneralW section plus, for L angles, three bolt spacings. Any
        /// exception yields null.
        /// </summary>
        private static ProfileTypeW CreateWProfile(StructuralSection rvtSection)
        {
            try
            {
                double h = 0.0;
                double b = 0.0;
                double tw = 0.0;
                double tf = 0.0;
                double r1 = 0.0;
                double r2 = 0.0;
                double r3 = 0.0;
                double ey = 0.0;
                double ez = 0.0;
                double w1 = 0.0;
                double w2 = 0.0;
                double w3 = 0.0;
                double rolledTf = 0.0;

                // Without this branch the dimensions stay 0.0, because the defaults are set before
                // it.
                if (rvtSection.StructuralSectionGeneralShape == StructuralSectionGeneralShape.GeneralW)
                {
                    StructuralSectionGeneralW rvtWSection = (StructuralSectionGeneralW)rvtSection;
                    h = UnitUtils.ConvertFromInternalUnits(rvtWSection.Height, UnitTypeId.Millimeters);
                    b = UnitUtils.ConvertFromInternalUnits(rvtWSection.Width, UnitTypeId.Millimeters);
                    tw = UnitUtils.ConvertFromInternalUnits(rvtWSection.WebThickness, UnitTypeId.Millimeters);
                    rolledTf = UnitUtils.ConvertFromInternalUnits(rvtWSection.FlangeThickness, UnitTypeId.Millimeters);
                    r1 = UnitUtils.ConvertFromInternalUnits(rvtWSection.WebFillet, UnitTypeId.Millimeters);
                    r2 = UnitUtils.ConvertFromInternalUnits(rvtWSection.FlangeFillet, UnitTypeId.Millimeters);
                    r3 = UnitUtils.ConvertFromInternalUnits(rvtWSection.TopWebFillet, UnitTypeId.Millimeters);
                    ey = UnitUtils.ConvertFromInternalUnits(rvtWSection.CentroidHorizontal, UnitTypeId.Millimeters);
                    ez = UnitUtils.ConvertFromInternalUnits(rvtWSection.CentroidVertical, UnitTypeId.Millimeters);
                }

                // This check runs independently of the general-shape check above. Only LAngle
                // sections fill W1 to W3, and other shapes keep 0.
                if (rvtSection.StructuralSectionShape == StructuralSectionShape.LAngle)
                {
                    StructuralSectionLAngle rvLASection = (StructuralSectionLAngle)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvLASection.BoltSpacing1LongerFlange, UnitTypeId.Millimeters);
                    w2 = UnitUtils.ConvertFromInternalUnits(rvLASection.BoltSpacing2LongerFlange, UnitTypeId.Millimeters);
                    w3 = UnitUtils.ConvertFromInternalUnits(rvLASection.BoltSpacingShorterFlange, UnitTypeId.Millimeters);
                }

                ProfileTypeW wType = new ProfileTypeW();
                wType.H = h;
                wType.B = b;
                wType.Tw = tw;
                // A flange thickness that is zero or negative is replaced by the web thickness.
                // For example, FlangeThickness 0 with WebThickness 6 gives Tf = 6.
                if (rolledTf > 0)
                {
                    wType.Tf = rolledTf;
                }
                else
                {
                    wType.Tf = tw;
                }

                wType.R1 = r1;
                wType.R2 = r2;
                wType.R3 = r3;
                // Ey comes from CentroidHorizontal and Ez from CentroidVertical, as read above.
                wType.Ey = ey;
                wType.Ez = ez;
                wType.W1 = w1;
                wType.W2 = w2;
                wType.W3 = w3;
                return wType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds an LA profile from a StructuralSectionGeneralLA. A failed cast or conversion
        /// returns null.
        /// </summary>
        private static ProfileTypeLA CreateLAProfile(StructuralSection rvtSection)
        {
            try
            {
                StructuralSectionGeneralLA rvtLAection = (StructuralSectionGeneralLA)rvtSection;
                ProfileTypeLA rectType = new ProfileTypeLA();
                rectType.H = UnitUtils.ConvertFromInternalUnits(rvtLAection.Height, UnitTypeId.Millimeters);
                rectType.B = UnitUtils.ConvertFromInternalUnits(rvtLAection.Width, UnitTypeId.Millimeters);
                // The single wall thickness is copied to Tf, H2 and Tw. H1 holds the lip length,
                // and Ex and Ey hold the horizontal and vertical centroids.
                rectType.Tf = UnitUtils.ConvertFromInternalUnits(rvtLAection.WallNominalThickness, UnitTypeId.Millimeters);
                rectType.H2 = rectType.Tf;
                rectType.Tw = rectType.Tf;
                rectType.R = UnitUtils.ConvertFromInternalUnits(rvtLAection.InnerFillet, UnitTypeId.Millimeters);
                rectType.H1 = UnitUtils.ConvertFromInternalUnits(rvtLAection.LipLength, UnitTypeId.Millimeters);
                rectType.Ex = UnitUtils.ConvertFromInternalUnits(rvtLAection.CentroidHorizontal, UnitTypeId.Millimeters);
                rectType.Ey = UnitUtils.ConvertFromInternalUnits(rvtLAection.CentroidVertical, UnitTypeId.Millimeters);
                return rectType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds an H profile in which OuterFillet becomes R1, InnerFillet becomes R2 and the wall
        /// thickness becomes S. Any exception yields null.
        /// </summary>
        private static ProfileTypeH CreateHProfile(StructuralSection rvtSection)
        {
            try
            {
                StructuralSectionGeneralH rvtHSection = (StructuralSectionGeneralH)rvtSection;
                ProfileTypeH rectType = new ProfileTypeH();
                rectType.H = UnitUtils.ConvertFromInternalUnits(rvtHSection.Height, UnitTypeId.Millimeters);
                rectType.B = UnitUtils.ConvertFromInternalUnits(rvtHSection.Width, UnitTypeId.Millimeters);
                rectType.R1 = UnitUtils.ConvertFromInternalUnits(rvtHSection.OuterFillet, UnitTypeId.Millimeters);
                rectType.R2 = UnitUtils.ConvertFromInternalUnits(rvtHSection.InnerFillet, UnitTypeId.Millimeters);
                rectType.S = UnitUtils.ConvertFromInternalUnits(rvtHSection.WallNominalThickness, UnitTypeId.Millimeters);
                return rectType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds an R profile from just the diameter and the wall thickness. Any exception yields
        /// null.
        /// </summary>
        private static ProfileTypeR CreateRProfile(StructuralSection rvtSection)
        {
            try
            {
                double d = 0.0;
                double t = 0.0;

                StructuralSectionGeneralR rvtRSection = (StructuralSectionGeneralR)rvtSection;
                d = UnitUtils.ConvertFromInternalUnits(rvtRSection.Diameter, UnitTypeId.Millimeters);
                t = UnitUtils.ConvertFromInternalUnits(rvtRSection.WallNominalThickness, UnitTypeId.Millimeters);
                
                ProfileTypeR rectType = new ProfileTypeR();
                rectType.D = d;
                rectType.T = t;
                return rectType;                
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds an F profile from height and width alone. Any exception yields null.
        /// </summary>
        private static ProfileTypeF CreateFProfile(StructuralSection rvtSection)
        {
            try
            {
                double h = 0.0;
                double b = 0.0;

                StructuralSectionGeneralF rvtFSection = (StructuralSectionGeneralF)rvtSection;
                h = UnitUtils.ConvertFromInternalUnits(rvtFSection.Height, UnitTypeId.Millimeters);
                b = UnitUtils.ConvertFromInternalUnits(rvtFSection.Width, UnitTypeId.Millimeters);

                ProfileTypeF rectType = new ProfileTypeF();
                rectType.H = h;
                rectType.B = b;
                return rectType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds a U profile from a GeneralU section, with a bolt spacing for the parallel- and
        /// sloped-flange C shapes. Fields whose branch does not run stay 0.0, and any exception
        /// yields null.
        /// </summary>
        private static ProfileTypeU CreateUProfile(StructuralSection rvtSection)
        {
            try
            {
                double h = 0.0;
                double b = 0.0;
                double tw = 0.0;
                double tf = 0.0;
                double r1 = 0.0;
                double r2 = 0.0;
                double e = 0.0;
                double h3 = 0.0;
                double h4 = 0.0;
                double w1 = 0.0;

                // Base dimensions are read only for GeneralU, which is how CreateDynamicProfType
                // calls this builder.
                if (rvtSection.StructuralSectionGeneralShape == StructuralSectionGeneralShape.GeneralU)
                {
                    StructuralSectionGeneralU rvtUSection = (StructuralSectionGeneralU)rvtSection;
                    h = UnitUtils.ConvertFromInternalUnits(rvtUSection.Height, UnitTypeId.Millimeters);
                    b = UnitUtils.ConvertFromInternalUnits(rvtUSection.Width, UnitTypeId.Millimeters);
                    tw = UnitUtils.ConvertFromInternalUnits(rvtUSection.WebThickness, UnitTypeId.Millimeters);
                    // Flange thickness is taken at the centre of the flange width, where a sloped
                    // flange has its representative thickness.
                    tf = UnitUtils.ConvertFromInternalUnits(rvtUSection.GetFlangeThicknessInWidthCenter(), UnitTypeId.Millimeters);
                    r1 = UnitUtils.ConvertFromInternalUnits(rvtUSection.WebFillet, UnitTypeId.Millimeters);
                    r2 = UnitUtils.ConvertFromInternalUnits(rvtUSection.FlangeFillet, UnitTypeId.Millimeters);
                    e = UnitUtils.ConvertFromInternalUnits(rvtUSection.CentroidHorizontal, UnitTypeId.Millimeters);
                    h3 = UnitUtils.ConvertFromInternalUnits(rvtUSection.SlopedFlangeAngle, UnitTypeId.Degrees);                    
                }

                // Only CParallelFlange and CSlopedFlange carry a bolt spacing. Any other shape
                // leaves w1 at 0.
                if (rvtSection.StructuralSectionShape == StructuralSectionShape.CParallelFlange)
                {
                    StructuralSectionCParallelFlange rvtUSection = (StructuralSectionCParallelFlange)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtUSection.BoltSpacing, UnitTypeId.Millimeters);

                }
                else if (rvtSection.StructuralSectionShape == StructuralSectionShape.CSlopedFlange)
                {
                    StructuralSectionCSlopedFlange rvtUSection = (StructuralSectionCSlopedFlange)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtUSection.BoltSpacing, UnitTypeId.Millimeters);
                }

                ProfileTypeU uType = new ProfileTypeU();
                uType.H = h;
                uType.B = b;
                uType.W1 = b;
                uType.Tw = tw;
                uType.Tf = tf;
                uType.R1 = r1;
                uType.R2 = r2;
                uType.E = e;
                uType.H3 = h3;
                // This later assignment is the one that holds, so W1 ends as the bolt spacing, or
                // 0 for shapes without one, rather than the width.
                uType.W1 = w1;
                return uType;
            }
            catch
            {

            }

            return null;
        }

        private static ProfileTypeI CreateIProfile(StructuralSection rvtSection)
        {
            double h = 0.0;
            double b = 0.0;
            double tw = 0.0;
            double tf = 0.0;
            double r1 = 0.0;
            double r2 = 0.0;
            double h3 = 0.0;
            double w1 = 0.0;
            double w2 = 0.0;
            double w3 = 0.0;

            try
            {
                // The wide-flange branch runs after the general-I branch, so its values replace
                // those read there and add the bolt spacings.
                if (rvtSection.StructuralSectionGeneralShape == StructuralSectionGeneralShape.GeneralI)
                {
                    // Flange thickness is read at a quarter of the flange width, which gives a
                    // single value for sloped flanges.
                    StructuralSectionGeneralI rvtISection = (StructuralSectionGeneralI)rvtSection;
                    h = UnitUtils.ConvertFromInternalUnits(rvtISection.Height, UnitTypeId.Millimeters);
                    b = UnitUtils.ConvertFromInternalUnits(rvtISection.Width, UnitTypeId.Millimeters);
                    tw = UnitUtils.ConvertFromInternalUnits(rvtISection.WebThickness, UnitTypeId.Millimeters);
                    tf = UnitUtils.ConvertFromInternalUnits(rvtISection.GetFlangeThicknessInQuarterWidth(), UnitTypeId.Millimeters);
                    r1 = UnitUtils.ConvertFromInternalUnits(rvtISection.WebFillet, UnitTypeId.Millimeters);
                    r2 = UnitUtils.ConvertFromInternalUnits(rvtISection.FlangeFillet, UnitTypeId.Millimeters);
                    h3 = UnitUtils.ConvertFromInternalUnits(rvtISection.SlopedFlangeAngle, UnitTypeId.Degrees);
                    
                }
                // For a wide flange, R2 and H3 come from the general-I branch if it ran, since
                // this branch does not set them.
                if (rvtSection.StructuralSectionShape == StructuralSectionShape.IWideFlange)
                {
                    StructuralSectionIWideFlange rvtISection = (StructuralSectionIWideFlange)rvtSection;
                    h = UnitUtils.ConvertFromInternalUnits(rvtISection.Height, UnitTypeId.Millimeters);
                    b = UnitUtils.ConvertFromInternalUnits(rvtISection.Width, UnitTypeId.Millimeters);
                    tw = UnitUtils.ConvertFromInternalUnits(rvtISection.WebThickness, UnitTypeId.Millimeters);
                    tf = UnitUtils.ConvertFromInternalUnits(rvtISection.FlangeThickness, UnitTypeId.Millimeters);
                    r1 = UnitUtils.ConvertFromInternalUnits(rvtISection.WebFillet, UnitTypeId.Millimeters);
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtISection.BoltSpacing, UnitTypeId.Millimeters);
                    w2 = UnitUtils.ConvertFromInternalUnits(rvtISection.BoltSpacingTwoRows, UnitTypeId.Millimeters);
                    w3 = UnitUtils.ConvertFromInternalUnits(rvtISection.BoltSpacingBetweenRows, UnitTypeId.Millimeters);
                }

                if (rvtSection.StructuralSectionShape == StructuralSectionShape.IParallelFlange)
                {
                    StructuralSectionIParallelFlange rvtISection = (StructuralSectionIParallelFlange)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtISection.BoltSpacing, UnitTypeId.Millimeters);
                }
                else if (rvtSection.StructuralSectionShape == StructuralSectionShape.ISlopedFlange)
                {
                    StructuralSectionISlopedFlange rvtISection = (StructuralSectionISlopedFlange)rvtSection;
                    w1 = UnitUtils.ConvertFromInternalUnits(rvtISection.BoltSpacing, UnitTypeId.Millimeters);
                }

                // H3 carries the slope angle in degrees, and W1 to W3 carry the bolt spacings.
                ProfileTypeI iType = new ProfileTypeI();
                iType.H = h;
                iType.B = b;
                iType.Tw = tw;
                iType.Tf = tf;
                iType.R1 = r1;
                iType.R2 = r2;
                iType.H3 = h3;
                iType.W1 = w1;
                iType.W2 = w2;
                iType.W3 = w3;
                return iType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Only a SigmaProfile has its dimensions read. For the other sigma shapes the four values
        /// keep 0.0 and a profile with zero dimensions is returned, not null.
        /// </summary>
        private static ProfileTypeSigma CreateSigmaProfile(StructuralSection rvtSection)
        {
            try
            {
                double h = 0.0;
                double tw = 0.0;
                double b = 0.0;
                double subLength = 0.0;

                // The cast is made only when the exact shape matches, so a bent sigma section
                // never reaches it.
                if (rvtSection.StructuralSectionShape == StructuralSectionShape.SigmaProfile)
                {
                    StructuralSectionSigmaProfile rvtTopBventsectionSigma = (StructuralSectionSigmaProfile)rvtSection;
                    h = UnitUtils.ConvertFromInternalUnits(rvtTopBventsectionSigma.Height, UnitTypeId.Millimeters);
                    tw = UnitUtils.ConvertFromInternalUnits(rvtTopBventsectionSigma.WallNominalThickness, UnitTypeId.Millimeters);
                    b = UnitUtils.ConvertFromInternalUnits(rvtTopBventsectionSigma.Width, UnitTypeId.Millimeters);
                    subLength = UnitUtils.ConvertFromInternalUnits(rvtTopBventsectionSigma.TopBendLength, UnitTypeId.Millimeters);
                    
                }

                // One thickness serves as flange and web, and the upper and lower width and bend
                // length are set equal, giving a symmetric sigma.
                ProfileTypeSigma sigmaType = new ProfileTypeSigma();
                sigmaType.H = h;
                sigmaType.Tf = tw;
                sigmaType.Tw = sigmaType.Tf;
                sigmaType.B1Up = b;
                sigmaType.B1Down = b;
                sigmaType.H1Up = subLength;
                sigmaType.H1Down = subLength;
                return sigmaType;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds an S profile that holds only a diameter. Any exception yields null.
        /// </summary>
        private static ProfileTypeS CreateSProfile(StructuralSection rvtSection)
        {
            try
            {
                double d = 0.0;
                // The cast requires a StructuralSectionRound, so other GeneralS runtime types
                // throw and make this return null.
                StructuralSectionRound rvtHSSProfile = (StructuralSectionRound)rvtSection;
                d = UnitUtils.ConvertFromInternalUnits(rvtHSSProfile.Diameter, UnitTypeId.Millimeters);

                ProfileTypeS sType = new ProfileTypeS();
                // The diameter in millimetres is stored as H, and no other field is set.
                sType.H = d;
                return sType;
            }
            catch
            {

            }

            return null;
        }
		#endregion
	}
}
