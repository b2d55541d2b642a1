//Dev_Starter 이펙트 발동 혹은 물리 발동 : 특정 조건 만족 여부를 심사하는 '심사 문' 역할입니다.
public enum CompoConditionType : int {
    /// <summary>
    /// Explicit values stepped by 10 leave room between entries; stage-only conditions use large
    /// values so they do not clash with the shared ones.
    /// </summary>
    None              = 0,
    //========================================================
    //System

    //========================================================
    //User 
    CheckKey          = 10,
    CheckTriggerKey   = 20,
    CheckPropKey      = 30, //특정 Prop의 물리 키를 검사
    CheckSpineAniDone = 40, //특정 애니메이션의 완료 상태를 감지
    Count             = 50, //횟수 기반 조건 - 고정값 또는 가변값 사용 가능  
    CollisionPower    = 60, //충돌 강도 조건
    Percent           = 70, //확률 판정

    CheckGobjState    = 80, //게임오브젝트의 상태를 검사(isActive)
    AnimationPlaying  = 90, //애니메이션이 현재 재생 중인지 검사

    CheckTransform    = 100,
    CheckAniClipDone  = 110,
    CheckPropColor    = 120,

    CheckDyData       = 130,

    CheckSprite       = 140,

    CheckBool         = 150,

    CheckLayer        = 160,

    CheckSrdrAlpha    = 170,

    CheckCollisionHostKey = 180,

    //S12 전용
    S12_Sculptor      = 120010,
    S12_Painter       = 120020,
}
