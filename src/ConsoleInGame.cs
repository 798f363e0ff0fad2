/*
 * A debug console reads commands from an input field. OnGUI passes the text to ParseText when the
 * field has focus, holds text and Return is down. ParseText either resets the scene's press
 * upgrade levels to 1 or adds 10000 gold, and appends a status line to StatusText. When isrelise
 * is set, Start hides the console object.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
public class ConsoleInGame : MonoBehaviour
{
    public bool isrelise;

    public enum ConsoleComand
    {
        InvalideCommand,
        hp_reset_press,
        add_10k_gold
    }

    public InputField InputConsole;
    public GameObject ConsoleObj;
    public Text StatusText;

    void Start()
    {
        
        if (isrelise)
        {
            ConsoleObj.SetActive(false);
        }
    }




    void OnGUI()
    {
        if (InputConsole.isFocused)
        {
            if (InputConsole.text != string.Empty)
            {
                // Clearing the text right after parsing stops later OnGUI calls, made while Return
                // is still held, from running the command again.
                if (Input.GetKey(KeyCode.Return))
                {
                    ParseText (InputConsole.text);
                    InputConsole.text = string.Empty;
                }
            }
        }
    }

	private void ParseText(string command)
    {
        ConsoleComand tempComand = ConsoleComand.InvalideCommand;
        try
        {
            // Enum.Parse is case-sensitive here and also accepts numbers. For example, "1" gives
            // hp_reset_press, "0" gives InvalideCommand, and an undefined value such as "7" falls
            // to default.
            tempComand = (ConsoleComand)System.Enum.Parse(typeof(ConsoleComand), command);
        }
        catch (Exception) {
            StatusText.text += " \n Invalide Command";
            return;
        }

        switch (tempComand)
        {
            case ConsoleComand.InvalideCommand:
                StatusText.text += " \n Invalide Command";
                break;
            case ConsoleComand.hp_reset_press:
                // This takes the first active pressBuster found in the scene.
                pressBuster tempPressBuster = FindObjectOfType<pressBuster>();
                tempPressBuster.MechanismIntLevel = 1;
                tempPressBuster.monometrIntLevel = 1;
                tempPressBuster.platformIntLevel = 1;
                tempPressBuster.pressIntLevel = 1;
                // The reset press is handed to the upgrade popup, as GameController.Start does for
                // the spawned press.
                GameController.Instance.UpgradePopUp.InitializePP(tempPressBuster);
                StatusText.text += " \n press "+ tempPressBuster.ValuerPressKey+ " reseted";
                break;
            case ConsoleComand.add_10k_gold:
                GlobalStats.GlobalObserver.GoldMoney += 10000;
                StatusText.text += " \n press 10000 coins";
                break;
            default:
                StatusText.text += " \n Invalide Command";
                break;
        }
    }
}
