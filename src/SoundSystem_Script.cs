/*
 * Base for components that drive one AudioSource: Init_Func resets volume to full and calls the
 * subclass's Deactivate_Func with the init flag, while SetOn_Func mutes or unmutes.
 */
using UnityEngine;

public abstract class SoundSystem_Script : MonoBehaviour
{
    [SerializeField] protected AudioSource audioSource;

    public void Init_Func()
    {
        audioSource.volume = 1f;

        Deactivate_Func(true);
    }
    public abstract void Deactivate_Func(bool _isInit = false);
    public virtual void Activate_Func()
    {

    }
    public void SetOn_Func(bool _isOn)
    {
        audioSource.mute = !_isOn;
    }
}
