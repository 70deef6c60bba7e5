/*
 * Gathers the shared string names for player tags, the ship barrier tag, per-player input axes and
 * buttons, and the ship wave names, with each player setting kept as a P1/P2 pair.
 */
using UnityEngine;

public static class Const{

	static public string P1Tag = "Player1";
	static public string P2Tag = "Player2";

	static public string shipBarrierTag = "ShipBarrier";

	/// <summary>
	/// Inp reads these same names as literal strings, so renaming one here needs the same change
	/// there.
	/// </summary>
	public const string P1Horizontal = "P1Horizontal";
	public const string P2Horizontal = "P2Horizontal"; 
	public const string P1Vertical = "P1Vertical";
	public const string P2Vertical = "P2Vertical";

	public const string P1Action = "P1Action";
	public const string P2Action = "P2Action";

	public const string P1Switch = "P1Switch";
	public const string P2Switch = "P2Switch";

	public const string shipWave = "wave";
	public const string shipWave_Blend = "waveBlend";
}
