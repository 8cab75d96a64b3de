using System;
using System.Resources;

namespace DevExpress.ExpressApp
{
    /// <summary>
    /// Const values are compiled into callers, so rebuild dependents after changing any.
    /// </summary>
    internal class AssemblyInfo
    {
        public const string VersionSuffix = ".v8.2";
        public const string Version = "8.2.2.4763";
        public const string AssemblyNamePostfix = "";
        public const string PublicKeyToken = "5377c8e3b72b4073";
        public const string DXExperienceVersion = "8.2.2.0";
        public const string DXExperiencePublicKeyToken = "49d90c14d24271b5";
    }
}
