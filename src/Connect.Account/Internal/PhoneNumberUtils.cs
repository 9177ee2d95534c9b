using System.Collections.Generic;

namespace Connect.Account.Internal
{
    public static class PhoneNumberUtils
    {
        /// <summary>
        /// Country name -> calling code, in the order the country dropdown lists them.
        /// </summary>
        public static readonly OrderedDictionary<string, int> CountryCodes = new OrderedDictionary<string, int>
        {
            { "Germany", 49 },
            { "Austria", 43 },
            { "Switzerland", 41 },
            { "United Kingdom", 44 },
            { "France", 33 },
            { "Italy", 39 },
            { "Spain", 34 },
            { "Netherlands", 31 },
            { "United States", 1 },
        };
    }
}
