/*
 * Fades the alpha of one UI Image over fadeTime seconds, either up from transparent or down from
 * opaque. Start sets the starting alpha, then Update runs the per-frame step for the chosen
 * direction while fadeActive is true. The step that finishes the fade disables this component and
 * can also destroy the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeUpImage : MonoBehaviour
{
    public float fadeTime;
    /// <summary>
    /// Seconds elapsed into the fade. It counts up from 0 for a fade-in and down from fadeTime for
    /// a fade-out, and it keeps its value while the fade is paused.
    /// </summary>
    float fadeTimeCurrent;
    public Image imageToFade;
    public FadeType fadeType;
    public bool destroyOnFinish;
    [SerializeField] private bool fadeActive = true;

    void Start()
    {
        if(fadeType == FadeType.FadeOut)
        {
            imageToFade.color = new Color(imageToFade.color.r, imageToFade.color.g, imageToFade.color.b, 1);
            fadeTimeCurrent = fadeTime;
        } else
        {
            imageToFade.color = new Color(imageToFade.color.r, imageToFade.color.g, imageToFade.color.b, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!fadeActive)
        {
            return;
        }
        if(fadeType == FadeType.FadeIn )
        {
            FadeInUpdate();
        } else
        {
            FadeOutUpdate();
        }
    }


    void FadeInUpdate()
    {
        // With fadeTime 2 and 0.5 s frames, alpha goes 0.25, 0.5, 0.75, 1, and the next frame
        // lands in the else branch. A fadeTime of 0 finishes on the first frame without dividing.
        if(fadeTimeCurrent < fadeTime)
        {
            fadeTimeCurrent = fadeTimeCurrent + Time.deltaTime;
            float alpha = (fadeTimeCurrent/fadeTime);
            imageToFade.color = new Color(imageToFade.color.r, imageToFade.color.g, imageToFade.color.b, alpha);
        }else
        {
            imageToFade.color = new Color(imageToFade.color.r, imageToFade.color.g, imageToFade.color.b, 1);
            if(destroyOnFinish)
            {
                Destroy(this.gameObject);
            }
            this.enabled = false;
        }
    }

    void FadeOutUpdate()
    {
        if(fadeTimeCurrent > 0)
        {
            fadeTimeCurrent = fadeTimeCurrent - Time.deltaTime;
            float alpha = (fadeTimeCurrent/fadeTime);
            imageToFade.color = new Color(imageToFade.color.r, imageToFade.color.g, imageToFade.color.b, alpha);
        }else
        {
            imageToFade.color = new Color(imageToFade.color.r, imageToFade.color.g, imageToFade.color.b, 0);
            // Unlike the fade-in, the fade-out also turns the Image component off.
            imageToFade.enabled = false;
            if(destroyOnFinish)
            {
                Destroy(this.gameObject);
            }
            this.enabled = false;
        }
    }

    public void SetFadeState(bool state)
    {
        fadeActive = state; 
    }
}
