/*
 * Wraps the Controls input asset in a static facade. The Hold and vector properties poll action
 * values directly, and the events re-raise action callbacks so other code can subscribe without
 * touching the asset. Init must run before any property is read, since every property dereferences
 * Controls. Custom bindings travel through UserSettingsData as JSON: Init applies them and
 * SaveCustomControls writes the current overrides back.
 */
using System;
using UnityEngine;
// ReSharper disable CheckNamespace

public static class PlayerInputs
{
    public static Controls Controls;

    /// <summary>
    /// Each Hold property treats an action value above 0.1 as held, which covers both buttons
    /// reading 0 or 1 and analog triggers.
    /// </summary>
    public static bool HoldMoveSlow => Controls.Gameplay.MoveSlow.ReadValue<float>() > 0.1f;

    public static bool HoldDebugDezoom => Controls.Gameplay.Interact.ReadValue<float>() > 0.1f;

    public static bool HoldTeleport => Controls.Gameplay.Teleport.ReadValue<float>() > 0.1f;

    public static bool HoldBoost => Controls.Gameplay.Boost.ReadValue<float>() > 0.1f;

    public static bool HoldDash => Controls.Gameplay.Dash.ReadValue<float>() > 0.1f;

    public static bool HoldSupershot => Controls.Gameplay.Supershot.ReadValue<float>() > 0.1f;

    public static bool HoldShootMouse => Controls.Gameplay.ShootMouse.ReadValue<float>() > 0.1f;

    public static event Action PowerBomb;
    public static event Action PowerSlow;
    public static event Action PowerAlly;
    public static event Action Teleport;
    public static event Action Emote;
    public static event Action Boost;
    public static event Action Interact;
    public static event Action Dash;
    public static event Action Supershot;
    public static event Action Inventory;
    public static event Action Map;
    public static event Action Pause;
    public static event Action Escape;
    public static event Action Submit;
    public static event Action Cancel;
    public static event Action Downgrade;
    public static event Action MenuRight;
    public static event Action MenuLeft;
    public static event Action RightPanel;
    public static event Action LeftPanel;
    public static event Action DeleteSave;
    public static event Action Skip;

    public static Vector2 MapZoom => Controls.Menu.MapZoom.ReadValue<Vector2>();

    public static Vector2 MenuNavigate => Controls.Menu.Navigate.ReadValue<Vector2>();

    public static Vector2 Move => Controls.Gameplay.Move.ReadValue<Vector2>();

    public static Vector2 Shoot => Controls.Gameplay.Shoot.ReadValue<Vector2>();

    public static void Init()
    {
        // Repeat calls return early, so the asset is built once and the handlers below are never
        // subscribed twice, which would raise each event twice per press.
        if (Controls != null)
            return;

        Controls = new Controls();

        var jsonCustomControls = UserSettingsData.CustomControls;
        if (!string.IsNullOrEmpty(jsonCustomControls))
        {
            // Overrides are applied before Enable, so the bindings are already customized when
            // input first becomes active.
            Controls.LoadBindingOverridesFromJson(jsonCustomControls, true);
        }

        Controls.Enable();

        // Boost is raised on started, at the first moment of the press, while the other actions
        // wait for performed, whose timing depends on each action's interactions. The ?. makes
        // raising an event with no subscriber a no-op.
        Controls.Gameplay.Boost.started += obj => { Boost?.Invoke(); };
        Controls.Gameplay.Emote.performed += obj => { Emote?.Invoke(); };
        Controls.Gameplay.Teleport.performed += obj => { Teleport?.Invoke(); };
        Controls.Gameplay.PowerBomb.performed += obj => { PowerBomb?.Invoke(); };
        Controls.Gameplay.PowerSlow.performed += obj => { PowerSlow?.Invoke(); };
        Controls.Gameplay.PowerAlly.performed += obj => { PowerAlly?.Invoke(); };
        Controls.Gameplay.Interact.performed += obj => { Interact?.Invoke(); };
        Controls.Gameplay.Dash.performed += obj => { Dash?.Invoke(); };
        Controls.Gameplay.Supershot.performed += obj => { Supershot?.Invoke(); };
        Controls.Gameplay.Inventory.performed += obj => { Inventory?.Invoke(); };
        Controls.Gameplay.Map.performed += obj => { Map?.Invoke(); };

        Controls.Menu.Pause.performed += obj => { Pause?.Invoke(); };
        Controls.Menu.Submit.performed += obj => { Submit?.Invoke(); };
        Controls.Menu.Cancel.performed += obj => { Cancel?.Invoke(); };
        Controls.Menu.Escape.performed += obj => { Escape?.Invoke(); };
        Controls.Menu.Skip.performed += obj => { Skip?.Invoke(); };

        Controls.Menu.Downgrade.performed += obj => { Downgrade?.Invoke(); };
        Controls.Menu.Right.performed += obj => { MenuRight?.Invoke(); };
        Controls.Menu.Left.performed += obj => { MenuLeft?.Invoke(); };
        Controls.Menu.RightPanel.performed += obj => { RightPanel?.Invoke(); };
        Controls.Menu.LeftPanel.performed += obj => { LeftPanel?.Invoke(); };

        Controls.Menu.DeleteSave.performed += obj => { DeleteSave?.Invoke(); };
    }

    public static void SaveCustomControls()
    {
        // Saves only the binding overrides, not the full binding set; Init reads this same string
        // back.
        UserSettingsData.CustomControls = Controls.SaveBindingOverridesAsJson();
    }
}
