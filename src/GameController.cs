using UnityEngine;

public class GameController : FunSingleton<GameController>
{
	public bool isInGame;

	// The game's start brings the ads up.
	void Start()
	{
		FunSingleton<ChartboostManager>.Instance.InitChartboost();
	}
}
