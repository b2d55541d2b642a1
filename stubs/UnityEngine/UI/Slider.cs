// Stand-in for Unity UI's Slider (value kept within min and max; a player's drag sets value, which tells the listeners when it changed).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] private float currentValue;

        public float value
        {
            get => currentValue;
            set { float _old = currentValue; SetValueWithoutNotify(value); if (currentValue != _old) onValueChanged.Invoke(currentValue); }
        }

        public void SetValueWithoutNotify(float _input) => currentValue = Mathf.Clamp(_input, minValue, maxValue);
    }
}
