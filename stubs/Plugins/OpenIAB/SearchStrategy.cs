// Stand-in for OpenIAB's store search setting.
namespace OnePF
{
	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT,
	}
}
