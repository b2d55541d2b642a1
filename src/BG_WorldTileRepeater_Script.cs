/*
 * Keeps a square grid of copies of one sprite tile placed around the camera so the background
 * appears endless. Init_Func reads the tile's world size and depth, then BuildGrid_Func uses the
 * original renderer as the centre cell and clones it for every other cell, storing each transform
 * with its grid offset. Every LateUpdate, UpdateTiles_Func reads the camera position, rebuilds the
 * grid if the tile's bounds changed, and places each cell at an origin snapped to whole tile steps
 * plus its offset. Disabling the component destroys the clones but keeps the original.
 */
using System.Collections.Generic;
using UnityEngine;
using Evmeno;

public class BG_WorldTileRepeater_Script : MonoBehaviour
{
    [SerializeField, Tooltip("Draw Mode=Tiled 권장, 청크 기준이 되는 SpriteRenderer")]
    private SpriteRenderer tileRenderer;

    /// <summary>
    /// The grid side is 2 * gridRadius + 1, so radius 2 gives 25 cells, 24 of them clones.
    /// </summary>
    [SerializeField, Min(1), Tooltip("1=3x3, 2=5x5. 급이동/줌/쉐이크 대비 여유")]
    private int gridRadius = 1;

    /// <summary>
    /// Subtracted from the tile size to get the placement step, so neighbouring tiles overlap by
    /// this amount.
    /// </summary>
    [SerializeField, Min(0f), Tooltip("부동소수/필터링으로 생기는 1px 틈 방지용")]
    private float seamOverlap = 0.01f;

    [SerializeField, Tooltip("1=카메라와 동기, 0.5=절반 속도, >1=더 빠름")]
    private float parallax = 1f;

    [SerializeField, Tooltip("런타임에 size/PPU/스케일 변경 시 그리드 재생성")]
    private bool rebuildOnSizeChange = true;

    /// <summary>
    /// Parallel to gridOffsets: entry i of both lists describes the same cell, and the cell with
    /// offset (0,0) is the original renderer's transform.
    /// </summary>
    private readonly List<Transform> tileTransforms = new List<Transform>();
    private readonly List<Vector2Int> gridOffsets = new List<Vector2Int>();

    private Vector2 tileSizeWorld;
    private Vector2 lastComputedTileSizeWorld;
    private Vector2 lastCameraPos;

    private float baseZ;

    /// <summary>
    /// Static flag set only while Instantiate runs, so a clone that carries this component disables
    /// itself in Awake instead of building a grid of its own.
    /// </summary>
    private static bool isCloningTile;

    private void Awake()
    {
        if (isCloningTile)
        {
            enabled = false;
            return;
        }
        Init_Func();
    }
    private void OnEnable()
    {
        // Awake already builds the grid before the first OnEnable, so this only rebuilds after
        // OnDisable has cleared the lists.
        if (tileTransforms.Count == 0)
        {
            Init_Func();
        }
    }
    private void OnDisable()
    {
        ClearClones_Func();
    }
    private void LateUpdate()
    {
        UpdateTiles_Func();
    }
    public void Init_Func()
    {
        if (tileRenderer == null)
        {
            tileRenderer = GetComponentInChildren<SpriteRenderer>();
        }

        if (tileRenderer == null)
        {
            enabled = false;
            return;
        }

        // Every tile is placed at this depth, so all cells share the original's z.
        baseZ = tileRenderer.transform.position.z;
        tileSizeWorld = GetTileWorldSize_Func();
        lastComputedTileSizeWorld = tileSizeWorld;

        BuildGrid_Func();
        ForceUpdate_Func();
    }
    private Vector2 GetTileWorldSize_Func()
    {
        // Bounds size already includes sprite size, pixels per unit and scale, which is why
        // comparing it later detects changes to any of them.
        Vector2 sizeWorld = tileRenderer.bounds.size;

        // bounds가 비정상일 때 안전장치
        if (sizeWorld.x <= 0f || sizeWorld.y <= 0f)
        {
            sizeWorld = Vector2.one;
        }

        return sizeWorld;
    }
    private void BuildGrid_Func()
    {
        ClearClones_Func();

        for (int y = -gridRadius; y <= gridRadius; y++)
        {
            for (int x = -gridRadius; x <= gridRadius; x++)
            {
                Vector2Int off = new Vector2Int(x, y);

                Transform tr;
                // The centre cell reuses the original so it is neither duplicated nor destroyed by
                // ClearClones_Func.
                if (x == 0 && y == 0)
                {
                    tr = tileRenderer.transform;
                }
                else
                {
                    isCloningTile = true;
                    var clone = Instantiate(tileRenderer.gameObject, transform);
                    isCloningTile = false;
                    tr = clone.transform;
                }

                tr.name = $"Tile({x},{y})";

                tileTransforms.Add(tr);
                gridOffsets.Add(off);
            }
        }
    }
    private void ClearClones_Func()
    {
        // Skips the (0,0) cell so the original survives; DestroyImmediate is used outside play
        // mode, where Destroy cannot be called.
        for (int i = tileTransforms.Count - 1; 0 <= i; i--)
        {
            Transform tr = tileTransforms[i];
            Vector2Int off = gridOffsets[i];

            if (tr != null && 
                (off.x != 0 || off.y != 0))
            {
                if (Application.isPlaying)
                {
                    Destroy(tr.gameObject);
                }
                else
                {
                    DestroyImmediate(tr.gameObject);
                }
            }
        }

        tileTransforms.Clear();
        gridOffsets.Clear();
    }
    public void ForceUpdate_Func()
    {
        // Records the position first, then forces placement even though the camera has not moved.
        lastCameraPos = GetCameraPos_Func();

        UpdateTiles_Func(true);
    }

    private Vector2 GetCameraPos_Func()
    {
        // Falls back from the camera manager to the main camera, and to the world origin when
        // neither exists.
        if (CameraSystem_Manager.Instance != null)
        {
            return CameraSystem_Manager.Instance.GetCameraPos_Func();
        }
        else
        {
            var mainCam = Camera.main;

            if (mainCam != null)
            {
                return mainCam.transform.position;
            }
            else
            {
                return Vector2.zero;
            }
        }
    }
    private void UpdateTiles_Func(bool _force = false)
    {
        Vector2 camPos = GetCameraPos_Func();

        // A size change is only noticed once the camera moves, unless an update is forced.
        if (!_force && camPos == lastCameraPos)
        {
            return;
        }
        lastCameraPos = camPos;


        if (rebuildOnSizeChange)
        {
            Vector2 newSize = GetTileWorldSize_Func();

            if (lastComputedTileSizeWorld != newSize)
            {
                tileSizeWorld = newSize;
                lastComputedTileSizeWorld = newSize;
                BuildGrid_Func();
            }
        }

        // The floor keeps the step positive so the divisions below never divide by zero when the
        // overlap reaches the tile size.
        float stepW = Mathf.Max(0.0001f, tileSizeWorld.x - seamOverlap);
        float stepH = Mathf.Max(0.0001f, tileSizeWorld.y - seamOverlap);

        float camX = camPos.x * parallax;
        float camY = camPos.y * parallax;

        // Snaps the grid centre to the nearest step multiple, shifted by the parallax lag. Camera x
        // 10 with parallax 0.5 and step 1.99 gives 5 / 1.99 = 2.51, rounded to 3, so originX is
        // 5.97 + 5 = 10.97.
        int originTileX = Mathf.RoundToInt(camX / stepW);
        int originTileY = Mathf.RoundToInt(camY / stepH);

        float originX = originTileX * stepW + (camPos.x - camX);
        float originY = originTileY * stepH + (camPos.y - camY);

        for (int i = 0; i < tileTransforms.Count; i++)
        {
            Vector2Int off = gridOffsets[i];
            Transform tr = tileTransforms[i];

            // With step 1.99, offset (-1,0) puts that cell 1.99 left of the origin.
            float px = originX + (off.x * stepW);
            float py = originY + (off.y * stepH);

            tr.position = new Vector3(px, py, baseZ);
        }
    }
}
