/*
 * Swaps the system cursor for a UI Image that follows the mouse on a top-most screen-space-overlay
 * canvas. The swap happens only while the application is focused and the pointer is inside the
 * game view. Init layer 0 registers the singleton, caches the image's RectTransform, prepares the
 * canvas and shows the idle sprite. Each frame, Update decides the active state, which also sets
 * system cursor visibility and lock. It then re-applies the canvas setup, moves the image to the
 * mouse and swaps sprites on left press and release. Losing focus restores the system cursor, and
 * disabling or destroying also hides the image.
 */
using Evmeno.FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.MouseCursor
{
	public class UI_MouseCursor_Manager : Manager_C
	{
		public static UI_MouseCursor_Manager Instance;

		[SerializeField]
		private Sprite cursorSpriteWhenIdle = null;
		[SerializeField]
		private Sprite cursorSpriteWhenClicked = null;
		[SerializeField]
		private RectTransform thisRtrf = null;
		[SerializeField]
		private Image cursorImg = null;

		[SerializeField]
		private CursorLockMode cursorLockMode = CursorLockMode.None;

		private RectTransform cursorImgRtrf = null;

		public override void Init_Func(int _layer)
		{
			switch (_layer)
			{
				case 0:
					{
						Instance = this;

						// A missing image leaves this null; SetOverlayCanvas_Func fills it in
						// later if the image is assigned by then.
						cursorImgRtrf = cursorImg != null ? cursorImg.rectTransform : null;

						SetOverlayCanvas_Func();

						Evmeno_Library.SetSprite_Func(cursorImg, cursorSpriteWhenIdle);

						Deactivate_Func(true);
					}
					break;
				case 1:
					SetOverlayCanvas_Func();
					break;
			}
		}

		// Function(Public)
		//================================================================================
		public void Activate_Func()
		{
		}

		private void Update()
		{
			// This must run first, because its result drives canvas setup, image visibility and
			// positioning in the rest of this frame.
			bool isGameViewCursorActive = SetSystemCursorByGameViewState_Func();
			Vector3 mousePosition = Input.mousePosition;

			if (isGameViewCursorActive)
			{
				SetOverlayCanvas_Func();
			}

			if (cursorImg != null)
			{
				cursorImg.enabled = isGameViewCursorActive;
			}

            // The image only moves when this object's own Canvas is in overlay mode, so pixel
            // coordinates and anchored positions line up.
            if (isGameViewCursorActive
				&& TryGetComponent(out Canvas thisCanvas)
				&& thisCanvas.renderMode == RenderMode.ScreenSpaceOverlay
				&& cursorImgRtrf != null)
            {
				// The Vector3 converts to Vector2, dropping z. With the anchors pinned to the
				// bottom-left corner, the mouse's pixel offset becomes the image offset.
				cursorImgRtrf.anchoredPosition = mousePosition;
			}

			// The clicked sprite is used only if one is assigned, while release always restores
			// the idle sprite.
			if (Input.GetMouseButtonDown(0))
			{
                if (cursorSpriteWhenClicked != null)
                {
					Evmeno_Library.SetSprite_Func(cursorImg, cursorSpriteWhenClicked);
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				Evmeno_Library.SetSprite_Func(cursorImg, cursorSpriteWhenIdle);
			}
		}

		private void SetOverlayCanvas_Func()
		{
			if (thisRtrf == null)
			{
				return;
			}

			// This walks up to the nearest ancestor Canvas only. If that canvas is not an overlay,
			// or there is none, the object is moved to the scene root so its own canvas renders
			// independently.
			if (Application.isPlaying && transform.parent != null)
			{
				bool hasParentCanvas = false;
				for (var parent = transform.parent; parent != null; parent = parent.parent)
				{
					if (parent.TryGetComponent<Canvas>(out var parentCanvas))
					{
						hasParentCanvas = parentCanvas.renderMode == RenderMode.ScreenSpaceOverlay;
						break;
					}
				}

				if (!hasParentCanvas)
				{
					transform.SetParent(null, false);
				}
			}

			Evmeno_Library.SetStretch_Func(thisRtrf);
			// Being the last sibling draws it after siblings under the same parent.
			thisRtrf.SetAsLastSibling();

			if (TryGetComponent(out Canvas canvas))
			{
				canvas.renderMode = RenderMode.ScreenSpaceOverlay;
				canvas.worldCamera = null;
				canvas.overrideSorting = true;
				// 32767 is the largest sortingOrder Unity accepts, keeping the cursor above other
				// overriding canvases.
				canvas.sortingOrder = 32767;
			}

			if (cursorImgRtrf == null && cursorImg != null)
			{
				cursorImgRtrf = cursorImg.rectTransform;
			}

			if (cursorImgRtrf != null)
			{
				// Bottom-left anchors match Input.mousePosition, which also measures from the
				// bottom-left corner.
				cursorImgRtrf.anchorMin = Vector2.zero;
				cursorImgRtrf.anchorMax = Vector2.zero;
			}
		}

		private bool SetSystemCursorByGameViewState_Func()
		{
			Vector3 mousePosition = Input.mousePosition;
			// Bounds are inclusive: on a 1920x1080 screen, x = 1920 counts as inside and x = -1 as
			// outside.
			bool isMouseInsideGameView = mousePosition.x >= 0.0f
				&& mousePosition.x <= Screen.width
				&& mousePosition.y >= 0.0f
				&& mousePosition.y <= Screen.height;
			bool isGameViewCursorActive = Application.isFocused && isMouseInsideGameView;

			Cursor.visible = !isGameViewCursorActive;
			// The configured lock mode applies only while the custom cursor is active; otherwise
			// the cursor is unlocked.
			Cursor.lockState = isGameViewCursorActive ? cursorLockMode : CursorLockMode.None;
			return isGameViewCursorActive;
		}

		private void OnApplicationFocus(bool _isFocus)
		{
			if (!_isFocus)
			{
				RestoreSystemCursor_Func();
			}
		}

		private void OnDisable()
		{
			Deactivate_Func();
		}

		private void OnDestroy()
		{
			Deactivate_Func();
		}

		private void RestoreSystemCursor_Func()
		{
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
		}

		/// <summary>
		/// With _isInit true this does nothing. Otherwise it shows and unlocks the system cursor
		/// and hides the image.
		/// </summary>
		public void Deactivate_Func(bool _isInit = false)
		{
			if (!_isInit)
			{
				RestoreSystemCursor_Func();

				if (cursorImg != null)
				{
					cursorImg.enabled = false;
				}
			}
		}
	}
}
