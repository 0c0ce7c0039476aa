// Example: the CloudContracts models. Arguments: a licence number, a release range and a release,
// e.g. 42 5.10-5.30 520.
using System;
using King.Gateway.CloudContracts;
using King.Gateway.CloudContracts.Models;
using Newtonsoft.Json;

// Exits with 2 on a wrong argument count, apart from the 1 used below for an invalid licence
// number.
if (args.Length != 3)
{
    Console.Error.WriteLine("Usage: <licence number> <release range> <release>, e.g. 42 5.10-5.30 520");
    return 2;
}

LicentieNummer licentieNummer;
// The constructor throws ArgumentException for text it refuses; the tests show null, nine digits
// and "4x2" as examples.
try
{
    licentieNummer = new LicentieNummer(args[0]);
}
catch (ArgumentException exception)
{
    Console.WriteLine(exception.Message);
    return 1;
}
Console.WriteLine($"LicentieNummer: {licentieNummer}");

var ask = new SocketFrames.AskSignalStartupSequenceCompleted { LicentieNummer = licentieNummer };
// The tests show the number written as an eight-digit string, so 42 becomes "00000042".
var json = JsonConvert.SerializeObject(ask);
Console.WriteLine($"As JSON: {json}");
Console.WriteLine($"Read back: {JsonConvert.DeserializeObject<SocketFrames.AskSignalStartupSequenceCompleted>(json).LicentieNummer}");

var range = new ReleaseRange(args[1]);
// For the range 5.10-5.30, release 520 is inside and 540 is not, per the tests.
Console.WriteLine($"Release {args[2]} in {range}: {range.IsInRange(args[2])}");
var (success, minimalRelease, maximalRelease) = range.ParseTags();
Console.WriteLine($"Bounds: valid {success}, from {minimalRelease ?? "-"}, to {maximalRelease ?? "-"}");

var bounds = new ReleaseBounds();
// Adopting narrows the bounds to the range's limits; later Adopt calls could narrow them further.
bounds.Adopt(range);
Console.WriteLine($"ReleaseBounds: minimal {bounds.MinimalRelease ?? "-"}, maximal {bounds.MaximalRelease ?? "-"}");
return 0;
