using System;
using King.Gateway.CloudContracts;
using King.Gateway.CloudContracts.Models;
using Newtonsoft.Json;
using Xunit;

namespace King.Tests;

public class CloudContractsTests
{
    [Fact]
    public void LicentieNummer_travels_as_a_plain_string()
    {
        var ask = new SocketFrames.AskSignalStartupSequenceCompleted { LicentieNummer = new LicentieNummer("42") };
        var json = JsonConvert.SerializeObject(ask);
        Assert.Equal("{\"LicentieNummer\":\"00000042\"}", json);
        var back = JsonConvert.DeserializeObject<SocketFrames.AskSignalStartupSequenceCompleted>(json);
        Assert.True(back.LicentieNummer == ask.LicentieNummer);
    }

    [Fact]
    public void ReleaseRange_travels_as_its_text()
    {
        var json = JsonConvert.SerializeObject(new ReleaseRange("5.10-5.30"));
        Assert.Equal("\"5.10-5.30\"", json);
        Assert.Equal("5.10-5.30", JsonConvert.DeserializeObject<ReleaseRange>(json).AsText);
    }

    [Fact]
    public void An_invalid_licence_number_fails_as_the_constructor_does()
    {
        var error = Assert.ThrowsAny<Exception>(() =>
            JsonConvert.DeserializeObject<SocketFrames.AskSignalStartupSequenceCompleted>("{\"LicentieNummer\":\"4x2\"}"));
        Assert.Contains("alleen cijfers", error.ToString());
    }
}
