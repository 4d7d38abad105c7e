/*
 * Drives the Process mode manager through Transit, LoadManager, the Push and Popd stack and
 * ModeAndStackClear. It checks which manager objects are active, cloned or destroyed after each
 * step. Title is registered as a template that a transit clones, while Option and Init are
 * managers that are switched active. Settled waits for a mode to be current with no transit
 * running and input back on.
 */
using Qualalin.Game;
using Qualalin.Lib;
using UnityEngine;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>Process finds managers by name, transits, loads over, stacks and clears modes.</summary>
    public class ModeTests : HostTest
    {
        /// <summary>
        /// True once NowMode equals mode, no transit is running and Joycon is enabled again.
        /// </summary>
        static bool Settled(Process.Mode mode) { return Until(() => Proc.NowMode == mode && !Proc.isTransit && Joycon.enabled, 300); }

        [Fact]
        public void TransitClonesTemplatesReusesSetActiveManagersAndLoadsOver()
        {
            StartWorld();
            var title = Template<ManagerBase>(Process.Mode.Title);
            title.TransitFlag = false;
            var option = Target(Process.Mode.Option);

            Proc.Transit(Process.Mode.Title);
            Assert.True(Settled(Process.Mode.Title));
            // The clone is named TitleMgr and is an active object separate from the template.
            var clone = GameObject.Find("TitleMgr");
            Assert.True(clone != null && clone != title.gameObject && clone.activeSelf);
            // On this first transit lastMode still holds Max.
            Assert.Equal((Process.Mode.Title, Process.Mode.Max), (Process.thisMode, Process.lastMode));

            // Loading only stacks the mode over the running one.
            Proc.LoadManager(Process.Mode.Option);
            Assert.True(Settled(Process.Mode.Option));
            Assert.True(option.gameObject.activeSelf && clone.activeSelf);
            // thisMode stays Title while NowMode reports the stacked Option.
            Assert.Equal(Process.Mode.Title, Process.thisMode);

            // A transit ends every stacked mode: clones are destroyed, set-active managers hidden and kept for reuse.
            Proc.Transit(Process.Mode.Option);
            // The Unity null check turns true once the clone has been destroyed.
            Assert.True(Until(() => clone == null && !Proc.isTransit, 300));
            Assert.True(option.gameObject.activeSelf);
            Assert.Equal((Process.Mode.Option, Process.Mode.Title), (Process.thisMode, Process.lastMode));

            Proc.Transit(Process.Mode.Title);
            Assert.True(Settled(Process.Mode.Title));
            Assert.False(option.gameObject.activeSelf);
            // Returning to Title creates a new clone from the template.
            Assert.NotNull(GameObject.Find("TitleMgr"));
            Assert.Equal((Process.Mode.Title, Process.Mode.Option), (Process.thisMode, Process.lastMode));
        }

        [Fact]
        public void TheSameModeAMissingManagerAndMaxAndTheStackRules()
        {
            StartWorld();
            var title = Template<ManagerBase>(Process.Mode.Title);
            title.TransitFlag = false;
            var init = Target(Process.Mode.Init);
            var option = Target(Process.Mode.Option);

            // Max (or anything above) falls back to Init.
            Proc.Transit(Process.Mode.Max);
            Assert.True(Settled(Process.Mode.Init));
            Assert.True(init.gameObject.activeSelf);

            // The same mode again changes nothing.
            Proc.Transit(Process.Mode.Init);
            Assert.True(Settled(Process.Mode.Init));
            Assert.True(init.gameObject.activeSelf);
            // lastMode still holds Max because transiting to the current mode changed nothing.
            Assert.Equal(Process.Mode.Max, Process.lastMode);

            // A mode with no manager in the lists or the bundles: nothing comes up, the mode stays and input comes back.
            Proc.Transit(Process.Mode.Name);
            Assert.True(Until(() => !Proc.isTransit && Joycon.enabled, 300));
            Assert.Null(GameObject.Find("NameMgr"));
            // The missing manager leaves thisMode at Init.
            Assert.Equal(Process.Mode.Init, Process.thisMode);

            // Each lookup finds only its own kind of manager and returns null for the other kind.
            Assert.Same(option, Proc.GetSetActiveMgr(Process.Mode.Option));
            Assert.Same(title, Proc.GetInstantiateMgr(Process.Mode.Title));
            Assert.Null(Proc.GetSetActiveMgr(Process.Mode.Title));
            Assert.Null(Proc.GetInstantiateMgr(Process.Mode.Option));

            Process.Push(Process.Mode.Title);
            Process.Push(Process.Mode.Option);
            Assert.Equal(Process.Mode.Option, Process.Popd());
            Assert.Equal(Process.Mode.Title, Process.Popd());
            // A third pop, after the two pushed modes, yields Init.
            Assert.Equal(Process.Mode.Init, Process.Popd());
            Process.Push(Process.Mode.Title);
            Proc.LoadManager(Process.Mode.Option);
            Assert.True(Settled(Process.Mode.Option));
            Proc.ModeAndStackClear();
            Assert.Equal(Process.Mode.Init, Proc.NowMode);
            // Clearing drops the stacked Option and sets the mode to Init, and the next pop gives
            // Init as well.
            Assert.Equal(Process.Mode.Init, Process.Popd());
        }
    }
}
