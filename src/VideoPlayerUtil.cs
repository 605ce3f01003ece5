/*
 * Plays and pauses its assigned VideoPlayer; Awake stores the last awakened instance in the static
 * field.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoPlayerUtil : MonoBehaviour
{
    public static VideoPlayerUtil instance;

    public VideoPlayer videoPlayer;

    private void Awake()
    {
        instance = this;
    }

    public void VideoPlay()
    {
        videoPlayer.Play();
    }

    public void VideoPause()
    {
        videoPlayer.Pause();
    }
}
