/*
 * Runs a scripted ending: ten seconds after start it sets the fade flag and plays the attached
 * Animation, and from then on Update pauses the player and tints the background every frame. Two
 * message flags then step through three stages, each waiting for the animation to stop: show a
 * first hint, then show a second hint, replay the fade backwards and swap cameras, and finally
 * record every level as completed and load level 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LastLevel : MonoBehaviour
{
    private Animation animation;
    public Image background;
    public float alpha;
    private bool fade;
    private bool message1;
    private bool message2;
    public GameObject camera;

    private void Awake()
    {
        animation = GetComponent<Animation>();
    }


    private void Start()
    {
        StartCoroutine(Wait());
    }


    IEnumerator Wait()
    {
        yield return new WaitForSeconds(10f);
        fade = true;
        animation.Play();
        StopAllCoroutines();
    }

    private void Update()
    {
        if(fade)
        {
            background.color = new Color(0, 0, 0, alpha);
            PlayerController.Instance.OnPause();
        }

        // isPlaying goes false once the forward fade finishes, so this stage waits for the
        // animation to end.
        if(!animation.isPlaying && fade && !message1)
        {

            CustomHint.Instance.ShowHint("You are free now", 10f);
            message1 = true;
        }

        else if(!animation.isPlaying && fade && !CustomHint.Instance.IsShown() && message1 && !message2)
        {
            CustomHint.Instance.ShowHint("Or are you?",4.5f);
            animation["backgroundFade"].speed = -0.5f;
            // Reverse playback at negative speed needs the clip to start from its end, so time is
            // set to the full length first.
            animation["backgroundFade"].time = animation["backgroundFade"].length;
            animation.Play();
            // The old camera is found and disabled before the assigned one is enabled, so the
            // search cannot return the new camera.
            FindObjectOfType<Camera>().gameObject.SetActive(false);
            camera.SetActive(true);
            message2 = true;

        }

        else if(!animation.isPlaying && fade && !CustomHint.Instance.IsShown() && message1 && message2)
        {
            //transition to main menu
            GameSettings.SetLastCompletedLevel(GameSettings.ALL_LEVELS_COMPLETED);
            GameManager.Instance.LoadLevel(0);

        }

    }
}
