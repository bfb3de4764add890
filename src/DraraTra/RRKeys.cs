namespace DraraTra
{
	/// <summary>
	/// Tags that the UI helpers look for.
	/// </summary>
	public class RRKeys
	{
		public static string TAG_IOS_ONLY = "IosOnly";
		public static string TAG_SOCIAL_BUTTON = "SocialButton";
	}
}
