// Stand-in for OpenIAB's Options: the settings given to OpenIAB.init. The stand-in's store reads none of them.
using System.Collections.Generic;

namespace OnePF
{
    public class Options
    {
        public int checkInventoryTimeoutMs;

        public int discoveryTimeoutMs;

        public bool checkInventory;

        public OptionsVerifyMode verifyMode;

        public string[] prefferedStoreNames = new string[0];

        public string[] availableStoreNames = new string[0];

        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();

        public SearchStrategy storeSearchStrategy;
    }
}
