using UnityEngine;

namespace Evmeno.UI.Joystick
{
    /// <summary>
    /// The joystick's state: a drag shows the stick where it began and moves the stick after the
    /// pointer, at most the background's radius away; the end hides it.
    /// </summary>
    public class UI_Joystick_Model_Script : MonoBehaviour
    {
        [SerializeField] private PropertyAdapter_Joystick_View viewClass;

        private Vector2 beginPos;

        public bool IsControlable_Func() => isActiveAndEnabled;

        public void OnDragBegin_Func(Vector2 _pos)
        {
            beginPos = _pos;

            viewClass.stickGroupObj.SetActive(true);
            viewClass.bgRtrf.position = _pos;
            viewClass.stickRtrf.position = _pos;
        }

        public void OnDrag_Func(Vector2 _pos)
        {
            viewClass.stickRtrf.position = beginPos + Vector2.ClampMagnitude(_pos - beginPos, viewClass.GetRadius);
        }

        public void OnDragEnd_Func()
        {
            viewClass.stickGroupObj.SetActive(false);
        }
    }
}
