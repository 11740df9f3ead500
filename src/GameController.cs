using UnityEngine;

public class GameController : FunSingleton<GameController>
{
	public bool isInGame;
}
