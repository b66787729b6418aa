using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

using Vectrosity;

public class IngameInitHilight3Q : IngameHilightBase {

	[RequiredField]
	public FsmMaterial lineMaterial;

	[RequiredField]
	public FsmTexture renderTexture;

	/// <summary>
	/// Needs at least 20 entries, where index k colors line k+1; a shorter array throws
	/// IndexOutOfRangeException while the lines are first built.
	/// </summary>
	public Color[] lineColors;

	public override void OnEnter ()
	{
		base.OnEnter ();

		// Initial hilight
		if (hilightLines == null) {
			hilightLines = new List<VectorLine>();
			// Each point list runs from the left edge (x 16 or 27) to the right edge (x 994 or
			// 1005). The first argument becomes both the name suffix and the draw depth in
			// CreateLine.
			hilightLines.Add(CreateLine(1, new Vector2[] {
					new Vector2(16, 276), new Vector2(994, 276)
				}, lineColors[0]));
			hilightLines.Add(CreateLine(2, new Vector2[] {
					new Vector2(16, 424), new Vector2(994, 424)
				}, lineColors[1]));
			hilightLines.Add(CreateLine(3, new Vector2[] {
					new Vector2(16, 86), new Vector2(994, 86)
				}, lineColors[2]));
			// Worked shape: this line runs flat at y 233 to x 323, reaches y 463 at x 507, returns
			// to 233 at x 694 and stays flat to the edge, giving a single V through the middle.
			hilightLines.Add(CreateLine(4, new Vector2[] {
					new Vector2(16, 233), new Vector2(323, 233), new Vector2(507, 463), new Vector2(694, 233), new Vector2(994, 233)
				}, lineColors[3]));
			hilightLines.Add(CreateLine(5, new Vector2[] {
					new Vector2(16, 316), new Vector2(323, 316), new Vector2(507, 46), new Vector2(694, 316), new Vector2(994, 316)
				}, lineColors[4]));
			hilightLines.Add(CreateLine(6, new Vector2[] {
					new Vector2(16, 465), new Vector2(323, 465), new Vector2(507, 253), new Vector2(694, 465), new Vector2(994, 465)
				}, lineColors[5]));
			hilightLines.Add(CreateLine(7, new Vector2[] {
					new Vector2(16, 127), new Vector2(323, 127), new Vector2(507, 297), new Vector2(694, 127), new Vector2(994, 127)
				}, lineColors[6]));
			hilightLines.Add(CreateLine(8, new Vector2[] {
					new Vector2(16, 382), new Vector2(139, 382), new Vector2(323, 86), new Vector2(507, 424), new Vector2(694, 86), new Vector2(880, 382), new Vector2(994, 382)
				}, lineColors[7]));
			hilightLines.Add(CreateLine(9, new Vector2[] {
					new Vector2(16, 44), new Vector2(139, 44), new Vector2(323, 424), new Vector2(507, 86), new Vector2(694, 424), new Vector2(880, 44), new Vector2(994, 44)
				}, lineColors[8]));
			hilightLines.Add(CreateLine(10, new Vector2[] {
					new Vector2(16, 191), new Vector2(139, 191), new Vector2(323, 424), new Vector2(507, 86), new Vector2(694, 424), new Vector2(880, 191), new Vector2(994, 191)
				}, lineColors[9]));
			hilightLines.Add(CreateLine(11, new Vector2[] {
					new Vector2(27, 86), new Vector2(139, 86), new Vector2(507, 463), new Vector2(880, 86), new Vector2(1005, 86)
				}, lineColors[10]));
			hilightLines.Add(CreateLine(12, new Vector2[] {
					new Vector2(27, 424), new Vector2(139, 424), new Vector2(507, 86), new Vector2(880, 424), new Vector2(1005, 424)
				}, lineColors[11]));
			hilightLines.Add(CreateLine(13, new Vector2[] {
					new Vector2(27, 276), new Vector2(139, 276), new Vector2(323, 86), new Vector2(694, 424), new Vector2(880, 276), new Vector2(1005, 276)
				}, lineColors[12]));
			hilightLines.Add(CreateLine(14, new Vector2[] {
					new Vector2(27, 316), new Vector2(139, 316), new Vector2(323, 424), new Vector2(694, 86), new Vector2(880, 316), new Vector2(1005, 316)
				}, lineColors[13]));
			hilightLines.Add(CreateLine(15, new Vector2[] {
					new Vector2(27, 127), new Vector2(139, 127), new Vector2(323, 253), new Vector2(694, 253), new Vector2(880, 127), new Vector2(1005, 127)
				}, lineColors[14]));
			hilightLines.Add(CreateLine(16, new Vector2[] {
					new Vector2(27, 465), new Vector2(139, 465), new Vector2(323, 253), new Vector2(694, 253), new Vector2(880, 465), new Vector2(1005, 465)
				}, lineColors[15]));
			hilightLines.Add(CreateLine(17, new Vector2[] {
					new Vector2(27, 233), new Vector2(139, 233), new Vector2(323, 86), new Vector2(694, 86), new Vector2(880, 233), new Vector2(1005, 233)
				}, lineColors[16]));
			hilightLines.Add(CreateLine(18, new Vector2[] {
					new Vector2(27, 191), new Vector2(139, 191), new Vector2(323, 424), new Vector2(694, 424), new Vector2(880, 191), new Vector2(1005, 191)
				}, lineColors[17]));
			hilightLines.Add(CreateLine(19, new Vector2[] {
					new Vector2(27, 86), new Vector2(323, 86), new Vector2(694, 382), new Vector2(1005, 382)
				}, lineColors[18]));
			hilightLines.Add(CreateLine(20, new Vector2[] {
					new Vector2(27, 424), new Vector2(323, 424), new Vector2(694, 44), new Vector2(1005, 44)
				}, lineColors[19]));
			// The clear color is white with alpha 0, so everything around the lines stays
			// transparent in the texture.
			VectorLine.SetCameraRenderTexture(renderTexture.Value as RenderTexture, new Color(1, 1, 1, 0));
		} else {
			// The reuse path hides the first twenty lines, which are the ones built above.
			for (int i=0; i<20; i++) {
				hilightLines[i].active = false;
			}
		}

		// The array is allocated once but refilled on every entry below, so it always reflects the
		// current children.
		if (hilightCells == null)
			hilightCells = new GameObject[20];
		
		Transform transParent = this.Owner.transform;
		for (int i=1; i<=20; i++) {
			hilightCells[i-1] = transParent.Find("Line "+i).gameObject;
		}

		Finish ();
	}

	protected VectorLine CreateLine(int idx, Vector2[] points, Color color)
	{
		VectorLine line = new VectorLine("line"+idx, points, color, lineMaterial.Value, 50.0f, LineType.Continuous);
		line.joins = Joins.Weld;
		line.depth = idx;
		line.active = false;
		return line;
	}

}
