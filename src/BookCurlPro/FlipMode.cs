using UnityEngine;

namespace BookCurlPro
{
	/// <summary>
	/// Flip direction.
	/// </summary>
	public enum FlipMode
	{
		/// <summary>
		/// Flip from right to left, display the next page.
		/// </summary>
		RightToLeft,

		/// <summary>
		/// Flip from left to right, display the previous page.
		/// </summary>
		LeftToRight
	}

}
