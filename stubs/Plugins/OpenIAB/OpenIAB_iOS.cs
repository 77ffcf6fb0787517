// Stand-in for OpenIAB's iOS store name.
namespace OnePF
{
	public class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}
}
