// Stand-in for Spine's slot: its tint colour (R, G, B, A), white at the start.
namespace Spine
{
    public class Slot
    {
        public SlotData Data { get; }

        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        public Slot(SlotData _data)
        {
            Data = _data;
        }
    }
}
