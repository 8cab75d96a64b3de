/*
 * Obtains the application license from the Infralution EncryptedLicenseProvider. GetLicense passes
 * it the embedded encrypted license parameters, which identify the product and its validation
 * keys, together with a license file path under the common application data folder. The result is
 * kept in a static field and also returned.
 */
using System;
using Infralution.Licensing;

namespace TMS.Module.Win
{
    public static class LicenseSetting
    {
        /// <summary>
        /// The XML encoded Encrypted License Parameters that identify the Product
        /// and specify the RSA Keys to be used for the license validation (including designtime)
        /// </summary>
        private const string LICENSE_PARAMETERS =
		@"<EncryptedLicenseParameters>
	  <ProductName>Lorbero Talent Management Suite</ProductName>
	  <RSAKeyValue>
	    <Modulus>rdsR52N51X3qUvtGUTSlR4V9SJOR2EWk2h08UpdR5rSQRIvioV3esRihuOoaYWjTEAiW3Rngq6/dF0zh5bvCTb47a7OCiLac3EP7tVDbCo825eVh9nmS02ypmUnQ9Xcp4qVPFTBU4bmb0ZoSYNiHfgc8GgY4X/B8sI5HLDlWTtc=</Modulus>
	    <Exponent>AQAB</Exponent>
	  </RSAKeyValue>
	  <DesignSignature>Yuwxdv1ik5wOVwVv5uzLbtCRnM4x5MD/bgXlpRnAAuRyqGixUyrwwq1daGmb5eBej+5cQYDzcsoMjoFOxV2rQXJfISkazH9RgLz/bYJHHh4tCJD/bHip/VF5R6zopV80+8I3X1ONahUX9I63ny82dUiKWOq70WdIseB1uvMxM4c=</DesignSignature>
	  <RuntimeSignature>euyggxhdWL+0wk9FITMaxwQD77L9d2DZ3ejPaMgte1D8YQkzP/oQce8FIqECciZotGYhBA5CfYlhgGFvQcnE89J83RDWac61hp1KGTdKut1hDQLmpwvWIrpHSowrCiU+l2kweJ3FwcTGqEXOb3bBpSe+v5/245744gaa9xPjd6Y=</RuntimeSignature>
	  <KeyStrength>7</KeyStrength>
	</EncryptedLicenseParameters>";
        
        /// <summary>
        /// Holds the result of the most recent GetLicense call. Each call overwrites it, and
        /// nothing else in this class reads it.
        /// </summary>
        private static EncryptedLicense _license;
        public static EncryptedLicense GetLicense()
        {
            // A new provider is created on every call, so each call asks the provider again rather
            // than reusing _license.
            EncryptedLicenseProvider Provider = new EncryptedLicenseProvider();
            _license = Provider.GetLicense(LICENSE_PARAMETERS, _licenseFile);
            return _license;
        }
        /// <summary>
        /// Public and writable, so callers can point it at another file before calling GetLicense.
        /// The default is joined with a literal backslash, which gives a Windows-style path.
        /// </summary>
        public static string _licenseFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\LicensedApp\\LicensedApp.lic";
    }
}
