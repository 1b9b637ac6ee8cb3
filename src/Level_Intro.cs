/*
 * Runs the intro level: a movie and its audio play first, and once the movie stops the image fades
 * out and a three-step script begins. In action it repeats spoken press-E prompts until the Action
 * button is pressed, in walking it waits until all four directions have been tried, and in waiting
 * it loads the levelselect scene when the final clip ends. StartLevel can begin the script
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level_Intro : MonoBehaviour
{
    public AudioClip instruction_walk;
    public AudioClip endClip;
    public GameObject hud_pressE;
    public GameObject hud_wasd;

    public List<AudioClip> instruction_pressE = new List<AudioClip>();
    public RawImage movieClip;
    MovieTexture movie;
    public PlayerController player;
    AudioSource audioSource;
    bool playing;
    float nextPromptTime;
    bool levelStarted;

    enum levelSection { action, walking, waiting };
    levelSection currentSection = levelSection.action;

    bool pressedA, pressedS, pressedD, pressedW;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        movieClip.gameObject.SetActive(true);
        movie = movieClip.mainTexture as MovieTexture;
        movie.Play();
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!movie.isPlaying)
        {
            Debug.Log("not playing");
            // Fades to transparent black over one second, ignoring time scale and using alpha.
            movieClip.CrossFadeColor(new Color(0f, 0f, 0f, 0f), 1f, true, true);
            levelStarted = true;
        }
        if (levelStarted)
        {
            switch (currentSection)
            {
                case levelSection.action:

                    
                    // When a prompt finishes, the next is scheduled 2.5 seconds later; on first
                    // entry playing is false and nextPromptTime is 0, so the first prompt plays at
                    // once.
                    if (playing && audioSource.isPlaying == false)
                    {
                        if (nextPromptTime < Time.time)
                        {
                            nextPromptTime = Time.time + 2.5f;
                            playing = false;
                        }
                    }
                    else if (playing == false && nextPromptTime <= Time.time)
                    {
                        // Each prompt is removed after starting while more remain, so [A, B, C]
                        // plays A, then B, then C with the HUD shown, and C then repeats after
                        // every gap.
                        if (instruction_pressE.Count > 1)
                        {
                            PlayNext(instruction_pressE);
                            instruction_pressE.RemoveAt(0);
                        }
                        else
                        {
                            hud_pressE.SetActive(true);
                            PlayNext(instruction_pressE);
                        }
                    }
                    if (Input.GetButtonDown("Action"))
                    {
                        hud_pressE.SetActive(false);
                        player.EnableMovement();
                        audioSource.clip = instruction_walk;
                        audioSource.Play();
                        // Incrementing the enum moves to the next section in declaration order.
                        currentSection++;

                        hud_wasd.SetActive(true);

                    }
                    break;


                case levelSection.walking:

                    // Flags never reset, so the four directions may be tried in any order across
                    // frames.
                    if (Input.GetAxis("Horizontal") > 0)
                        pressedD = true;
                    if (Input.GetAxis("Horizontal") < 0)
                        pressedA = true;
                    if (Input.GetAxis("Vertical") > 0)
                        pressedW = true;
                    if (Input.GetAxis("Vertical") < 0)
                        pressedS = true;

                    if (pressedA && pressedD && pressedS && pressedW)
                    {
                        hud_wasd.SetActive(false);
                        // The end clip waits for the walking instruction to finish, though the HUD
                        // hides as soon as all four are pressed.
                        if (audioSource.isPlaying == false)
                        {
                            audioSource.clip = endClip;
                            audioSource.Play();
                            currentSection++;
                        }

                    }
                    break;


                case levelSection.waiting:

                    if(!audioSource.isPlaying) SceneManager.LoadScene("levelselect");

                    break;
            }
        }

        
    }
    public void StartLevel()
    {
        audioSource.Stop();
        audioSource.volume = 1f;
        PlayNext(instruction_pressE);
        levelStarted = true;
    }

    /// <summary>
    /// Always plays the list's first clip, so the list needs at least one entry.
    /// </summary>
    void PlayNext(List<AudioClip> list)
    {
        audioSource.clip = list[0];
        audioSource.Play();
        playing = true;
    }
}
