using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Vectrosity;

/// <summary>
/// The room's win highlight, shared by its actions: the pay line lines (by line - 1), their cell
/// frames, the fifteen slot FSMs (by cell) and how many pay lines have been shown.
/// </summary>
public abstract class IngameHilightBase : ActionBase
{
	public static int hilightLine;
	public static List<VectorLine> hilightLines;
	public static GameObject[] hilightCells;
	public static Fsm[] hilightSlotFsms;

	protected void DrawHilight()
	{
		foreach (VectorLine line in hilightLines)
		{
			if (line.active)
			{
				line.Draw();
			}
		}
	}
}
