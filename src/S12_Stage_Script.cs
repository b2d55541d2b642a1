/*
 * Stage system subclass that adds no members and inherits everything from StageSystem_Script.
 */
using DG.Tweening;
using EventDriven;
using UnityEngine;

public class S12_Stage_Script : StageSystem_Script
{
}
