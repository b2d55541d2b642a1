/// <summary>
/// Hidden 스테이지 개념을 다루지 않는 게임은, Main 스테이지 들만 있고, Hidden 스테이지는 없을 수 있습니다.  
/// </summary>
public enum StageType : int {
    /// <summary>
    /// None is 0, so an unset field reads as the error state rather than Main.
    /// </summary>
    None        = 0, //오류 발생 시
    
    /// <summary> Main스테이지는 이전 스테이지를 클리어해야 다음 스테이지로 넘어갈 수 있습니다.</summary>
    Main        = 1,

    /// <summary> Hidden스테이지는 숨겨진 테이블 게임이나 오락실 게임 같은 스테이지를 말합니다 ex) 다음 이야기, 숨겨진 테이블 게임 등</summary>
    Hidden      = 2,
}
