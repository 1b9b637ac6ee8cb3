/*
 * Shows a one-line hint built from a slash-separated string mixing words and key names, and hides
 * it after a delay. Awake takes the four children in order (background, first text, key image,
 * second text), publishes itself as Instance and hides everything. ShowHint clears any earlier
 * hint, fills the pieces and starts HideAfter, which restarts itself at each frame end and sums
 * frame time into the shared clock until the delay passes; pausing freezes that sum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomHint : MonoBehaviour, IGameLifecycle
{
    public static CustomHint Instance;
    /// <summary>
    /// Icons returned by GetSprite for the exact lowercase names w, a, s, d, e, lmb, rmb, space,
    /// shift and ctrl.
    /// </summary>
    public Sprite key_W, key_A, key_S, key_D, key_E, key_LMB, key_RMB, key_SPACE, key_SHIFT, key_CTRL;

    LayoutElement element;
    GameObject background, text1, image, text2;
    Text t1, t2;
    Image img;
    
    float clock;
    private bool paused;


    void Awake()
    {
        Instance = this;
        background = transform.GetChild(0).gameObject;
        text1 = transform.GetChild(1).gameObject;
        image = transform.GetChild(2).gameObject;
        text2 = transform.GetChild(3).gameObject;

        t1 = text1.GetComponentInChildren<Text>();
        img = image.GetComponentInChildren<Image>();
        t2 = text2.GetComponentInChildren<Text>();

        element = image.GetComponent<LayoutElement>(); //save reference to LayoutElement, which contains preferred width to resize image

        HideHint();
    }
    public void ShowHint(string hint)
    {
        // Hides an earlier hint, its hide loop and countdown, before this one starts its own.
        HideHint();
        // For "Press/e/to open", "Press" fills the first text, e shows key_E at width 32 and "to
        // open" fills the second text. There is one image, so with several keys the last one wins,
        // and later words overwrite the second text.
        string[] words = hint.Split('/');
        foreach (string s in words)
        {            
            background.SetActive(true);
            if (IsKey(s))
            {
                img.sprite = GetSprite(s);
                image.SetActive(true);
            }
            else
            {
                // Compares by value, so a later word equal to the first also lands in the first
                // text.
                if (s == words[0]) //if it's the first text element, fill t1
                {
                    t1.text = s;
                    text1.SetActive(true);
                }
                else
                {
                    t2.text = s;
                    text2.SetActive(true);
                }
            }

        }
        // The one-argument form hides after five seconds.
        StartCoroutine(HideAfter(5f));
    }

    public void ShowHint(string hint, float time)
    {
        HideHint();
        string[] words = hint.Split('/');
        foreach (string s in words)
        {
            background.SetActive(true);
            if (IsKey(s))
            {
                img.sprite = GetSprite(s);
                image.SetActive(true);
            }
            else
            {
                if (s == words[0]) //if it's the first text element, fill t1
                {
                    t1.text = s;
                    text1.SetActive(true);
                }
                else
                {
                    t2.text = s;
                    text2.SetActive(true);
                }
            }

        }
        StartCoroutine(HideAfter(time));
    }

    /// <summary>
    /// Each call waits for the end of the frame, adds that frame's time unless paused, and either
    /// schedules another call or hides the hint; the clock lives in a field, so HideHint's reset
    /// restarts the count.
    /// </summary>
    IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForEndOfFrame();
        if(!paused) clock += Time.deltaTime;
        if (clock < seconds)
        {
            StartCoroutine(HideAfter(seconds));
        }
        else
        {
            HideHint();
            clock = 0;
            StopAllCoroutines();
        }
    }


    Sprite GetSprite(string s)
    {
        switch (s)
        {
            case "w":
                // Single keys and mouse buttons take a 32-wide slot; space, shift and ctrl get 64.
                element.preferredWidth = 32;
                return key_W;            
            case "a":
                element.preferredWidth = 32;
                return key_A;
            case "s":
                element.preferredWidth = 32;
                return key_S;
            case "d":
                element.preferredWidth = 32;
                return key_D;
            case "e":
                element.preferredWidth = 32;
                return key_E;
            case "lmb":
                element.preferredWidth = 32;
                return key_LMB;
            case "rmb":
                element.preferredWidth = 32;
                return key_RMB;
            case "space":
                element.preferredWidth = 64;
                return key_SPACE;
            case "shift":
                element.preferredWidth = 64;
                return key_SHIFT;
            case "ctrl":
                element.preferredWidth = 64;
                return key_CTRL;
        }
        return new Sprite();
    }

    bool IsKey(string s)
    {
        switch (s)
        {
            case "w":
            case "a":
            case "s":
            case "d":
            case "e":
            case "lmb":
            case "rmb":
            case "space":
            case "shift":
            case "ctrl":
                return true;
        }
        return false;
    }
    /// <summary>
    /// Also stops every running HideAfter, so calling it on its own cancels the pending timeout.
    /// </summary>
    public void HideHint()
    {

        text1.SetActive(false);
        image.SetActive(false);
        text2.SetActive(false);
        background.SetActive(false);
        StopAllCoroutines();
        clock = 0;
    }
    /// <summary>
    /// Reports whether the background is active, which it is from ShowHint until HideHint.
    /// </summary>
    public bool IsShown()
    {
        return background.activeSelf;
    }

    public void OnResume()
    {
        paused = false;
    }

    public void OnPause()
    {
        paused = true;
    }
}
