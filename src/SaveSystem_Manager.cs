using Evmeno.SaveSystem;

/// <summary>
/// 게임 세이브 매니저
/// </summary>
public class SaveSystem_Manager : Evmeno.SaveSystem.SaveSystem_Manager
{
}
