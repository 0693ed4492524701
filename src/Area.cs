/*
 * Treats a serialized collider as an axis-aligned rectangle in the XY plane, with edges at its
 * transform's position plus or minus half its scale, so the collider shape is taken as one unit
 * across before scaling. The world edges use position and lossyScale, and the Local edges use
 * localPosition and localScale, which are relative to the collider's parent. The containment tests
 * and clamping read these edges again on every call, so they follow the collider as it moves, and
 * z is ignored throughout.
 */
using UnityEngine;

/// <summary>
/// エリアクラス
/// </summary>
public class Area : MonoBehaviour
{
	/// <summary>
	/// 範囲
	/// </summary>
	[SerializeField]
	protected Collider area;

	/// <summary>
	/// エリアを取得する
	/// </summary>
	public Collider Collider
	{
		get
		{
			return this.area;
		}
	}

	/// <summary>
	/// サイズを取得する
	/// </summary>
	public Vector2 Size
	{
		get
		{
			// Reads this component's own transform, not the collider's, so it can differ from the
			// span between the edges.
			return new Vector2(transform.lossyScale.x, transform.lossyScale.y);
		}
	}

	/// <summary>
	/// 上端
	/// </summary>
	public float Top
	{
		get
		{
			// With no collider assigned every edge is 0, so containment holds only at (0,0) and
			// clamping moves points to the origin.
			if (area == null)
			{
				return 0;
			}

			// Example: a collider at y 1 with lossyScale.y 2 gives Top 2 and Bottom 0.
			return area.transform.position.y + area.transform.lossyScale.y * 0.5f;
		}
	}

	/// <summary>
	/// 底辺
	/// </summary>
	public float Bottom
	{
		get
		{
			if (area == null)
			{
				return 0;
			}

			return area.transform.position.y - area.transform.lossyScale.y * 0.5f;
		}
	}

	/// <summary>
	/// 左端
	/// </summary>
	public float Left
	{
		get
		{
			if (area == null)
			{
				return 0;
			}

			return area.transform.position.x - area.transform.lossyScale.x * 0.5f;
		}
	}

	/// <summary>
	/// 右端
	/// </summary>
	public float Right
	{
		get
		{
			if (area == null)
			{
				return 0;
			}

			return area.transform.position.x + area.transform.lossyScale.x * 0.5f;
		}
	}


	/// <summary>
	/// 範囲内に入っているか
	/// </summary>
	public bool CheckContain(Vector2 position)
	{
		// Boundaries are inclusive, so a point exactly on an edge counts as inside.
		return position.x <= this.Right &&
			position.x >= this.Left &&
			position.y <= this.Top &&
			position.y >= this.Bottom;
	}

	/// <summary>
	/// 範囲内に入っているか
	/// </summary>
	public bool CheckContain(Vector3 position)
	{
		return this.CheckContain((Vector2)position);
	}

	/// <summary>
	/// 範囲内に収める
	/// </summary>
	public Vector3 AdjustContainPosition(Vector3 position)
	{
		// X and y are clamped independently and z is passed through unchanged; if a negative scale
		// puts Left above Right, the later Left check wins.
		if (position.x > this.Right)
		{
			position.x = Right;
		}

		if (position.x < this.Left)
		{
			position.x = Left;
		}

		if (position.y > this.Top)
		{
			position.y = Top;
		}

		if (position.y < this.Bottom)
		{
			position.y = Bottom;
		}

		return position;
	}

	/// <summary>
	/// 上端
	/// </summary>
	public float LocalTop
	{
		get
		{
			if (area == null)
			{
				return 0;
			}

			return area.transform.localPosition.y + area.transform.localScale.y * 0.5f;
		}
	}

	/// <summary>
	/// 底辺
	/// </summary>
	public float LocalBottom
	{
		get
		{
			if (area == null)
			{
				return 0;
			}

			return area.transform.localPosition.y - area.transform.localScale.y * 0.5f;
		}
	}

	/// <summary>
	/// 左端
	/// </summary>
	public float LocalLeft
	{
		get
		{
			if (area == null)
			{
				return 0;
			}

			return area.transform.localPosition.x - area.transform.localScale.x * 0.5f;
		}
	}

	/// <summary>
	/// 右端
	/// </summary>
	public float LocalRight
	{
		get
		{
			if (area == null)
			{
				return 0;
			}

			return area.transform.localPosition.x + area.transform.localScale.x * 0.5f;
		}
	}


	/// <summary>
	/// 範囲内に入っているか
	/// </summary>
	public bool LocalCheckContain(Vector3 position)
	{
		// Compares against parent-relative edges, so the position given must be in the same local
		// space as the collider.
		return position.x <= this.LocalRight &&
			position.x >= this.LocalLeft &&
			position.y <= this.LocalTop &&
			position.y >= this.LocalBottom;
	}

	/// <summary>
	/// 範囲内に収める
	/// </summary>
	public Vector3 LocalAdjustContainPosition(Vector3 position)
	{
		if (position.x > this.LocalRight)
		{
			position.x = LocalRight;
		}

		if (position.x < this.LocalLeft)
		{
			position.x = LocalLeft;
		}

		if (position.y > this.LocalTop)
		{
			position.y = LocalTop;
		}

		if (position.y < this.LocalBottom)
		{
			position.y = LocalBottom;
		}

		return position;
	}
}
