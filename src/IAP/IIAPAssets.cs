using System.Collections.Generic;

namespace Cynora.IAP
{
    /// <summary>
    /// Makes to set of IAPItems
    /// </summary>
    public interface IIAPAssets
    {
        /// <summary>
        /// Gets IAPItem instance for given platform speficic product identifier.
        /// </summary>
        IAPItem GetItem(string productIdentifier);

        /// <summary>
        /// Gets all IAPItems
        /// </summary>
        List<IAPItem> AllItems { get; }
    }
}
