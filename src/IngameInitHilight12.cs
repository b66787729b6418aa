using UnityEngine;
using HutongGames.PlayMaker;
using Vectrosity;

public class IngameInitHilight12 : IngameHilightBase {
	[RequiredField]
	public FsmMaterial lineMaterial;
	[RequiredField]
	public FsmTexture renderTexture;	
	
	/// <summary>
	/// Needs at least 15 entries; colour i-1 is used for line i.
	/// </summary>
	public Color[] lineColors;
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		
		if(hilightLines == null)
		{
			hilightLines = new System.Collections.Generic.List<Vectrosity.VectorLine>();
			hilightLines.Add(CreateLine(1, new Vector2[] {new Vector2(58, 241), new Vector2(926, 241)}, lineColors[0]));
			hilightLines.Add(CreateLine(2, new Vector2[] {new Vector2(80, 384), new Vector2(926, 384)}, lineColors[1]));
			hilightLines.Add(CreateLine(3, new Vector2[] {new Vector2(64, 86), new Vector2(926, 86)}, lineColors[2]));
			hilightLines.Add(CreateLine(4, new Vector2[] {new Vector2(60, 431), new Vector2(168, 431), new Vector2(508, 75), new Vector2(848, 431), new Vector2(926, 431)}, lineColors[3]));
			hilightLines.Add(CreateLine(5, new Vector2[] {new Vector2(80, 37), new Vector2(168, 37), new Vector2(508, 401), new Vector2(848, 37), new Vector2(926, 37)}, lineColors[4]));
			hilightLines.Add(CreateLine(6, new Vector2[] {new Vector2(82, 287), new Vector2(168, 287), new Vector2(338, 401), new Vector2(678, 401), new Vector2(848, 287), new Vector2(926, 287)}, lineColors[5]));
			hilightLines.Add(CreateLine(7, new Vector2[] {new Vector2(86, 188), new Vector2(168, 188), new Vector2(338, 75), new Vector2(678, 75), new Vector2(848, 188), new Vector2(926, 188)}, lineColors[6]));
			hilightLines.Add(CreateLine(8, new Vector2[] {new Vector2(92, 401), new Vector2(338, 401), new Vector2(678, 86), new Vector2(956, 86)}, lineColors[7]));
			hilightLines.Add(CreateLine(9, new Vector2[] {new Vector2(92, 75), new Vector2(338, 75), new Vector2(678, 381), new Vector2(934, 381)}, lineColors[8]));
			hilightLines.Add(CreateLine(10, new Vector2[] {new Vector2(92, 257), new Vector2(168, 257), new Vector2(338, 75), new Vector2(678, 401), new Vector2(848, 257), new Vector2(938, 257)}, lineColors[9]));
			hilightLines.Add(CreateLine(11, new Vector2[] {new Vector2(92, 211), new Vector2(168, 211), new Vector2(338, 401), new Vector2(678, 75), new Vector2(848, 211), new Vector2(960, 211)}, lineColors[10]));
			hilightLines.Add(CreateLine(12, new Vector2[] {new Vector2(92, 337), new Vector2(168, 337), new Vector2(338, 237), new Vector2(678, 237), new Vector2(848, 337), new Vector2(958, 337)}, lineColors[11]));
			hilightLines.Add(CreateLine(13, new Vector2[] {new Vector2(92, 127), new Vector2(168, 127), new Vector2(338, 237), new Vector2(678, 237), new Vector2(848, 127), new Vector2(936, 127)}, lineColors[12]));
			hilightLines.Add(CreateLine(14, new Vector2[] {new Vector2(92, 431), new Vector2(168, 431), new Vector2(338, 75), new Vector2(508, 431), new Vector2(678, 75), new Vector2(848, 431), new Vector2(954, 431)}, lineColors[13]));
			hilightLines.Add(CreateLine(15, new Vector2[] {new Vector2(92, 39), new Vector2(168, 39), new Vector2(338, 401), new Vector2(508, 39), new Vector2(678, 401), new Vector2(848, 39), new Vector2(938, 39)}, lineColors[14]));
			
			// Lines are drawn into the render texture, cleared to transparent white, so only the
			// lines show over the game.
			VectorLine.SetCameraRenderTexture(renderTexture.Value as RenderTexture, new Color(1,1,1,0));
		}
		else
		{
			// The lines persist between entries, so only their visibility is reset.
			for (int i = 0; i < 15; i++) {
				hilightLines[i].active = false;
				
			}
		}
		
		if(hilightCells == null)
		{
			hilightCells = new GameObject[15];
		}
		Transform grid = Owner.transform;
		// The cells are fetched again each entry from the current owner; a missing child makes
		// .gameObject throw.
		for (int i = 0; i < 15; i++) {
			hilightCells[i] = grid.Find("Line " + (i+1)).gameObject;
		}
		
		Finish();
	}
	
	/// <summary>
	/// Builds one hidden, 50-wide continuous line with welded joins; idx supplies both its name and
	/// its depth.
	/// </summary>
	protected VectorLine CreateLine(int idx, Vector2[] points, Color color)
	{
		return new VectorLine("line" + idx, points, color, lineMaterial.Value, 50.0f, LineType.Continuous)
		{
			joins = Joins.Weld,
			depth = idx,
			active = false
		};		
	}
}
