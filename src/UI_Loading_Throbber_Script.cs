/// <summary>
/// Throbber that returns a fixed string from GetExitTimeDescLczKey_Func and otherwise behaves as
/// its library base.
/// </summary>
public class UI_Loading_Throbber_Script : Evmeno.Loading.UI_Loading_Throbber_Script
{
    protected override string GetExitTimeDescLczKey_Func() => "!응답이 길어져서 자동으로 종료되었습니다.";
}
