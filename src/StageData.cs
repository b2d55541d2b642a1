/*
 * One stage row with its main and hidden stage scripts and its icon. IsMemoryGem is false when no
 * main script is set. TryGetHiddenStage_Func hands back hiddonStageClass and reports whether it is
 * set.
 */
using System;
using UnityEngine;

using Sirenix.OdinInspector;

using Evmeno.DB;
using Evmeno;
using Evmeno.DB.TableImporter;
using Evmeno.FrameWork;

[Serializable]

public class StageData : Data_C
{
    public string Key;
    public StageSystem_Script mainStageClass;
    public StageSystem_Script hiddonStageClass;
    public Sprite stageIconSprite;

    public bool IsMemoryGem => mainStageClass && mainStageClass.IsMemoryGem;

    // 초기화 - 프로젝트
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }

    public bool TryGetHiddenStage_Func(out StageSystem_Script _stageClass)
    {
        _stageClass = hiddonStageClass;
        return _stageClass != null;
    }
}
