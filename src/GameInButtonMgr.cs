/*
 * Turns a UI button's click or press into the UIGameIn call chosen by function; logic fetches
 * UIGameIn.instance on first use and keeps it.
 */
using UnityEngine;


public class GameInButtonMgr : MonoBehaviour
{

    public enum ButtonFunction
    {
        SwitchGun,
        SwitchMine,
        SwitchGunFromMine,
        PutMine,
        Tip,
        pnTip
    }

    private UIGameIn _logic;

    private UIGameIn logic
    {
        get
        {
            if (_logic == null)
            {
                _logic = UIGameIn.instance;
            }
            return _logic;
        }
    }

    public ButtonFunction function;


    void OnClick()
    {
        switch (function)
        {
            case ButtonFunction.SwitchGun:

                logic.SwitchGun(logic.pickGunId); break;
            case ButtonFunction.SwitchMine:

                // SwitchMine and SwitchGunFromMine swap with each other, so one button alternates
                // between mine and gun on each click.
                logic.ClickMineHand(); function = ButtonFunction.SwitchGunFromMine; break;
            case ButtonFunction.SwitchGunFromMine:
                logic.ClickGunHand(logic.GunDate); function = ButtonFunction.SwitchMine; break;
            case ButtonFunction.Tip:
				logic.ShowTips(); break;
			case ButtonFunction.pnTip:
				logic.ReplayGame();break;

        }
    }


    void OnPress(bool isPressed)
    {
        // PutMine is not handled on click; while the component is enabled, it mirrors the press
        // state into isPressMine.
        if (enabled && function == ButtonFunction.PutMine)
        {
            logic.isPressMine = isPressed;
        }
    }
}
