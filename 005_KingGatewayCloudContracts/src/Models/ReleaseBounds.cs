/*
 * Accumulates the narrowest release window across several ReleaseRange values: Adopt raises the
 * minimum to the highest minimum seen and lowers the maximum to the lowest maximum seen, comparing
 * with string.Compare. Empty ranges are ignored and unparsable ones are reported on standard error
 * and skipped. Being a mutable struct, Adopt changes only the copy it is called on.
 */
using System;

namespace King.Gateway.CloudContracts.Models
{
    public struct ReleaseBounds
    {
        public string? MinimalRelease { get; private set; }
        public string? MaximalRelease { get; private set; }

        public void Adopt(ReleaseRange kingRelease)
        {
            if (kingRelease.IsEmpty())
                return;

            // Tags come back without the dot, so adopting 1.00-2.00 and then 1.50-3.00 leaves 150
            // and 200.
            var (success, minimalRelease, maximalRelease) = kingRelease.ParseTags();
            if (success)
            {
                if (minimalRelease != null)
                {
                    if (MinimalRelease == null)
                    {
                        MinimalRelease = minimalRelease;
                    }
                    else if (string.Compare(MinimalRelease, minimalRelease) < 0)
                    {
                        MinimalRelease = minimalRelease;
                    }
                }
                if (maximalRelease != null)
                {
                    if (MaximalRelease == null)
                    {
                        MaximalRelease = maximalRelease;
                    }
                    else if (string.Compare(MaximalRelease, maximalRelease) > 0)
                    {
                        MaximalRelease = maximalRelease;
                    }
                }
            }
            else
            {
                Console.Error.WriteLine($"Invalid kingRelease {kingRelease} in definition");
            }
        }

        public void Deconstruct(out string? minimalRelease, out string? maximalRelease)
        {
            minimalRelease = MinimalRelease;
            maximalRelease = MaximalRelease;
        }
    }
}
