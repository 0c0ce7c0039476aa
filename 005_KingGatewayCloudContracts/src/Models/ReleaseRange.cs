/*
 * Wraps range text of the form X.YY-X.YY where either end may be left out, with null or empty
 * meaning no limit. ParseReleaseTags checks the text against a regular expression and returns both
 * ends with the dot removed. IsInRange compares a release string against those dot-free tags with
 * inclusive bounds.
 */
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.ComponentModel;

namespace King.Gateway.CloudContracts.Models
{
    [TypeConverter(typeof(ReleaseRangeConverters))]
    [DebuggerDisplay("ReleaseRange {this.ToString()}")]
    public struct ReleaseRange
    {
        private readonly string _releaseRange;

        public static ReleaseRange Empty;

        public ReleaseRange(string releaseRange)
        {
            _releaseRange = releaseRange;
        }

        public override string ToString()
        {
            // Null or empty text prints as <empty range>, otherwise the text in angle brackets.
            if (string.IsNullOrEmpty(_releaseRange))
                return "<empty range>";
            return $"<{_releaseRange}>";
        }

        public string AsText => _releaseRange ?? "";

        public static implicit operator string(ReleaseRange releaseRange) => releaseRange.AsText;

        /// <summary>
        /// Returns true when the actualRelease is defined within this range.
        /// When the range is empty it returns true; when release is empty or the format of the range fails it returns false.
        /// </summary>
        /// <param name="actualRelease">The release to test.</param>
        /// <returns></returns>
        public bool IsInRange(string actualRelease)
        {
            // Checked before emptiness, so an empty release fails even against an empty range.
            if (string.IsNullOrEmpty(actualRelease)) return false;
            if (this.IsEmpty()) return true;

            var (success, vanRelease, totRelease) = ParseReleaseTags(_releaseRange);
            if (success)
            {
                // Both ends inclusive and compared with string.Compare against dot-free tags, so
                // for 1.00-2.00 a release 150 is in range and 201 is not.
                var vanOk = vanRelease == null || (vanRelease != null && string.Compare(vanRelease, actualRelease) <= 0);
                var totOk = totRelease == null || (totRelease != null && string.Compare(actualRelease, totRelease) <= 0);

                return vanOk && totOk;
            }

            return false;
        }

        /// <summary>
        /// An empty range counts as valid, since parsing returns success for it.
        /// </summary>
        public bool IsRangeValid() => ParseReleaseTags(_releaseRange).Success;

        public bool IsEmpty() => string.IsNullOrEmpty(_releaseRange);

        public bool IsDefined() => !string.IsNullOrEmpty(_releaseRange);

        public (bool Success, string? minimalRelease, string? maximalRelease) ParseTags()
            => ParseReleaseTags(this._releaseRange);

        private static (bool Success, string? minimalRelease, string? maximalRelease) ParseReleaseTags(string input)
        {
            string? Parse(string grp)
            {
                if (string.IsNullOrEmpty(grp))
                    return null;
                // Drops the dot at index one, so 1.05 becomes 105; an unmatched group has empty
                // Value and yields null.
                return grp.Remove(1, 1);
            }

            if (string.IsNullOrEmpty(input))
                return (true, null, null);

            var options = RegexOptions.Compiled | RegexOptions.Singleline;
            // The dash is required and each side optional: 1.00- sets only a minimum, -2.00 only a
            // maximum; a two-digit major like 10.00 fails.
            const string pattern = "^(?'van'[0-9]\\.[0-9][0-9])?-(?'tot'[0-9]\\.[0-9][0-9])?$";

            var results = Regex.Matches(input, pattern, options);

            if (results != null && results.Count == 1) // aanname is dat iedere string 1 match oplevert
            {
                var match = results[0];

                if (match.Success && match.Groups.Count == 3) // aanname is dat er 3 groups zijn
                {
                    // vanRelease, totRelease (0=total, 1=van, 2=tot)
                    var van = Parse(match.Groups[1].Value);
                    var tot = Parse(match.Groups[2].Value);

                    // A reversed range such as 2.00-1.00 gives 200 above 100 and is rejected.
                    if (van != null && tot != null && string.Compare(van, tot) > 0)
                        return (false, null, null);

                    return (true, van, tot);
                }
            }

            return (false, null, null);
        }
    }
}
