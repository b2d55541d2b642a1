/*
 * Sets up and shows the title screen. Init_Func registers the static Instance and prepares the
 * walking characters and the title UI. Activate_Func places the screen and starts the characters
 * and title music, and Deactivate_Func stops and hides them.
 */
using Evmeno;
using UnityEngine;

public class TitleSystem_Manager : MonoBehaviour
{
    public static TitleSystem_Manager Instance;
    [SerializeField] TitleChar_Script[] titleCharArr;
    [SerializeField] UI_Title_Script uiTitleClass;

    public void Init_Func()
    {
        Instance = this;

        foreach (var char_ in titleCharArr)
        {
            char_.Init_Func();
        }

        for (int i = 0; i < 3; i++)
        {
            uiTitleClass.Init_Func(i);
        }

        Deactivate_Func(true);
    }

    public void Activate_Func(Vector3? _pos = null, bool _isUiActive = true)
    {
        // Without a given position, the screen centers on the current camera position.
        transform.position = _pos ?? CameraSystem_Manager.Instance.GetCameraPos_Func();
        gameObject.SetActive(true);
        
        if (_isUiActive)
            uiTitleClass.Activate_Func();

        foreach (var char_ in titleCharArr)
        {
            char_.Activate_Func();
        }

        SoundSystem_Manager.Instance.PlayBgm_Func(BgmType.Title);
    }

    public void OnUiControl_Func(bool _isOn)
    {
        if (_isOn)
        {
            uiTitleClass.Activate_Func();
        }
        else
        {
            uiTitleClass.Deactivate_Func();
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        // With _isInit true nothing is stopped or hidden, so Init_Func leaves the screen in its
        // current state.
        if (!_isInit)
        {
            foreach (var char_ in titleCharArr)
            {
                char_.Deactivate_Func();
            }

            if (uiTitleClass != null)
                uiTitleClass.Deactivate_Func();

            gameObject.SetActive(false);

            if (uiTitleClass != null)
                uiTitleClass.gameObject.SetActive(false);
        }
    }
}
