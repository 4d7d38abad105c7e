using System.Collections.Generic;
using Qualalin.PS4.ShareControl;
using UnityEngine;
using Xunit;

namespace Qualalin.Tests.PS4
{
    public class ShareControlTests : HostTest
    {
        [Fact]
        public void CallsReachTheNativeLibraryAndOnlyFailuresAreLogged()
        {
            var log = new List<string>();
            Application.logMessageReceived += (c, s, t) => log.Add(c);

            LiveStreaming.Disable();
            Assert.Equal(new[] { "DisableStreaming returns 80020001" }, log);

            log.Clear();
            LiveStreaming.Initialize();
            LiveStreaming.Enable();
            ScreenShot.Initialize(Application.persistentDataPath + "/shot.png");
            ScreenShot.Disable();
            SharePlay.Initialize(SharePlay.ProhibitionMode.ControlAndScreen);
            Assert.Empty(log);

            SharePlay.SetMode((SharePlay.ProhibitionMode)3);
            Assert.Single(log);
        }
    }
}
