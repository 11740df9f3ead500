using UnityEngine;

// The screens' holder: the main screen, the front panel over everything and the targets that
// gained items fly to (targets[(int)MoverSpriteTarget]).
public class ScreenGuiContainer : FunSingleton<ScreenGuiContainer>
{
	public enum MoverSpriteTarget
	{
		Energy,
		Coin,
		Crystals,
		Shop,
		ExperimentSlot0,
		ExperimentSlot1,
		ExperimentSlot2
	}

	public MainScreen MainScreenInstance;
	public Transform frontPanel;
	public Transform[] targets = new Transform[0];
	public GainedItemSpriteMover moverPrefab;
	// How far from the start point a spread sprite may set off.
	public float spreadRadius = 30f;

	public GainedItemSpriteMover setSpriteAndMove(string spriteName, MoverSpriteTarget target, Vector3 from)
	{
		return setSpriteAndMove(spriteName, target, from, 1f, Color.white, false, 0.5f);
	}

	// Null when there is no target of that kind.
	public GainedItemSpriteMover setSpriteAndMove(string spriteName, MoverSpriteTarget target, Vector3 from, float scale, Color color, bool spread, float duration, float delay = 0f)
	{
		if ((int)target >= targets.Length)
		{
			return null;
		}
		return setSpriteAndMove(spriteName, targets[(int)target].position, from, scale, color, spread, duration, delay);
	}

	// A pooled sprite set off from "from" (in world space) to "target" after delay; null without a mover prefab.
	public GainedItemSpriteMover setSpriteAndMove(string spriteName, Vector3 target, Vector3 from, float scale, Color color, bool spread, float duration, float delay = 0f)
	{
		if (moverPrefab == null)
		{
			return null;
		}
		GainedItemSpriteMover mover = moverPrefab.PoolInstantiate() as GainedItemSpriteMover;
		mover.transform.parent = frontPanel;
		mover.transform.position = from;
		if (spread)
		{
			mover.transform.localPosition += (Vector3)(Random.insideUnitCircle * spreadRadius);
		}
		FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(mover.sprite, spriteName, scale);
		mover.sprite.color = color;
		mover.flyTo(target, duration, delay);
		return mover;
	}
}
