// Stand-in for Unity UI's Slider (value kept within min and max).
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
            set => Set_Func(value, true);
        }

        public void SetValueWithoutNotify(float _input) => Set_Func(_input, false);

        private void Set_Func(float _input, bool _isNotify)
        {
            float _newValue = Mathf.Clamp(_input, minValue, maxValue);
            if (currentValue == _newValue) return;
            currentValue = _newValue;
            if (_isNotify) onValueChanged.Invoke(_newValue);
        }
    }
}
