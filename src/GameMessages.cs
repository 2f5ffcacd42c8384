/*
 * Copies Game_Resources.gameTextValue into the label whenever the object is enabled.
 */
using UnityEngine;

public class GameMessages : MonoBehaviour
{
    public UILabel label;
    private Game_Resources gameResources;

    // Use this for initialization
    private void Start()
    {
        gameResources = Game_Resources.FindGameResources();
    }

    private void OnEnable()
    {
        Debug.Log("GameText Enable");
        ChangeValue();
    }

    public void ChangeValue()
    {
        // OnEnable can run before Start, so the lookup is repeated here while still unset.
        if (!gameResources)
        {
            gameResources = Game_Resources.FindGameResources();
        }

        if (gameResources)
        {
            label.text = gameResources.gameTextValue;
        }
    }
}
