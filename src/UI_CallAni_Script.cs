using UnityEngine;

/// <summary>
/// Answers animation and Spine event strings: CallAni_Func plays the clip of that name, CallEvt_Func
/// reads "Type:Value" keys such as "PlaySfx:key".
/// </summary>
public class UI_CallAni_Script : MonoBehaviour
{
    private const string PlaySfxStr = "PlaySfx";

    [SerializeField] private Animation anim;

    /// <summary>
    /// Played when a PlaySfx event names no sound.
    /// </summary>
    [SerializeField] private SfxType sfxType;

    public void CallAni_Func(string _aniStr)
    {
        anim.Play(_aniStr);
    }

    /// <summary>
    /// Keys of other types are not this script's and are let pass.
    /// </summary>
    public void CallEvt_Func(string _evtStr)
    {
        string[] strArr = _evtStr.Split(':');

        if (strArr[0] == PlaySfxStr)
        {
            CallEvt_PlaySfx_Func(strArr.Length > 1 ? strArr[1] : string.Empty);
        }
    }

    /// <summary>
    /// The key is the name of an SfxType constant, e.g. "dialogue_1"; an empty key plays sfxType, and a
    /// key that names no constant plays nothing.
    /// </summary>
    public void CallEvt_PlaySfx_Func(string _sfxKey)
    {
        System.Reflection.FieldInfo sfxField = string.IsNullOrEmpty(_sfxKey) ? null : typeof(SfxType).GetField(_sfxKey);
        if (string.IsNullOrEmpty(_sfxKey) == false && sfxField?.IsLiteral != true)
            return;
        SoundSystem_Manager.Instance.PlaySfx_Func(sfxField == null ? sfxType : (int)sfxField.GetRawConstantValue());
    }
}
