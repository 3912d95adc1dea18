using UnityEngine;

/// <summary>
/// The cash shop panel: shown over the menu while the player buys cash packs.
/// </summary>
public class Shop : MonoBehaviour
{
    private GameStateManager.GameState stateBeforeOpening;

    public void Open()
    {
        stateBeforeOpening = GameStateManager.gameState;
        GameStateManager.gameState = GameStateManager.GameState.SHOP;
        SetVisible(true);
    }

    public void Close()
    {
        GameStateManager.gameState = stateBeforeOpening;
        SetVisible(false);
    }

    private void SetVisible(bool isVisible)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = isVisible ? 1 : 0;
        group.blocksRaycasts = isVisible;
        group.interactable = isVisible;
    }
}
