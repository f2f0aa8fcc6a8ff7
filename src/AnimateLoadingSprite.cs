/*
 * Animates a sprite sheet by moving the material's texture offset each frame, showing one cell of
 * a grid chosen from elapsed time.
 */
using System;
using UnityEngine;
[Serializable]
public class AnimateLoadingSprite : MonoBehaviour
{
	public int colCount = 4;

	public int rowCount = 4;

	public int rowNumber;

	public int colNumber;

	public int totalCells = 16;

	public int fps = 10;

	public Vector2 offset;

	public void Update()
	{
		SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	}

	public virtual void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// With fps 10, 16 cells and 4 columns, Time.time 2.35 gives index 7, column 3 and row 1.
		// That is a y offset of 0.5 when rowNumber is 0, because rows count down from the top.
		int index = (int)(Time.time * fps);
		index %= totalCells;
		Vector2 size = new Vector2(1f / colCount, 1f / rowCount);
		int uIndex = index % colCount;
		int vIndex = index / colCount;
		offset = new Vector2((uIndex + colNumber) * size.x, 1f - size.y - (vIndex + rowNumber) * size.y);
		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", size);
	}
}
