/// <summary>
/// Numbers the kinds of component a prop can carry, which IModuleComponent reports through
/// GetComponentType. Every value is given explicitly, mostly ten apart. Declaring a member out of
/// numeric order, as SoundPlay sits after the S11 entries, therefore changes no value. The two S11
/// members use far larger numbers that still fit in int. A new member needs a number not already
/// taken, since a duplicate value would make two names compare equal.
/// </summary>
public enum PropComponentType : int {
    None             = 0,
    PropScript = 10,
    MouseDrag        = 20,
    DebugLog         = 30,

    ComplexConditional = 60,

    SpriteOrderControl = 70,
    SortingGroupOrderControl = 75,

    RigidPhysicsControl = 80,

    GobjSetActiveControl = 90,
    RigidGravityToggle   = 110,
    ObjectToggle         = 120,

    AniPlay              = 130,
    ClickCounter         = 140,
    PlayParticle         = 150,
    SetHierarchy         = 160,
    ColorChange          = 170,
    ColorChangeReceiver  = 180,

    PhysicLayer          = 190,
    SrdrAlphaControl     = 210,

    OnTriggerSend        = 220,

    SetPos               = 230,
    CheckGobjState       = 240,

    CheckSrdrAlpha       = 250,

    Instantiate          = 260,
    SpriteChange         = 270,
    Count                = 280,//Count 관련 컴포,
    SetColliderSize      = 290,
    SetCollider          = 300,
    MoveTween            = 310,
    SetInputable         = 320,
    PlayCharSpineAni     = 330,
    StageClear           = 340,
    Destroy              = 350,
    AnimatorPlay         = 360,
    AddForce             = 370,
    StateControl         = 380,
    PlayEffect           = 390,
    Percent              = 400,

    PropComponentContainer = 410,
    ActionStop             = 420,

    SendDyData             = 430,

    SetParent              = 440,

    CallEvt                = 450,

    Result_Sprite          = 460,
    CharInteraction        = 470,

    S11_MachineResult      = 100110010,
    S11_BallProp           = 100110020,

    SoundPlay       = 480,
    RigidStandUp = 490,

    SetPhysicMaterial = 500,

    RigidGravitySet = 510,
    AniChange = 520,

}
