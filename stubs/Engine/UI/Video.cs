// Stand-in for Unity's UnityEngine.Video.VideoPlayer: only whether it plays.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets the flag here; Unity's VideoPlayer also prepares and renders the clip.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        protected internal override string Describe()
        {
            return "VideoPlayer playing=" + StandIn.UiCommands.Flag(isPlaying);
        }
    }
}
