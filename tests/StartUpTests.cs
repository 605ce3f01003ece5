/*
 * Starts the loading scene and checks that it boots, sets a 1280 by 720 resolution and a low
 * background-loading priority, then replaces itself with the main scene.
 */
using Example;
using QuavaVex.Services.SoftwareUpdate;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartUpTests
    {
        [Fact]
        public void LoadingSceneSetsResolutionThenSwapsToTheMainScene()
        {
            World.Start(scene: Scenes.Loading);
            Assert.NotNull(World.Find("Boot"));
            Assert.Null(World.Find("Left Panel"));

            // Waits until the Boot object is gone, which marks the swap to the main scene.
            World.Until(() => World.Find("Boot") == null);

            Assert.Equal(1280, Screen.width);
            Assert.Equal(720, Screen.height);
            Assert.NotNull(World.Find("Left Panel"));
            Assert.Equal(ThreadPriority.Low, Application.backgroundLoadingPriority);
            // The loading scene's app-version check ends too, so it can't land in a later test.
            World.Until(() => SoftwareUpdateService.softwareUpdateState != UpdateState.Unknown);
        }
    }
}
