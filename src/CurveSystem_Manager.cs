/*
 * Stores the layer-0 instance in the static Instance, then runs the base curve-system
 * initialisation for any layer.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CurveSystem;

public class CurveSystem_Manager : CurveSystemInt
{
	public static CurveSystem_Manager Instance;

	public override void Init_Func(int _layer)
	{
		if (_layer == 0)
		{
			Instance = this;
		}

		base.Init_Func(_layer);
	}
}
