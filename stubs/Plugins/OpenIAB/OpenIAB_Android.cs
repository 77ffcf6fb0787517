// Stand-in for OpenIAB's Android store names.
namespace OnePF
{
	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}
}
