/*
 * Manages the chocolate blockers on the board, which have three levels. SetChocolateTiles takes a
 * level 1, 2 or 3 chocolate prefab from the pool named "PoolManager", places it at a grid cell
 * under ChocolateCanvas, and records both the object and its level in
 * PP_GamePlayDatas.ExternalTile. DestroyChocolateTiles lowers a cell by one level and starts an
 * explosion coroutine. The coroutine shows a pooled ChocoBreak animation and despawns the current
 * chocolate object. For levels 2 and 3 it also respawns the next lower level through
 * SetChocolateTiles, then returns the break effect to the pool after 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class PP_GamePlay_ChocolateManager : MonoBehaviour {
	public PP_GameClearManager mPP_GameClearManager;
	public GameObject ChocolateCanvas;
	/// <summary>
	/// A type outside 1 to 3 does nothing. The three branches differ only in the prefab name and
	/// the recorded TARGET_CHOCOLATE level.
	/// </summary>
	public void SetChocolateTiles(int x, int y, int type)
	{
		if(type == 1)
		{
			GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Chocolate").gameObject;
			// Assigning transform.parent keeps the world transform, so the local position and
			// scale are set after reparenting. That makes them relative to ChocolateCanvas.
			inst.transform.parent = ChocolateCanvas.transform;
			inst.transform.localPosition = PP_Utils.GetPos (x, y);
			inst.GetComponent<Chocolate>().PosX = x;
			inst.GetComponent<Chocolate>().PosY = y;
			inst.transform.localScale = new Vector3(1,1,1);

			// The cell keeps this object in PuddingGameObject so the explosion coroutines can
			// despawn it later. The old reference is overwritten without being despawned, so the
			// coroutines despawn the old object before calling this method again.
			PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject = inst;
			PP_GamePlayDatas.ExternalTile[x, y].PosX = x;
			PP_GamePlayDatas.ExternalTile[x, y].PosY = y;
			PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1;
		}
		else if(type == 2)
		{
			GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Chocolate_2").gameObject;
			inst.transform.parent = ChocolateCanvas.transform;
			inst.transform.localPosition = PP_Utils.GetPos (x, y);
			inst.GetComponent<Chocolate>().PosX = x;
			inst.GetComponent<Chocolate>().PosY = y;
			inst.transform.localScale = new Vector3(1,1,1);

			PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject = inst;
			PP_GamePlayDatas.ExternalTile[x, y].PosX = x;
			PP_GamePlayDatas.ExternalTile[x, y].PosY = y;
			PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2;
		}
		else if(type == 3)
		{
			GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Chocolate_3").gameObject;
			inst.transform.parent = ChocolateCanvas.transform;
			inst.transform.localPosition = PP_Utils.GetPos (x, y);
			inst.GetComponent<Chocolate>().PosX = x;
			inst.GetComponent<Chocolate>().PosY = y;
			inst.transform.localScale = new Vector3(1,1,1);

			PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject = inst;
			PP_GamePlayDatas.ExternalTile[x, y].PosX = x;
			PP_GamePlayDatas.ExternalTile[x, y].PosY = y;
			PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3;
		}
	}
	/// <summary>
	/// Type 1 acts unconditionally, so every call plays the sound and rechecks the quota. Types 2
	/// and 3 act only when the stored level equals the type. For example, a cell at CHOCOLATE_3 hit
	/// with type 3 becomes CHOCOLATE_2 at once; a second type 3 hit in the same frame then finds
	/// CHOCOLATE_2 and is ignored.
	/// </summary>
	public void DestroyChocolateTiles(int x, int y, int type)
	{
		if(type == 1)
		{
			PP_SoundManager.PlaySound_DestroyChoco();

			// The cell is marked NORMAL before CheckCurrentQuota runs. The chocolate object itself
			// is removed inside the coroutine.
			PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.NORMAL;
			mPP_GameClearManager.CheckCurrentQuota();

			StartCoroutine (PlayExplosionEffect(x, y));
		}
		else if(type == 2)
		{
			if(PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2)
			{
				PP_SoundManager.PlaySound_DestroyChoco();

				// The level drops synchronously, before the coroutine swaps the visual. The
				// coroutine's call to SetChocolateTiles(x, y, 1) then writes CHOCOLATE_1 again,
				// which matches this value.
				PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1;
				StartCoroutine (PlayExplosionEffect_2(x, y));
			}
		}
		else if(type == 3)
		{
			if(PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3)
			{
				PP_SoundManager.PlaySound_DestroyChoco();

				PP_GamePlayDatas.ExternalTile[x, y].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2;
				StartCoroutine (PlayExplosionEffect_3(x, y));
			}
		}
	}
	/// <summary>
	/// StartCoroutine runs the body up to the first yield immediately. The break effect therefore
	/// appears, and the chocolate is despawned, in the same frame as the destroy call. The effect
	/// sits 3.5 units right of and 1 unit below the cell position in canvas-local space.
	/// </summary>
	IEnumerator PlayExplosionEffect(int x, int y)
	{
		GameObject chocoBreakGO = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("ChocoBreak").gameObject;
		chocoBreakGO.transform.parent = ChocolateCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (x, y);
		pos.x += 3.5f;
		pos.y -= 1.0f;

		chocoBreakGO.transform.localPosition = pos;
		chocoBreakGO.GetComponent<Animator>().Play("ChocoBreak");

		// PuddingGameObject is not cleared after despawning. The IsSpawned check keeps a later
		// call from despawning an object the pool no longer holds as spawned.
		if(PathologicalGames.PoolManager.Pools["PoolManager"].IsSpawned (PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject.transform))
		{
			PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject.transform);
		}

		// WaitForSeconds uses scaled time, so the break effect lasts 0.4 seconds of game time.
		yield return new WaitForSeconds (0.4f);

		if(PathologicalGames.PoolManager.Pools["PoolManager"].IsSpawned (chocoBreakGO.transform))
		{
			PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(chocoBreakGO.transform);
		}
	}
	IEnumerator PlayExplosionEffect_2(int x, int y)
	{
		GameObject chocoBreakGO = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("ChocoBreak").gameObject;
		chocoBreakGO.transform.parent = ChocolateCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (x, y);
		pos.x += 3.5f;
		pos.y -= 1.0f;

		chocoBreakGO.transform.localPosition = pos;
		chocoBreakGO.GetComponent<Animator>().Play("ChocoBreak");

		if(PathologicalGames.PoolManager.Pools["PoolManager"].IsSpawned (PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject.transform))
		{
			PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject.transform);
		}

		// This must come after the despawn above, because SetChocolateTiles replaces the
		// PuddingGameObject reference that the despawn reads.
		SetChocolateTiles(x, y, 1);

		yield return new WaitForSeconds (0.4f);

		if(PathologicalGames.PoolManager.Pools["PoolManager"].IsSpawned (chocoBreakGO.transform))
		{
			PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(chocoBreakGO.transform);
		}
	}
	IEnumerator PlayExplosionEffect_3(int x, int y)
	{
		GameObject chocoBreakGO = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("ChocoBreak").gameObject;
		chocoBreakGO.transform.parent = ChocolateCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (x, y);
		pos.x += 3.5f;
		pos.y -= 1.0f;

		chocoBreakGO.transform.localPosition = pos;
		chocoBreakGO.GetComponent<Animator>().Play("ChocoBreak");

		if(PathologicalGames.PoolManager.Pools["PoolManager"].IsSpawned (PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject.transform))
		{
			PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(PP_GamePlayDatas.ExternalTile[x, y].PuddingGameObject.transform);
		}

		// The same swap as the level 2 path, but it respawns a level 2 chocolate and records
		// CHOCOLATE_2.
		SetChocolateTiles(x, y, 2);

		yield return new WaitForSeconds (0.4f);

		if(PathologicalGames.PoolManager.Pools["PoolManager"].IsSpawned (chocoBreakGO.transform))
		{
			PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(chocoBreakGO.transform);
		}
	}
}
