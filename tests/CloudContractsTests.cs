/*
 * Tests the contract models: LicentieNummer parsing, padding, equality and ordering; ReleaseRange
 * checks; and ReleaseBounds intersection. They also cover blockade texts, the result-set helpers
 * over JObject and exception messages. Several tests round-trip values through Json.NET to show
 * that models travel as plain strings and keep their defaults and subtypes. Each test builds its
 * own values.
 */
using System;
using System.Collections.Generic;
using King.Gateway.CloudContracts;
using King.Gateway.CloudContracts.King5Commands;
using King.Gateway.CloudContracts.Models;
using King.Gateway.CloudIntegration.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace King.Tests;

public class CloudContractsTests
{
    [Fact]
    public void LicentieNummer_travels_as_a_plain_string()
    {
        var ask = new SocketFrames.AskSignalStartupSequenceCompleted { LicentieNummer = new LicentieNummer("42") };
        var json = JsonConvert.SerializeObject(ask);
        // 42 is padded with zeros to eight digits and written as a bare string, not as an object.
        Assert.Equal("{\"LicentieNummer\":\"00000042\"}", json);
        var back = JsonConvert.DeserializeObject<SocketFrames.AskSignalStartupSequenceCompleted>(json);
        // Compared with ==, so the value read back must equal the original.
        Assert.True(back.LicentieNummer == ask.LicentieNummer);
    }

    [Fact]
    public void ReleaseRange_travels_as_its_text()
    {
        // The JSON is the quoted range text, AsText, not the bracketed ToString form.
        var json = JsonConvert.SerializeObject(new ReleaseRange("5.10-5.30"));
        Assert.Equal("\"5.10-5.30\"", json);
        Assert.Equal("5.10-5.30", JsonConvert.DeserializeObject<ReleaseRange>(json).AsText);
    }

    [Fact]
    public void An_invalid_licence_number_fails_as_the_constructor_does()
    {
        // ThrowsAny allows for Json.NET wrapping the constructor's exception; ToString includes
        // inner exceptions, so the message is found there.
        var error = Assert.ThrowsAny<Exception>(() =>
            JsonConvert.DeserializeObject<SocketFrames.AskSignalStartupSequenceCompleted>("{\"LicentieNummer\":\"4x2\"}"));
        Assert.Contains("alleen cijfers", error.ToString());
    }

    [Fact]
    public void LicentieNummer_pads_to_eight_digits()
    {
        Assert.Equal("00000123", new LicentieNummer("123").ToString());
        // Empty text is accepted and becomes eight zeros, whereas null is refused.
        Assert.Equal("00000000", new LicentieNummer("").ToString());
    }

    /// <summary>
    /// Null, nine digits and a non-digit are refused alike by the constructor, IsValid and
    /// TryParse; TryParse leaves Empty in parsed on failure.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("123456789")]
    [InlineData("4x2")]
    public void LicentieNummer_rejects_invalid_text(string text)
    {
        Assert.Throws<ArgumentException>(() => new LicentieNummer(text));
        Assert.False(LicentieNummer.IsValid(text));
        Assert.False(LicentieNummer.TryParse(text, out var parsed));
        Assert.True(parsed == LicentieNummer.Empty);
    }

    [Fact]
    public void LicentieNummer_equality()
    {
        var number = new LicentieNummer("42");
        // Equals accepts another LicentieNummer, digit text with or without padding, or an int.
        // Invalid text and "" compare unequal, even though new LicentieNummer("") is valid.
        Assert.True(number.Equals(new LicentieNummer("00000042")));
        Assert.True(number.Equals("42"));
        Assert.True(number.Equals("00000042"));
        Assert.True(number.Equals(42));
        Assert.False(number.Equals(43));
        Assert.False(number.Equals("4x2"));
        Assert.False(number.Equals(""));
        // The default struct value equals Empty.
        Assert.True(default(LicentieNummer) == LicentieNummer.Empty);
        Assert.True(number != LicentieNummer.Empty);
        Assert.False(number != new LicentieNummer("42"));
    }

    [Fact]
    public void LicentieNummer_compares_with_numbers_and_text_only()
    {
        var number = new LicentieNummer("42");
        // Ordering follows the number, so 42 sorts before 100 even though "42" sorts after "100"
        // as plain text. "0042" compares equal and 7 sorts lower.
        Assert.True(number.CompareTo(new LicentieNummer("100")) < 0);
        Assert.Equal(0, number.CompareTo("0042"));
        Assert.True(number.CompareTo("7") > 0);
        // CompareTo refuses an int, although Equals accepts one; invalid text also throws.
        Assert.Throws<ArgumentException>(() => number.CompareTo(42));
        Assert.Throws<ArgumentException>(() => number.CompareTo("4x2"));
    }

    /// <summary>
    /// A range's bounds match a release written without the point, so 5.10-5.30 holds 510 to 530,
    /// and 510 at the edge counts as inside. An open side has no limit, and an empty range holds
    /// any non-empty release. An empty release, one-digit minors such as 5.1 and a reversed range
    /// match nothing.
    /// </summary>
    [Theory]
    [InlineData("5.10-5.30", "520", true)]
    [InlineData("5.10-5.30", "510", true)]
    [InlineData("5.10-5.30", "500", false)]
    [InlineData("5.10-5.30", "540", false)]
    [InlineData("5.10-", "999", true)]
    [InlineData("5.10-", "500", false)]
    [InlineData("-5.30", "500", true)]
    [InlineData("-5.30", "540", false)]
    [InlineData("", "520", true)]
    [InlineData("", "", false)]
    [InlineData("5.10-5.30", "", false)]
    [InlineData("5.1-5.3", "520", false)]
    [InlineData("5.30-5.10", "520", false)]
    public void ReleaseRange_IsInRange(string range, string release, bool inRange)
    {
        Assert.Equal(inRange, new ReleaseRange(range).IsInRange(release));
    }

    [Fact]
    public void ReleaseRange_IsRangeValid()
    {
        // A lone dash is a range open on both sides and is valid; a version with no dash and a
        // reversed pair are not.
        Assert.True(new ReleaseRange("5.10-5.30").IsRangeValid());
        Assert.True(new ReleaseRange("-").IsRangeValid());
        Assert.True(ReleaseRange.Empty.IsRangeValid());
        Assert.False(new ReleaseRange("5.10").IsRangeValid());
        Assert.False(new ReleaseRange("5.30-5.10").IsRangeValid());
    }

    [Fact]
    public void ReleaseBounds_adopt_the_intersection_of_the_ranges()
    {
        // Each adopted range raises the minimum or lowers the maximum only when it is tighter. So
        // 510 then 520 gives 520 as the minimum, and 530 then 525 gives 525 as the maximum;
        // 5.00-5.90 changes neither.
        var bounds = new ReleaseBounds();
        bounds.Adopt(new ReleaseRange("5.10-5.30"));
        bounds.Adopt(new ReleaseRange("5.20-"));
        bounds.Adopt(new ReleaseRange("-5.25"));
        bounds.Adopt(new ReleaseRange("5.00-5.90"));
        Assert.Equal(("520", "525"), (bounds.MinimalRelease, bounds.MaximalRelease));

        // The empty range and the reversed 5.40-5.30 leave the bounds as they were.
        bounds.Adopt(ReleaseRange.Empty);
        bounds.Adopt(new ReleaseRange("5.40-5.30"));
        Assert.Equal(("520", "525"), (bounds.MinimalRelease, bounds.MaximalRelease));
    }

    /// <summary>
    /// Known codes map to fixed texts; the {0} placeholder comes back unfilled. Any other code,
    /// here 23, gives the fallback text.
    /// </summary>
    [Theory]
    [InlineData(22, "Administratie '{0}' is geblokkeerd omdat de licentie is verlopen.")]
    [InlineData(-1, "Administratie '{0}' is niet gevonden of niet toegankelijk")]
    [InlineData(-2, "Gebruiker mag niet inloggen")]
    [InlineData(-3, "Stored procedures worden momenteel geupgraded.")]
    [InlineData(-4, "De King database server is momenteel niet toegankelijk.")]
    [InlineData(-5, "De administratie is niet toegankelijk, deze moet waarschijnlijk nog geconverteerd worden.")]
    [InlineData(23, "Onbekende blokkade")]
    public void AdminBlockade_GetReason(int code, string reason)
    {
        Assert.Equal(reason, AdminBlockade.GetReason(code));
    }

    [Fact]
    public void SerializationHelpers_deserialize_by_name()
    {
        // Without a name, both helpers read the property named after the type, here Pong. An empty
        // array gives null for a single and an empty list for a list; a missing property gives
        // null for both.
        var json = JObject.Parse("{ \"Pong\": [ { \"Info\": \"a\" }, { \"Info\": \"b\" } ], \"Empty\": [] }");
        Assert.Equal("a", json.DeserializeSingle<SocketFrames.Pong>().Info);
        Assert.Null(json.DeserializeSingle<SocketFrames.Pong>("Empty"));
        Assert.Null(json.DeserializeSingle<SocketFrames.Pong>("Missing"));
        Assert.Equal(2, json.DeserializeList<SocketFrames.Pong>().Count);
        Assert.Empty(json.DeserializeList<SocketFrames.Pong>("Empty"));
        Assert.Null(json.DeserializeList<SocketFrames.Pong>("Missing"));
    }

    [Fact]
    public void SerializationHelpers_check_the_result_sets()
    {
        // __HEAD.types holds the set names found. CheckResultNameSets returns null only when the
        // expected list matches them, and otherwise returns a message listing both.
        var json = JObject.Parse("{ \"__HEAD\": { \"types\": [ \"A\", \"B\" ] }, \"__TAIL\": { \"numofsetnames\": 2, \"numofsets\": 1 } }");
        Assert.Null(SerializationHelpers.CheckResultNameSets(new[] { "A", "B" }, json));
        Assert.Equal("Resultset name set doesn't match. Expected [A] Found [A,B]", SerializationHelpers.CheckResultNameSets(new[] { "A" }, json));
        Assert.Equal("Resultset name set doesn't match. Expected [A,B,C] Found [A,B]", SerializationHelpers.CheckResultNameSets(new[] { "A", "B", "C" }, json));
        // numofsets must equal numofsetnames: 1 against 2 gives this message, and setting
        // numofsets to 2 clears it.
        Assert.Equal("Unexpected number of resultsets, expected 2, found 1", SerializationHelpers.CheckNumOfResultSets(json));
        json["__TAIL"]["numofsets"] = 2;
        Assert.Null(SerializationHelpers.CheckNumOfResultSets(json));
    }

    [Fact]
    public void SybaseException_texts_carry_the_engine_errors()
    {
        // Message joins the prefix with each engine error's text, native error, SQL state and
        // source; ToString with an admin code puts that code in front.
        var exception = new SybaseException("Query failed. ");
        exception.Errors.Add(new SybaseException.SaError { Message = "Table not found", NativeError = -141, SqlState = "42W33", Source = "SQL Anywhere" });
        const string errors = "Query failed. Table not found, NativeError -141, SqlState 42W33, Source SQL Anywhere";
        Assert.Equal(errors, exception.Message);
        Assert.Equal("Error in admin: QSysteem, Errors: " + errors, exception.ToString("QSysteem"));

        // The joined message and the inner exception's message survive a JSON round trip.
        var remote = JsonConvert.DeserializeObject<SybaseException>(JsonConvert.SerializeObject(new SybaseException("Query failed. ", new InvalidOperationException("inner")) { Errors = { exception.Errors[0] } }));
        Assert.Equal((errors, "inner"), (remote.Message, remote.InnerException?.Message));

        // Each subclass puts the given name into its own fixed text.
        Assert.Equal("Can't connect to the database with name: A1", new KingDatabaseServerInaccessableException().ToString("A1"));
        Assert.Equal("Can't login with the PrilaRio user for admin: A1", new KingDatabaseServerInvalidLoginException().ToString("A1"));
        Assert.Equal("The A1 database is probably updating to a newer version.", new KingDatabaseServerTooManyConnectionsException().ToString("A1"));
    }

    [Fact]
    public void Wire_defaults_and_task_progress_types_survive_json()
    {
        // An empty object leaves IsOnline true, UpdateStrategy 1 and AutomaticUpdate true.
        Assert.True(JsonConvert.DeserializeObject<PingReply>("{}").IsOnline);
        var version = JsonConvert.DeserializeObject<SocketFrames.AnswerForProxyVersion>("{}");
        Assert.Equal((1, true), (version.UpdateStrategy, version.AutomaticUpdate));

        var id = Guid.NewGuid();
        // The value is declared as ProxyTaskProgress but comes back as KingJobProgress with both
        // fields, so the subtype survives the round trip.
        var pong = new SocketFrames.Pong { TaskStatusses = new Dictionary<Guid, ProxyTaskProgress> { [id] = new TaskFrames.KingJobProgress("job") { ProgramRunned = "king.exe" } } };
        var back = JsonConvert.DeserializeObject<SocketFrames.Pong>(JsonConvert.SerializeObject(pong));
        var progress = Assert.IsType<TaskFrames.KingJobProgress>(back.TaskStatusses[id]);
        Assert.Equal(("job", "king.exe"), (progress.TaskTypeName, progress.ProgramRunned));
    }

    [Fact]
    public void FetchParametersFromStoredProcedureReply_ToString()
    {
        // The Succes flag chooses between the success text and the failure text with the message
        // and native error.
        Assert.Equal("Stored proc sp_a parameters succesfull fetched", new FetchParametersFromStoredProcedureReply { Name = "sp_a", Succes = true }.ToString());
        Assert.Equal("Fetching parameters for sp_a failed no access NativeError -1", new FetchParametersFromStoredProcedureReply { Name = "sp_a", ExceptionMessage = "no access", NativeError = -1 }.ToString());
    }

    [Fact]
    public void ProxyStoredProcParam_registry_and_rights_need_an_undefined_role()
    {
        // IsKing5Registry matches p:king5Registry and not p:rights. IsKing5Rights holds for
        // p:rights only while Role is NotDefined; a Role cast from 1 makes it false.
        Assert.True(new ProxyStoredProcParam { Name = "p:king5Registry" }.IsKing5Registry());
        Assert.False(new ProxyStoredProcParam { Name = "p:rights" }.IsKing5Registry());
        Assert.True(new ProxyStoredProcParam { Name = "p:rights" }.IsKing5Rights());
        Assert.False(new ProxyStoredProcParam { Name = "p:rights", Role = (ParameterRole)1 }.IsKing5Rights());
    }
}
