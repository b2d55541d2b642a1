// Stand-in for Odin Inspector's ValueDropdownItem (a text/value pair of an inspector dropdown).
namespace Sirenix.OdinInspector
{
    public struct ValueDropdownItem : IValueDropdownItem
    {
        public string Text;
        public object Value;

        public ValueDropdownItem(string text, object value) { Text = text; Value = value; }

        public string GetText() => Text;
        public object GetValue() => Value;
    }
}
