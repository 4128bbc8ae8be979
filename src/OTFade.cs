/*
 * Fades in every Image under the object, inactive ones included, from transparent up to each
 * image's own starting alpha over duration seconds. Start records each original alpha and sets it
 * to zero, then Update scales it by elapsed time divided by duration, capped at 1. FadeIn adds the
 * component and sets duration, which Update reads from the first frame on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OTFade : MonoBehaviour
{
    List<Image> listSprites = new List<Image>();


    float percentAlpha;

    public float duration;
    float currentTime;
    List<float> listAlpha = new List<float>();
    void Start()
    {
        GetComponentsInChildren<Image>(true, listSprites);

        percentAlpha = 0;
        currentTime = 0;
        for (int i = 0; i < listSprites.Count; i++)
        {
            listAlpha.Add(listSprites[i].color.a);
            Color temp = listSprites[i].color;
            temp.a = percentAlpha * listAlpha[i];
            listSprites[i].color = temp;
        }
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        // Example: with duration 0.5, after 0.25 seconds each image is at half its original alpha,
        // and from 0.5 seconds on it stays at full.
        percentAlpha = Mathf.Min(currentTime/duration, 1);

        for (int i = 0; i < listSprites.Count; i++)
        {
            Color temp = listSprites[i].color;
            temp.a = percentAlpha * listAlpha[i];
            listSprites[i].color = temp;
        }
    }

    public static void FadeIn(float duration, GameObject obj)
    {
        OTFade fadeLogic = obj.AddComponent<OTFade>();
        fadeLogic.duration = duration;
    }
}
