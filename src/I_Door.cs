using UnityEngine;

/// <summary>
/// Opens by playing its Animation's clip forwards and closes by playing it backwards.
/// </summary>
public class I_Door : Interactive
{
    public override void Action()
    {
        Play(1);
    }

    public void Close()
    {
        Play(-1);
    }

    void Play(float speed)
    {
        Animation animation = GetComponent<Animation>();
        AnimationState state = animation[animation.clip.name];
        state.speed = speed;
        state.time = speed < 0 ? state.length : 0;
        animation.Play();
    }
}
