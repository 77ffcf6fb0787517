// Stand-in for OpenIAB's receipt check setting.
namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_SKIP,
	}
}
