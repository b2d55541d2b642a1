// Stand-in for Odin Inspector's IValueDropdownItem (an item of an inspector dropdown).
namespace Sirenix.OdinInspector
{
    public interface IValueDropdownItem
    {
    }
}
