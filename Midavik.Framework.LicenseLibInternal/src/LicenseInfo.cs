namespace Midavik.Framework.LicenseLibInternal
{
	/// <summary>
	/// One licence of the licence file, to which its activations belong.
	/// </summary>
	public class LicenseInfo
	{
	}
}
