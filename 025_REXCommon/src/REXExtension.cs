using Autodesk.REX.Framework;

namespace REX.Common
{
    /// <summary>
    /// Base of an extension module: the framework creates the module's Extension class with its system and
    /// calls Run.
    /// </summary>
    public abstract class REXExtension
    {
        protected REXExtension(IREXSystem system)
        {
            System = system;
        }

        public IREXSystem System { get; }

        public abstract bool Run();
    }
}
