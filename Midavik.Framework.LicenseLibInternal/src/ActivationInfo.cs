/*
 * Declares an activation record built from a license, machine id and activation code.
 */
namespace Midavik.Framework.LicenseLibInternal
{
	class ActivationInfo
	{
		public ActivationInfo(LicenseInfo parentLicenceInfo, byte[] machineId, byte[] activationCode) {}
	}
}
