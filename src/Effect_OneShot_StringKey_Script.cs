/*
 * One-shot effect whose pooling key is a string set in the Inspector.
 */
using Evmeno.Effect;
using UnityEngine;

public class Effect_OneShot_StringKey_Script : Effect_OneShot_Script
{
    [SerializeField] private string poolingKey;

    public override string GetPoolingKey => poolingKey;
}
