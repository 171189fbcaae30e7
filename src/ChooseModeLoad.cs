using UnityEngine;

/// <summary>
/// Choose mode when loading from menu (after game over window)
/// </summary>
public class ChooseModeLoad : MonoBehaviour 
{
    /// <summary>
    /// normal mode button in not selected state
    /// </summary>
    public GameObject btn_normal_mode;
    /// <summary>
    /// normal mode button in selected state
    /// </summary>
    public GameObject btn_normal_mode_selected;

    private bool selected;

    /// <summary>
    /// Set normal mode button as not selected
    /// </summary>
    void OnEnable()
    {
        // Reset on each enable, so Start is ignored until normal mode is clicked again.
        selected = false;
        GameData.Instance.inMainMenu = false;
        ResetNormalModeButton(false);
    }

    /// <summary>
    /// Close window when escape pressed
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape behaves like a back button and hands control back to the main menu.
            gameObject.SetActive(false);
            GameData.Instance.inMainMenu = true;
        }
    }

    /// <summary>
    /// Switching between not selected mode and selected mode.
    /// </summary>
    void ResetNormalModeButton(bool selected)
    {
        btn_normal_mode.SetActive(!selected);
        btn_normal_mode_selected.SetActive(selected);
    }

    /// <summary>
    /// Invoked by normal mode button when clicked.
    /// Sets normal mode as selected and GameData variable accordingly
    /// </summary>
    public void NormalMode()
    {
        selected = true;
        ResetNormalModeButton(true);
        // Only gameMode is set; challengeMode and loadFromMenu keep whatever values they had.
        GameData.Instance.gameMode = GameMode.normal;
    }

    /// <summary>
    /// Invoked by start button.
    /// If selected loads gameplay
    /// </summary>
    public void ChooseMode()
    {
        if (selected)
        {
            Functions.LoadLoading();           
        }
    }
}
