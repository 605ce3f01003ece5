using StandIn;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

namespace Tests
{
    public class GraphAndFocusTests
    {
        [Fact]
        public void TrainerGraphsScrollRecordedDataAndAppendLiveValuesEachStep()
        {
            World.Start();
            World.Plug("invicta");
            World.Type("click Pedal Button", "click Trainer Tab");
            BrakeTrainerDataHandler recorded = World.Get<BrakeTrainerDataHandler>("Recorded Graph");
            BrakeTrainerDataHandler live = World.Get<BrakeTrainerDataHandler>("Live Graph");
            LineRenderer recordedLine = World.Get<LineRenderer>("Recorded Graph");

            Player.Frames(3);

            // After three frames playIndex is 3 and the 300-point window starts at index 2. So
            // point 10 shows trainerData[12], at height -50 plus 100 times that value.
            Assert.Equal(300, recordedLine.positionCount);
            Assert.Equal(recorded.trainerData.GetRange(2, 300), recorded.shownData);
            Assert.Equal(3, recorded.playIndex);
            Assert.Equal(new Vector3(-140f, -50f + 100f * recorded.trainerData[12], 0f), recordedLine.GetPosition(10));
            // Half the points: 149 values, the 3 new ones after 146 of the starting zeros.
            Assert.Equal(149, live.shownData.Count);
            Assert.Equal(146, live.shownData.FindIndex(value => value != 0f));
            Assert.All(live.shownData.GetRange(146, 3), value => Assert.InRange(value, 0.49f, 0.51f));

            // Starting at 600, one frame shows the window 600..899 and wraps playIndex to 0. The
            // next frame shows the window from index 0.
            recorded.playIndex = 600;
            Player.Frame();
            Assert.Equal(recorded.trainerData.GetRange(600, 300), recorded.shownData);
            Assert.Equal(0, recorded.playIndex);
            Player.Frame();
            Assert.Equal(recorded.trainerData.GetRange(0, 300), recorded.shownData);
            World.Type("click Replay");
            Assert.Equal(0, recorded.playIndex);
            // Two more frames pushed the live values two places left. The first non-zero value
            // moved from 146 to 144 while the count stayed 149.
            Assert.Equal(149, live.shownData.Count);
            Assert.Equal(144, live.shownData.FindIndex(value => value != 0f));

            GraphHandler graph = World.Get<GraphHandler>("Recorded Graph");
            Vector3 last = recordedLine.GetPosition(299);
            // Indexes 300 and -1 fall outside 0..299, so they return false and leave point 299 as
            // it was. Index 299 with 1 gives y = -50 + 100 × 1 = 50.
            Assert.False(graph.SetGraphPositionFromNormalizedValue(300, 1f));
            Assert.False(graph.SetGraphPositionFromNormalizedValue(-1, 1f));
            Assert.Equal(last, recordedLine.GetPosition(299));
            Assert.True(graph.SetGraphPositionFromNormalizedValue(299, 1f));
            Assert.Equal(50f, recordedLine.GetPosition(299).y);
        }

        [Fact]
        public void FocusLossLowersFrameRateHidesModelPausesVideoAndShowsFade()
        {
            World.Start();
            VideoPlayer video = World.Get<VideoPlayer>("Background Video");
            GameObject model = World.Get<GraphicsOptimization>("Graphics Optimization").objectsToDisable[0];
            video.Play();
            Assert.Null(World.Find("Inactive Fade"));

            World.Type("focus false");
            Assert.Equal(15, Application.targetFrameRate);
            Assert.False(model.activeSelf);
            Assert.False(video.isPlaying);
            Assert.NotNull(World.Find("Inactive Fade"));

            World.Type("focus true");
            Assert.Equal(60, Application.targetFrameRate);
            Assert.True(model.activeSelf);
            Assert.True(video.isPlaying);
            Assert.Null(World.Find("Inactive Fade"));
        }

        [Fact]
        public void RttCamerasStayOnWhileSubscribedAndRenderOneFrame()
        {
            World.Start();
            RTT3DCameraUtil rtt = World.Get<RTT3DCameraUtil>("RTT Camera Util");
            Assert.NotNull(World.Find("RTT Layer"));
            Assert.False(CamerasOn());
            try
            {
                // -101 is enabled twice, yet a single Disable of it is enough once -102 is also
                // gone. Callers are therefore counted by id, not by calls.
                RTT3DCameraUtil.EnableRTT3DCamera(-101);
                RTT3DCameraUtil.EnableRTT3DCamera(-101);
                RTT3DCameraUtil.EnableRTT3DCamera(-102);
                Assert.True(CamerasOn());
                RTT3DCameraUtil.DisableRTT3DCamera(-101);
                Assert.True(CamerasOn());
                RTT3DCameraUtil.DisableRTT3DCamera(-102);
                Assert.Null(World.Find("RTT Camera"));
                Assert.Null(World.Find("RTT Effects"));

                // A one-frame render keeps the cameras through the next frame and removes them
                // after the second.
                rtt.HandleRender1Frame();
                Assert.True(CamerasOn());
                Player.Frame();
                Assert.True(CamerasOn());
                Player.Frame();
                Assert.Null(World.Find("RTT Camera"));
                Assert.Null(World.Find("RTT Effects"));

                rtt.HandleRender1Frame();
                // While an id is still enabled, the cameras outlast the one-frame render.
                RTT3DCameraUtil.EnableRTT3DCamera(-103);
                Player.Frames(2);
                Assert.True(CamerasOn());
            }
            finally
            {
                // These ids are held by the static RTT3DCameraUtil calls, so they are cleared even
                // when an assertion fails.
                RTT3DCameraUtil.DisableRTT3DCamera(-101);
                RTT3DCameraUtil.DisableRTT3DCamera(-102);
                RTT3DCameraUtil.DisableRTT3DCamera(-103);
            }
        }

        private static bool CamerasOn()
        {
            return World.Find("RTT Camera") != null && World.Find("RTT Effects") != null;
        }
    }
}
