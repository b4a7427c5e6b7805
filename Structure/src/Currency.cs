/*
 * Builds a catalogue of currencies from the .NET culture data and compares currencies by their
 * three-letter code, ignoring case. GetCurrencyList creates one Currency per specific culture's
 * region, keeps the first of each code and puts six common codes first. FromThreeLetterIso looks a
 * code up in a freshly built list. Equals, GetHashCode and the nested comparer all use the
 * lowercased code, so they agree with one another.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Structure
{
    public class Currency
    {
        public string ThreeLetterIso { get; }

        /// <summary>
        /// Lets LINQ operators such as Distinct group currencies by code without calling the
        /// instance Equals.
        /// </summary>
        public static IEqualityComparer<Currency> ThreeLetterIsoComparer { get; } = new CurrencyThreeLetterIsoComparer();

        public string EnglishName { get; set; }

        public string NativeName { get; set; }

        public Currency(string threeLetterIso, string englishName, string nativeName)
        {
            ThreeLetterIso = threeLetterIso;
            EnglishName = englishName;
            NativeName = nativeName;
        }

        public static Currency FromThreeLetterIso(string threeLetterIso)
        {
            // Rebuilds the whole list on every call and matches the code case-insensitively, so
            // "usd" finds "USD".
            var currency = GetCurrencyList().Find(c => c.ThreeLetterIso.ToLower() == threeLetterIso.ToLower());
            if (currency == null)
                throw new System.ArgumentException("Unknow Three-Letter-Iso");

            return currency;
        }

        public static List<Currency> GetCurrencyList()
        {
            // Neutral cultures and the invariant culture are removed before creating RegionInfo,
            // because the RegionInfo constructor rejects neutral culture names.
            var neutralCultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures).Union(new[] {CultureInfo.InvariantCulture}).ToList();

            var currencies = CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Except(neutralCultures)
                .Select(c => new RegionInfo(c.Name))
                .Select(ri => new Currency(ri.ISOCurrencySymbol, ri.CurrencyEnglishName, ri.CurrencyNativeName))
                .Distinct(ThreeLetterIsoComparer)
                .ToList();

            // Ordering works because IndexOf returns -1 for codes not in the array. Sorting
            // descending puts USD (5) first, then EUR (4), down to CAD (0). All other codes follow
            // alphabetically through ThenBy.
            var currenciesOrderAscending = new string[] {"CAD", "AUD", "JPY", "GBP", "EUR", "USD"};
            return currencies
                .OrderByDescending(currency => System.Array.IndexOf(currenciesOrderAscending, currency.ThreeLetterIso))
                .ThenBy(currency => currency.ThreeLetterIso)
                .ToList();
        }

        public override string ToString()
        {
            return ThreeLetterIso + " - " + EnglishName + " (" + NativeName + ")";
        }

        /// <summary>
        /// Compares lowercased codes only; the names play no part in equality.
        /// </summary>
        protected bool Equals(Currency other)
        {
            return string.Equals(ThreeLetterIso.ToLower(), other.ThreeLetterIso.ToLower());
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires an exact runtime type match, so an instance of a derived type never equals
            // a base Currency.
            if (obj.GetType() != GetType())
                return false;
            return Equals((Currency) obj);
        }

        public override int GetHashCode()
        {
            // Lowercases the code as Equals does, so equal currencies get equal hashes; a null
            // code hashes to 0.
            return ThreeLetterIso?.ToLower().GetHashCode() ?? 0;
        }

        /// <summary>
        /// Uses the same rule as Equals, except that two null references count as equal and one
        /// null never does.
        /// </summary>
        private sealed class CurrencyThreeLetterIsoComparer : IEqualityComparer<Currency>
        {
            public bool Equals(Currency x, Currency y)
            {
                if (ReferenceEquals(x, y))
                    return true;
                if (ReferenceEquals(x, null))
                    return false;
                if (ReferenceEquals(y, null))
                    return false;
                if (x.GetType() != y.GetType())
                    return false;
                return string.Equals(x.ThreeLetterIso.ToLower(), y.ThreeLetterIso.ToLower());
            }

            public int GetHashCode(Currency obj)
            {
                return obj.ThreeLetterIso?.ToLower().GetHashCode() ?? 0;
            }
        }
    }
}
