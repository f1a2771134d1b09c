/*
 * Keeps one application data version string tied to one structure object's GUID, so Get returns it
 * only for that same object. Set stores the pair and overwrites any earlier one, and Get returns
 * the stored value or null. In DEBUG builds both methods check the product family first.
 */
using System;
using System.Diagnostics;
using DRAVEVIO.PCM.PCMInterfaces;


namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger
{
    internal class ApplicationDataVersionProvider
    {
        private string _appDataVersion;
        private Guid? _iedNsoGuid;


        public string GetApplicationDataVersion(IPCMNavigatorStructureObject iedNso)
        {
            if(iedNso == null)
                throw new ArgumentNullException("iedNso");

            ThrowIfNotRunningSab(iedNso);

            // Returns null before any Set, or when the last Set was for an object with a different
            // GUID.
            if(!_iedNsoGuid.HasValue || _iedNsoGuid.Value != iedNso.GuidValue)
                return null;
            return _appDataVersion;
        }

        /// <summary>
        /// Conditional("DEBUG") drops calls to this method from builds without DEBUG, so those
        /// builds skip the product check.
        /// </summary>
        [Conditional("DEBUG")]
        private static void ThrowIfNotRunningSab(IPCMNavigatorStructureObject iedNso)
        {
            if(iedNso.Kernel.ProductFamilyCode != "COM600")
                throw new InvalidOperationException(string.Format("Product \"{0}\" is not supported.", iedNso.Kernel.ProductFamilyCode));
        }

        public void SetApplicationDataVersion(IPCMNavigatorStructureObject iedNso, string appDataVersion)
        {
            if(iedNso == null)
                throw new ArgumentNullException("iedNso");

            // Null and empty values are rejected, so a null from Get can only mean no matching
            // value is stored.
            if(String.IsNullOrEmpty(appDataVersion))
                throw new ArgumentException("appDataVersion");

            ThrowIfNotRunningSab(iedNso);

            _iedNsoGuid = iedNso.GuidValue;
            _appDataVersion = appDataVersion;
        }
    }
}
