/*
 * Tab page that reports which tab value it belongs to.
 */
namespace Evmeno.UI.Tab
{
    public abstract class UI_TabContents_Script<TabType> : UI_Script
    {
        public abstract TabType GetTabType { get; }
    }
}
