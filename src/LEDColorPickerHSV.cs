/*
 * A circular HSV colour picker. The pointer's angle around the frame centre sets the hue, its
 * clamped distance from the centre sets the saturation, and a slider sets the value. PickColor
 * turns the pointer position into a colour and moves the picker marker there.
 * SetColorAndPickerPositionFromHSV does the reverse from a Color whose r, g and b hold hue,
 * saturation and value. The distance limits are recomputed from the RectTransform size times the
 * parent canvas scale, so they follow canvas scaling. Picking subscribes this instance to the
 * render-to-texture camera, and ending a drag, pointer up, disable or destroy releases it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LEDColorPickerHSV : MonoBehaviour
{
    //Variables
    public Color colorRGB;
    public ColorStyleNames defaultColor;
    public Vector2 direction;
    public float distanceFromCenter, distanceClamped;
    public float maxDistanceCompensationPercentage;
    public float minDistanceCompensationPercentage;
    public float maximumDistance, minimumDistance;
    public float angle;
    public float saturationNormalized;
    public Vector2 coordinates;
    public Vector2 finalScale;
    private Vector2 sizeDelta;
    private Canvas canvas;
    private Vector2 canvasScale;

    public GameObject pickerObj, frame;
    public Slider brightnessSlider;
    public float brightnessValue;

    private void Awake()
    {
        // sizeDelta is cached only here, so resizing the RectTransform later is not picked up.
        // Canvas scale, in contrast, is re-read on every pick.
        sizeDelta = GetComponent<RectTransform>().sizeDelta;
        canvas = GetComponentInParent<Canvas>();
        canvasScale = new Vector2(canvas.transform.localScale.x, canvas.transform.localScale.y);
        finalScale = new Vector2((sizeDelta.x * canvasScale.x), (sizeDelta.y * canvasScale.y));
        //Distance Comp
        maximumDistance = finalScale.x * maxDistanceCompensationPercentage;
        // Example: with sizeDelta.x 200, canvas scale 1, a max percentage of 0.5 and a min of 0.1,
        // the usable ring spans 20 to 100 units.
        minimumDistance = finalScale.x * minDistanceCompensationPercentage;
    }

    public void OnEndDrag()
    {
        RTT3DCameraUtil.DisableRTT3DCamera(GetInstanceID());
    }

    public void OnPointerUp()
    {
        RTT3DCameraUtil.DisableRTT3DCamera(GetInstanceID());
    }

    public void PickColor()
    {
        //Coordinates
        direction = (Vector2)Input.mousePosition - (Vector2)frame.transform.position;
        // The Euclidean length of the pointer offset, the same value as direction.magnitude.
        distanceFromCenter = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
        //Angle
        angle = Mathf.Atan2(direction.x, direction.y) * 180 / Mathf.PI;
        // Atan2 returns -180..180, so negatives are shifted into 0..360; exactly 0 becomes 360, the same hue.
        angle = angle > 0 ? angle : angle + 360;
        //Compensate Distance
        CalculateMinAndMaxDistance();
        // The clamp keeps the marker inside the ring. Example: a pointer 150 units out with a
        // maximum of 100 becomes 100, which gives saturation 1.
        distanceClamped = Mathf.Clamp(distanceFromCenter, minimumDistance, maximumDistance);
        CalculateSaturation();

        //Brightness Slider
        CalculateBrightnessValue(brightnessSlider.value);
        colorRGB = Color.HSVToRGB(angle / 360f, saturationNormalized, brightnessValue);

        // The inverse of the angle step above. Atan2 was given (x, y), so 0 degrees points
        // straight up and angles grow clockwise; x therefore uses Sin and y uses Cos. At 90
        // degrees the marker sits distanceClamped units to the right of the centre.
        coordinates = new Vector2(frame.transform.position.x + distanceClamped * Mathf.Sin(Mathf.Deg2Rad * angle), frame.transform.position.y + distanceClamped * Mathf.Cos(Mathf.Deg2Rad * angle));
        pickerObj.transform.position = coordinates;
        // Subscribing is keyed by instance ID and ignores repeats, so dragging many times still
        // counts as one subscriber.
        RTT3DCameraUtil.EnableRTT3DCamera(GetInstanceID());
    }

    public void CalculateBrightnessValue(float value)
    {
        // Normalises by the slider's maximum. Example: a value of 50 with maxValue 100 gives a
        // brightness of 0.5.
        brightnessValue = value / brightnessSlider.maxValue;
    }

    public void SetSliderBrightness(float value)
    {
        brightnessSlider.value = value;
    }

    public void OnBrightnessSliderChanged()
    {
        CalculateBrightnessValue(brightnessSlider.value);
        // Keeps hue and saturation of the picker and replaces only value; black holds neither.
        colorRGB = Color.HSVToRGB(angle / 360f, saturationNormalized, brightnessValue);
        // Does not subscribe. It only asks for a single rendered frame, which RTT3DCameraUtil
        // throttles.
        StartCoroutine(RTT3DCameraUtil.Render1Frame());
    }

    private void CalculateMinAndMaxDistance()
    {
        canvasScale = new Vector2(canvas.transform.localScale.x, canvas.transform.localScale.y);
        finalScale = new Vector2((sizeDelta.x * canvasScale.x), (sizeDelta.y * canvasScale.y));
        maximumDistance = finalScale.x * maxDistanceCompensationPercentage;
        minimumDistance = finalScale.x * minDistanceCompensationPercentage;
    }

    public void SetColorAndPickerPositionFromHSV(Color HSVColor)
    {
        angle = HSVColor.r * 360f;

        // A zero maximum is taken to mean the cached size and canvas are not set yet, so Awake is
        // run to fill them before they are used.
        if (maximumDistance == 0)
        {
            Awake();
        }

        //Compensate Distance
        CalculateMinAndMaxDistance();
        // The inverse of CalculateSaturation. Example: saturation 0.5 in a 20..100 ring gives a
        // distance of 60.
        distanceFromCenter = (HSVColor.g * (maximumDistance - minimumDistance)) + minimumDistance;
        distanceClamped = Mathf.Clamp(distanceFromCenter, minimumDistance, maximumDistance);
        CalculateSaturation();

        coordinates = new Vector2(frame.transform.position.x + distanceClamped * Mathf.Sin(Mathf.Deg2Rad * angle), frame.transform.position.y + distanceClamped * Mathf.Cos(Mathf.Deg2Rad * angle));
        pickerObj.transform.position = coordinates;
        // Built straight from the given HSV values rather than from the recomputed angle and
        // clamped saturation.
        colorRGB = Color.HSVToRGB(HSVColor.r, HSVColor.g, HSVColor.b);

        SetSliderBrightness(HSVColor.b);

        //Send frame to texture
        RTT3DCameraUtil.instance.HandleRender1Frame();
    }

    public void CalculateSaturation()
    {
        // Linear map of the clamped distance: the minimum gives 0 and the maximum gives 1.
        // Example: 60 in a 20..100 ring gives 0.5.
        saturationNormalized = (distanceClamped - minimumDistance) / (maximumDistance - minimumDistance);
    }

    private void OnDisable()
    {
        // Releases this picker's subscription so the camera can turn off once no other subscriber
        // holds it.
        RTT3DCameraUtil.DisableRTT3DCamera(GetInstanceID());
    }

    private void OnDestroy()
    {
        RTT3DCameraUtil.DisableRTT3DCamera(GetInstanceID());
    }
}
