// Stand-in for Spine's slot setup data: the slot's name.
namespace Spine
{
    public class SlotData
    {
        public string Name { get; }

        public SlotData(string _name)
        {
            Name = _name;
        }
    }
}
