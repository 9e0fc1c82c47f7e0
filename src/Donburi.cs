using UnityEngine;

// どんぶり：最初の基礎食材となるので、おもいっきり初期化しちゃう
public class Donburi : GeneralFood {

	void Start () {
        IsStacked = true;
        // Marking the bowl as already stacked, fixed and merged keeps the stacking logic from
        // treating it as a food still to be connected.
        AlreadyConnected = true; // また接触判定されたら困るから設定する
        IsFixed = true;
        IsMerged = true;
        // The last parameter is infinite, presumably a break limit, so the bowl base is never torn
        // off.
        SetParameters(0, 0, 0, 0, 0, 1.0f, 0, 0, float.PositiveInfinity);
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
