/*
 * Hides the control overlay through its Animator once the game is over or won.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour 
{
	private bool isHidden;

	private void Start()
	{
	}
	
	private void Update()
	{
		if(GameStateManager.gameState == GameStateManager.GameState.GAME_OVER || GameStateManager.gameState == GameStateManager.GameState.GAME_WON)
		{
			if(isHidden == false)
			{
				HideControlls();
				// The flag is never cleared, so the hide runs only once for this component's
				// lifetime.
				isHidden = true;
			}
		}
	}

	public void RevealControlls()
	{
		GetComponent<Animator>().SetBool("Showing", true);
	}

	public void HideControlls()
	{
		GetComponent<Animator>().SetBool("Showing", false);
	}
}
