/*
 * Database manager subclass that supplies no localization, dialogue or in-app data, since each of
 * those getters returns null, and uses the default print log type.
 */
using Evmeno.FrameWork;
using Evmeno.SDK.Purchase;
using static Evmeno.Debug_C;
using Evmeno.Dialogue;

public class 데이터베이스_카라리용 : DataBase_Manager
{
    public override IDB_Localize GetLocalize_C => null;
    public override IDB_Dialogue GetDialogue_C => null;
    public override IDB_Inapp GetInapp_C => null;
    protected override PrintLogType GetPrintLogType => default;
}
