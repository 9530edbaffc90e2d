/*
 * Spawns short-lived visual effects over board cells. Most methods take a prefab from the
 * "PoolManager" pool and parent it under PuddingEffectCanvas; score labels go under
 * PuddingEffectTextCanvas instead. Each is positioned with PP_Utils.GetPos for the cell, starts an
 * Animator state or GAF clip, and is handed to DespawnEffect, which returns it to the pool after a
 * fixed delay of 0.4 to 1.3 seconds. The ice effect works differently: it toggles images already
 * attached to the pudding at that cell, and its coroutine only hides the break image. Methods that
 * read PP_GamePlayDatas.PuddingTile rely on the cell holding a pudding when called.
 */
using UnityEngine;
using System.Collections;

public class PP_GamePlay_EffectManager : MonoBehaviour {
	public GameObject PuddingEffectCanvas;
	public GameObject PuddingEffectTextCanvas;
	/// <summary>
	/// The first matching branch wins. Seven colors map to states of the same name. Next, a cell
	/// whose pudding type is RAINBOW plays "Rainbow", and only after that is the RAINBOW color
	/// checked. If none of these match, no state is played and the Animator is left as it is.
	/// </summary>
	public void Play_Effect_PuddingExplosion(int posX, int posY, PP_DefType.PUDDING_COLOR colorType)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_Pudding_Explosion").gameObject;
		inst.transform.parent = PuddingEffectCanvas.transform;
		inst.transform.localPosition = PP_Utils.GetPos (posX, posY);

		Animator goA = inst.GetComponent<Animator>();

		if(colorType == PP_DefType.PUDDING_COLOR.BLUE)
			goA.Play ("Blue");
		else if(colorType == PP_DefType.PUDDING_COLOR.GREEN)
			goA.Play ("Green");
		else if(colorType == PP_DefType.PUDDING_COLOR.RED)
			goA.Play ("Red");
		else if(colorType == PP_DefType.PUDDING_COLOR.YELLOW)
			goA.Play ("Yellow");
		else if(colorType == PP_DefType.PUDDING_COLOR.ORANGE)
			goA.Play ("Orange");
		else if(colorType == PP_DefType.PUDDING_COLOR.PURPLE)
			goA.Play ("Purple");
		else if(colorType == PP_DefType.PUDDING_COLOR.BLACK)
			goA.Play ("Black");
		else if(PP_GamePlayDatas.PuddingTile [posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
			goA.Play ("Rainbow");
		else if(colorType == PP_DefType.PUDDING_COLOR.RAINBOW)
			goA.Play ("Rainbow");

		// The explosion object goes back to the pool after 1.0 second.
		StartCoroutine (DespawnEffect (inst, 1.0f));
	}
	public void Play_Effect_TimePuddingBomb(int posX, int posY)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_bomeExplosion").gameObject;
		inst.transform.parent = PuddingEffectCanvas.transform;

		Vector3 pos = PP_Utils.GetPos (posX, posY);
		inst.transform.localPosition = pos;
		// Reparenting keeps the world scale, so the local scale is reset to 1 under the canvas.
		inst.transform.localScale = new Vector3(1,1,1);

		Animator goA = inst.GetComponent<Animator>();
		goA.Play ("ani_bombExplosion");

		StartCoroutine (DespawnEffect(inst, 0.5f));
	}
	/// <summary>
	/// Always colors the label BLUE, regardless of the cell's pudding. The label is returned to the
	/// pool after 1.0 second.
	/// </summary>
	public void Play_Effect_GetParadeScore(int posX, int posY, int score)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("EffectLabel_Score").gameObject;
		inst.transform.parent = PuddingEffectTextCanvas.transform;
		inst.transform.localPosition = PP_Utils.GetPos (posX, posY);
		inst.transform.localScale = new Vector3(1,1,1);
		inst.GetComponent<PP_EffectLabel_Score>().ShowTextEffect(score, PP_DefType.PUDDING_COLOR.BLUE);
		StartCoroutine (DespawnEffect (inst, 1.0f));
	}

	public void Play_Effect_GetPuddingScore(int posX, int posY, int score)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("EffectLabel_Score").gameObject;
		inst.transform.parent = PuddingEffectTextCanvas.transform;
		inst.transform.localPosition = PP_Utils.GetPos (posX, posY);
		inst.transform.localScale = new Vector3(1,1,1);

		// The label color comes from the pudding recorded at the cell at the moment of the call.
		inst.GetComponent<PP_EffectLabel_Score>().ShowTextEffect(score, PP_GamePlayDatas.PuddingTile [posX, posY].PuddingColor);
		StartCoroutine (DespawnEffect (inst, 1.0f));
	}

	/// <summary>
	/// Hides the intact ice image and plays the break clip on the pudding's own child object. After
	/// 0.6 seconds only the break image is hidden again, so Img_Ice stays off.
	/// </summary>
	public void Play_Effect_Ice(int posX, int posY)
	{
		PP_SoundManager.PlaySound_Ice_break ();

		PP_GamePlayDatas.PuddingTile [posX, posY].PuddingClass.Img_Ice_Break.SetActive (true);
		PP_GamePlayDatas.PuddingTile [posX, posY].PuddingClass.Img_Ice.gameObject.SetActive (false);
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Ice_Break.GetComponent<GAF.Core.GAFMovieClip>().play();

		// The PP_Pudding is captured now. If the cell's pudding changes during the wait, the
		// original pudding's break image is the one that gets hidden.
		StartCoroutine (DespawnEffect_ForIce (PP_GamePlayDatas.PuddingTile [posX, posY].PuddingClass, 0.6f));
	}

	/// <summary>
	/// Nothing is returned to the pool here. It only deactivates the break image that
	/// Play_Effect_Ice turned on.
	/// </summary>
	public IEnumerator DespawnEffect_ForIce(PP_Pudding go, float dTime)
	{
		yield return new WaitForSeconds (dTime);

		go.Img_Ice_Break.SetActive (false);
	}

	public void Play_Effect_PumpkinFire(int posX, int posY)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("ani_pumpkin").gameObject;
		inst.transform.parent = PuddingEffectCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (posX, posY);
		inst.transform.localPosition = pos;
		inst.transform.localScale = new Vector3(1,1,1);
		// The spawned object is activated explicitly before its Animator is played.
		inst.SetActive(true);

		Animator goA = inst.GetComponent<Animator>();
		goA.Play ("Pumpkin_bomb");

		StartCoroutine (DespawnEffect (inst, 0.5f));
	}
	public void Play_Effect_Fog(int posX, int posY)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_Change").gameObject;

		inst.transform.parent = PuddingEffectCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (posX, posY);
		inst.transform.localPosition = pos;
		inst.transform.localScale = new Vector3(1,1,1);
		inst.SetActive(true);

		Animator goA = inst.GetComponent<Animator>();
		goA.Play ("Effect_Change");

		StartCoroutine (DespawnEffect (inst, 0.5f));
	}
	public void Play_Effect_Mold(int posX, int posY)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_PuddingMold").gameObject;

		inst.transform.parent = PuddingEffectCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (posX, posY);
		inst.transform.localPosition = pos;
		inst.transform.localScale = new Vector3(1,1,1);

		Animator goA = inst.GetComponent<Animator>();
		goA.Play ("Effect_PuddingMold");

		StartCoroutine (DespawnEffect (inst, 0.5f));
	}
	public void Play_Effect_Bacteria(int posX, int posY)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_BacteriaDelete").gameObject;

		inst.transform.parent = PuddingEffectCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (posX, posY);
		inst.transform.localPosition = pos;
		inst.transform.localScale = new Vector3(1,1,1);

		Animator goA = inst.GetComponent<Animator>();
		goA.Play ("BacteriaDelete");

		StartCoroutine (DespawnEffect (inst, 0.4f));
	}
	public void Play_Effect_IceBreak(int posX, int posY)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_Ice_Break").gameObject;

		inst.transform.parent = PuddingEffectCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (posX, posY);

		// The ice break effect is offset by 7 right and 6 up from the cell and drawn at double
		// size.
		pos.x += 7.0f;
		pos.y += 6.0f;

		inst.transform.localPosition = pos;
		inst.transform.localScale = new Vector3(2f,2f,1);

		Animator goA = inst.GetComponent<Animator>();
		goA.Play ("Effect_Ice_Break");

		StartCoroutine (DespawnEffect (inst, 0.4f));
	}

	/// <summary>
	/// Shared by every pooled effect above. Unlike the chocolate coroutines, it despawns without an
	/// IsSpawned check, so each spawned effect is passed here exactly once.
	/// </summary>
	public IEnumerator DespawnEffect(GameObject go, float dTime)
	{
		yield return new WaitForSeconds (dTime);

		PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(go.transform);
	}

	public void Play_Effect_Blizzard(int posX, int posY)
	{
		GameObject inst = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Ef_blizzard").gameObject;

		inst.transform.parent = PuddingEffectCanvas.transform;
		Vector3 pos = PP_Utils.GetPos (posX, posY);

		pos.x += 7.0f;
		pos.y += 6.0f;
		// The z value is forced to -50 in canvas-local space, replacing the z that GetPos
		// returned.
		pos.z = -50.0f;

		inst.transform.localPosition = pos;
		inst.transform.localScale = new Vector3(1.0f,1.0f,1);

		// Driven by a GAF movie clip rather than an Animator, and kept for 1.3 seconds, the
		// longest delay in this class.
		GAF.Core.GAFMovieClip goG = inst.GetComponent<GAF.Core.GAFMovieClip>();
		goG.play();


		StartCoroutine (DespawnEffect (inst, 1.3f));
	}
}
