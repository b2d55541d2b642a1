/// <summary>
/// Stage012 Final Character 보상 판정을 최종 정답 Red Ball Prop 결과만 인정합니다.
/// </summary>
public class S12_FinalCharacter_Script : Character_Script
{
    /// <summary>
    /// Only S12 props reporting the final red ball count toward clear; any other prop or null
    /// returns false.
    /// </summary>
    protected override bool IsTargetPropForClear_Func(Prop_Script _propClass)
    {
        var stagePropClass = _propClass as S12_Prop_Script;

        return stagePropClass != null && stagePropClass.IsStage012FinalAnswerRedBall_Func();
    }
}
