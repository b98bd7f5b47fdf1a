// Tests of the game's services: HttpManager against the server stand-in, FileUtils and the
// player's saves through PlayfabManager and the cloud stand-in, the ranking panel.
namespace Game.Tests;

using System;
using System.IO;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public class ServicesTests : IDisposable
{
    public ServicesTests()
    {
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void QrCodeDemoReadsBackTheLinkItDrew()
    {
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            new GameObject("qr").AddComponent<GenerateQRCode>();
            EngineLoop.Step();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Equal("http://www.baidu.com", log.ToString().Trim());
    }
}
