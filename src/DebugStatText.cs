/*
 * Shows a live debug readout of object-pool usage. Each frame it asks ObjectPool.CountPooled about
 * pooled LevelManager objects, keeps the highest count seen for each in MaxCounts, and writes
 * current and peak values to the attached Text. Each pooled object owns a fixed MaxCounts slot,
 * and the text is written in a different order from the slots. Peaks only grow while this
 * component lives, because Awake is the only place the array is made.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugStatText : MonoBehaviour {

	/// <summary>
	/// High-water marks indexed by fixed slot. 50 entries are allocated and slots 0 to 31 are
	/// written.
	/// </summary>
	private int[] MaxCounts;

	private Text _text;
	
	/// <summary>
	/// The array must exist before the first Update, and Awake runs first, so nothing in Update
	/// checks it.
	/// </summary>
	void Awake () {
		MaxCounts = new int[50];
		_text = GetComponent<Text>();
	}
	
	void Update () {
		// Returns before any work without a Text component or a LevelManager instance, so peaks
		// freeze and the label keeps its old text until both exist.
		if (!_text || !Manager<LevelManager>.Instance) return;
		
		// Each line compares the current count with its slot's peak and stores it only when it is
		// strictly greater. For example, counts of 3, 7 and then 5 leave the slot at 7.
		// CountPooled is called again for the assignment.
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.Walrus) 			> MaxCounts[0])  MaxCounts[0]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.Walrus);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.Seal) 			> MaxCounts[1])  MaxCounts[1]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.Seal);
		// Slots 2 and 3 hold IceWall[0] and [1], while IceWall[2] sits in slot 31 at the end, so
		// adding a wall means choosing a free slot.
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[0] ) 		> MaxCounts[2])  MaxCounts[2]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[0]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[1] ) 		> MaxCounts[3])  MaxCounts[3]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[1]);
		// Slots 4 to 6 follow IceHoles[0] to [2], shown in the text as Pool1 to Pool3.
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[0] ) 	> MaxCounts[4])  MaxCounts[4]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[0]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[1] ) 	> MaxCounts[5])  MaxCounts[5]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[1]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[2] ) 	> MaxCounts[6])  MaxCounts[6]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[2]);
		// Slots 7 to 10 follow SnowTiles[0] to [3].
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[0] ) 	> MaxCounts[7])  MaxCounts[7]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[0]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[1] ) 	> MaxCounts[8])  MaxCounts[8]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[1]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[2] ) 	> MaxCounts[9])  MaxCounts[9]  = ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[2]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[3] ) 	> MaxCounts[10]) MaxCounts[10] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.SnowTiles[3]);
		// Slots 11 and 12 follow WaterTiles[0] and [1], shown as Water1 and Water2.
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.WaterTiles[0] ) 	> MaxCounts[11]) MaxCounts[11] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.WaterTiles[0]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.WaterTiles[1] ) 	> MaxCounts[12]) MaxCounts[12] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.WaterTiles[1]);
		// Slots 13 to 15 follow FloatingIce[0] to [2].
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[0] ) 	> MaxCounts[13]) MaxCounts[13] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[0]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[1] ) 	> MaxCounts[14]) MaxCounts[14] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[1]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[2] ) 	> MaxCounts[15]) MaxCounts[15] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[2]);
		// Slots 16 to 18 hold the three fish kinds, read from NormalFish, PoisonFishObject and
		// GoldFishObject.
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.NormalFish ) 		> MaxCounts[16]) MaxCounts[16] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.NormalFish);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.PoisonFishObject )> MaxCounts[17]) MaxCounts[17] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.PoisonFishObject);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.GoldFishObject ) 	> MaxCounts[18]) MaxCounts[18] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.GoldFishObject);
		// Slots 19 to 30 follow ShoreTiles[0] to [11]. The array lookups index into the
		// LevelManager lists and expect those entries to exist.
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[0] ) 	> MaxCounts[19]) MaxCounts[19] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[0]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[1] ) 	> MaxCounts[20]) MaxCounts[20] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[1]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[2] ) 	> MaxCounts[21]) MaxCounts[21] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[2]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[3] ) 	> MaxCounts[22]) MaxCounts[22] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[3]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[4] ) 	> MaxCounts[23]) MaxCounts[23] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[4]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[5] ) 	> MaxCounts[24]) MaxCounts[24] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[5]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[6] ) 	> MaxCounts[25]) MaxCounts[25] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[6]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[7] ) 	> MaxCounts[26]) MaxCounts[26] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[7]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[8] ) 	> MaxCounts[27]) MaxCounts[27] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[8]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[9] ) 	> MaxCounts[28]) MaxCounts[28] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[9]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[10] ) 	> MaxCounts[29]) MaxCounts[29] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[10]);
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[11] ) 	> MaxCounts[30]) MaxCounts[30] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.ShoreTiles[11]);
		// Slot 31 comes after the shore tiles, so IceWall[2] keeps its own peak without shifting
		// the other slots.
		if (ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[2] ) 		> MaxCounts[31]) MaxCounts[31] = ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[2]);

		// Each line reads "Name: current (peak)". For example, "Walrus: 3 (7)" means 3 now and at
		// most 7 seen. The peak is taken from the slot that matches each name, not in slot order,
		// so IceWall2 shows slot 31.
		_text.text = 
			"Walrus: "+ 	 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.Walrus) +				" ("+MaxCounts[0]+")" +
			"\nSeal: "+ 		ObjectPool.CountPooled(Manager<LevelManager>.Instance.Seal) +				" ("+MaxCounts[1]+")" +
			"\nIceWall0: "+ 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[0]) +			" ("+MaxCounts[2]+")" +
			"\nIceWall1: "+ 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[1]) +			" ("+MaxCounts[3]+")" +
			"\nIceWall2: "+ 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceWall[2]) +			" ("+MaxCounts[31]+")" +
			"\nPool1: "+ 	 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[0]) +		" ("+MaxCounts[4]+")" +
			"\nPool2: "+ 	 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[1]) +		" ("+MaxCounts[5]+")" +
			"\nPool3: "+ 	 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.IceHoles[2]) +		" ("+MaxCounts[6]+")" +
			"\nFloatingIce1: "+ ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[0]) +	" ("+MaxCounts[13]+")" +
			"\nFloatingIce2: "+ ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[1]) +	" ("+MaxCounts[14]+")" +
			"\nFloatingIce3: "+ ObjectPool.CountPooled(Manager<LevelManager>.Instance.FloatingIce[2]) +	" ("+MaxCounts[15]+")" +
			"\nWater1: "+		ObjectPool.CountPooled(Manager<LevelManager>.Instance.WaterTiles[0]) +		" ("+MaxCounts[11]+")" +
			"\nWater2: "+		ObjectPool.CountPooled(Manager<LevelManager>.Instance.WaterTiles[1]) +		" ("+MaxCounts[12]+")" +
			"\nNormalFish: "+ 	ObjectPool.CountPooled(Manager<LevelManager>.Instance.NormalFish) +			" ("+MaxCounts[16]+")" +
			"\nPoisonFish: "+	ObjectPool.CountPooled(Manager<LevelManager>.Instance.PoisonFishObject) +	" ("+MaxCounts[17]+")" +
			"\nGoldFish: "+	ObjectPool.CountPooled(Manager<LevelManager>.Instance.GoldFishObject) +		" ("+MaxCounts[18]+")" +
			"\n";
	}
}
