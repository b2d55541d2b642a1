/*
 * One define-table row identified by Key, with no logic beyond Data_C.
 */
using System;
using Evmeno;
using Evmeno.DB.TableImporter;
using Evmeno.FrameWork;
using UnityEngine;

[Serializable]
public class DefineData : Data_C
{
    public string Key;

    // 초기화 - 프로젝트
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }
}
