using System;
using System.Collections.Generic;
using Autodesk.Forge.Model;

namespace Autodesk.CoordinationModelDB.Derivatives
{
    /// <summary>
    /// A child entry of a derivative in the manifest; its role tells what the entry holds. Role
    /// names are the manifest's, e.g. "Autodesk.CloudPlatform.PropertyDatabase" is
    /// kAutodesk_CloudPlatform_PropertyDatabase; a role not listed here is kUnknown.
    /// </summary>
    public class DerivativeItem
    {
        public enum DerivativeItemRole
        {
            kUnknown,
            kAutodesk_CloudPlatform_PropertyDatabase,
            kAutodesk_AEC_ModelData,
            k3d,
        }

        public DerivativeItemRole Role { get; set; } = DerivativeItemRole.kUnknown;

        public DerivativeItem()
        { }

        /// <summary>
        /// Constructor from dictionary
        /// </summary>
        /// <param name="dict">The dynamic dictionary.</param>
        public DerivativeItem(DynamicDictionary dict)
        {
            if (dict.Dictionary.TryGetValue("role", out object objRole) && objRole is string role
                && Enum.TryParse("k" + role.Replace('.', '_'), out DerivativeItemRole parsed))
            {
                Role = parsed;
            }
        }
    }

    /// <summary>
    /// A child entry that names one file of the derivative by its URN.
    /// </summary>
    public class DerivativeResource : DerivativeItem
    {
        public string Urn { get; set; }

        public DerivativeResource(DynamicDictionary dict) : base(dict)
        {
            if (dict.Dictionary.TryGetValue("urn", out object objUrn))
            {
                Urn = objUrn as string;
            }
        }
    }

    /// <summary>
    /// The manifest of a translated model version: its URN and its derivatives.
    /// </summary>
    public class Manifest
    {
        public string Urn { get; set; }

        public List<Derivative> Derivatives { get; set; } = new List<Derivative>();

        /// <summary>
        /// Constructor from the manifest's answer, a DynamicDictionary.
        /// </summary>
        public Manifest(dynamic manifest)
        {
            Dictionary<string, object> values = ((DynamicDictionary)manifest).Dictionary;

            if (values.TryGetValue("urn", out object objUrn))
            {
                Urn = objUrn as string;
            }

            if (values.TryGetValue("derivatives", out object objDerivatives) && objDerivatives is DynamicDictionary derivatives)
            {
                foreach (var derivativePair in derivatives.Items())
                {
                    if (derivativePair.Value is DynamicDictionary derivative)
                    {
                        Derivatives.Add(new Derivative(derivative));
                    }
                }
            }
        }
    }
}
