/*
 * Acts as the level finish trigger. On the first entry outside GAME_OVER it raises break forces so
 * the bike and rider survive the finish. It then declares a win when the level was already
 * complete or the goals are now met, saving the completion in that case, and declares game over
 * otherwise.
 */
using UnityEngine;

public class GoldenWall : MonoBehaviour 
{
	public float bikeBreakForce;
	public float riderBreakForce;
	public LayerMask bikeLayerMask;


	public Victory victoryScreen;
	public GameOver gameOverScreen;

	private bool isBikeCaptured;


	private void OnTriggerEnter2D (Collider2D collider)
	{
		// Any collider entering counts, and only the first entry is handled.
		if(isBikeCaptured == false && GameStateManager.gameState != GameStateManager.GameState.GAME_OVER)
		{
			isBikeCaptured = true;

			// break force to save the bike from dying upon level finish
			GameObject.FindGameObjectWithTag("Bike").GetComponent<BikeController>().SetJointBreakForce(bikeBreakForce);
			GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>().SetJointBrakeForce(riderBreakForce);

			// A level that was already complete wins without checking goals again.
			if(GameManager.GetLevelData(GameManager.selectedLevelIndex).isComplete == true)
			{
				GameStateManager.gameState = GameStateManager.GameState.GAME_WON;
				victoryScreen.RevealVictoryScreen();
			}

			else
			{
				Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();

				if(goals.IsLevelComplete() == true)
				{
					GameManager.LevelData level = GameManager.GetLevelData(GameManager.selectedLevelIndex);
					level.isComplete = true;
					GameStateManager.gameState = GameStateManager.GameState.GAME_WON;
					victoryScreen.RevealVictoryScreen();
					// Completion is saved only on the first win.
					GameManager.SaveLevelData(level);
				}

				else
				{
					GameStateManager.gameState = GameStateManager.GameState.GAME_OVER;
					gameOverScreen.RevealGameOverScreen();
				}
			}
		}
	}
}
