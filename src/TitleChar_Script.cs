/*
 * Moves a Spine-animated title character back and forth between two x positions forever, with a
 * random start point, direction, walk speed and animation speed. Start runs Init_Func and then
 * Activate_Func. Activate_Func starts OnMove_Cor through moveCorData, and Deactivate_Func stops
 * it.
 */
using System.Collections;
using Evmeno;
using Evmeno.ExternalAsset.Spine_C;
using UnityEngine;

public class TitleChar_Script : MonoBehaviour
{
    [SerializeField] SpineController_Ingame spineClass;
    [SerializeField] SpineAniData walkAniData;
    [SerializeField] float moveSpeed = 10;
    [SerializeField] float aniSpeed = 0.7f;
    [SerializeField] Transform[] arriveTrfArr;
    CoroutineData moveCorData;

    void Start()
    {
        Init_Func();
        Activate_Func();
    }

    public void Init_Func()
    {
        spineClass.Init_Func();
        Deactivate_Func(true);
    }

    public void Activate_Func()
    {
        spineClass.Activate_Func();

        // Animation speed varies by up to 5 percent: with aniSpeed 0.7 it lands between 0.665 and
        // 0.735.
        float _tmpAniSpeed = aniSpeed * Random_C.Random_Func(0.95f, 1.05f);
        spineClass.PlayAni_Func(walkAniData, true, _tmpAniSpeed);

        float _tmpStartPosX = Random_C.Random_Func(arriveTrfArr[0].position.x, arriveTrfArr[1].position.x);
        transform.SetPosX_Func(_tmpStartPosX);

        moveCorData.StartCoroutine_Func(OnMove_Cor());
    }

    IEnumerator OnMove_Cor()
    {
        // Translate works in local space, so turning 180 degrees about y makes the same
        // Vector3.left step move right in world space.
        bool _isDirLeft = Random_C.IsRandom_Func(0.5f);
        var _targetTrf = arriveTrfArr[_isDirLeft ? 0 : 1];
        if (!_isDirLeft)
        {
            transform.Rotate(Vector3.up * 180);
        }

        // With moveSpeed 10, the walk speed falls between 9 and 11 units per second.
        float _speed = moveSpeed * Random_C.Random_Func(0.9f, 1.1f); 

        while (true)
        {
            transform.Translate(Vector3.left * _speed * Time.deltaTime);

            // Crossing the target's x flips the direction and swaps the target, so the character
            // bounces between arriveTrfArr[0] and arriveTrfArr[1].
            if (_isDirLeft)
            {
                if (transform.position.x < _targetTrf.position.x)
                {
                    _isDirLeft = false;
                    transform.rotation = Quaternion.Euler(Vector3.up * 180);
                    _targetTrf = arriveTrfArr[1];
                }
            }
            else
            {
                if (_targetTrf.position.x < transform.position.x)
                {
                    _isDirLeft = true;
                    transform.rotation = Quaternion.Euler(Vector3.zero);
                    _targetTrf = arriveTrfArr[0];
                }
            }

            yield return null;
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        moveCorData.StopCoroutine_Func();
    }
}
