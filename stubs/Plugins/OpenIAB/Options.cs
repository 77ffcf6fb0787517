// Stand-in for OpenIAB's set-up options: kept as given; the stand-in store reads none of them.
using System.Collections.Generic;

namespace OnePF
{
	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}
}
