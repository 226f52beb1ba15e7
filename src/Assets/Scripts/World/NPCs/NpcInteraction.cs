using DG.Tweening;
using I2.Loc;
using System.Linq;
using UnityEngine;

public class NpcInteraction : MiniBehaviour
{
    public delegate void TabletGivenHandler(int index);


    [SerializeField] private Interaction interaction;
    [SerializeField] private ItemType itemType;
    [SerializeField] private Vector2 dialogOffset;
    [SerializeField] private Currency currency;
    [SerializeField] private Pickup[] pickups;
    [SerializeField] private Lock targetToUnlock;

    public static event TabletGivenHandler TabletGiven;

    private bool active;
    private float interactionDelay = 0.35f;
    private float interactionDelayCnt;

    private DialogBubble dialog;
    private Buyable currentBuyable;
    private bool trading => interaction == Interaction.Trade;
    private bool unlocking => interaction == Interaction.Unlock;
    private bool tradePickups => itemType == ItemType.NextPickup || itemType == ItemType.SelectedPickup;
    private bool hasPopUpBubble => interaction != Interaction.Heal && interaction != Interaction.None && interaction != Interaction.Unlock && interaction != Interaction.RenouncePower;
    private int price => currency == Currency.None ? -1 : currentBuyable == null ? 1 : currentBuyable.Price;
    private Npc npc;
    private string overridePromptText;

    // buyable which are not Talable, but for wich this NPC is the owner
    private Buyable NextBuyable
    {
        get
        {
            Pickup nexPickup = null;
            foreach (var pickup in pickups)
            {
                if (!pickup.Owned)
                {
                    nexPickup = pickup;
                    break;
                }
            }
            return nexPickup == null ? (Buyable)null : nexPickup.Buyable;
        }
    }
    private bool MissingSomeMapFragment
    {
        get
        {
            foreach (var pair in PlayerState.Map)
            {
                MapRegion area = pair.Key;
                MapRegionState state = pair.Value;
                if (state != MapRegionState.Scanned && area != MapRegion.None)
                {
                    return true;
                }
            }
            return false;
        }
    }
    private bool HasInteractionLeft
    {
        get
        {
            // interaction
            if (interaction == Interaction.None)
            {
                return false;
            }
            // unlock
            if (interaction == Interaction.Unlock)
            {
                return targetToUnlock != null && !targetToUnlock.Unlocked;
            }
            // display only
            if (interaction == Interaction.DisplayOnly)
            {
                return false;
            }
            // renouce power
            if (interaction == Interaction.RenouncePower)
            {
                return true;
            }
            // heal
            if (interaction == Interaction.Heal)
            {
                return true;
            }
            // item type
            switch (itemType)
            {
                case ItemType.MapFragment:
                    return MissingSomeMapFragment;

                case ItemType.HelpUs:
                    for (int i = 1; i <= 3; i++)
                    {
                        if (!WorldState.Get("Familly" + i.ToString())) // "familly" not "familiy", this is not an orginal badge
                            return true;
                    }
                    break;

                case ItemType.LoreTablet:
                    return WorldState.TotalTabletGiven < 5; // there are 5 lore for this actor

                case ItemType.NextPickup:
                    foreach (Pickup pickup in pickups)
                    {
                        if (!pickup.Owned)
                            return true;
                    }
                    break;

                case ItemType.SelectedPickup:
                    return true;
            }
            return false;
        }
    }


    protected override void Awake()
    {
        base.Awake();

        npc = GetComponent<Npc>();
        dialog = Instantiate(Resources.Load<DialogBubble>(WideBubble.Contains(npc.Id) ? "DialogBubbleWide" : "DialogBubble"));
        dialog.gameObject.SetActive(false);

        PlayerInputs.Interact += TryInteract;
    }

    protected override void OnGameStateLoaded() => Hide();

    protected override void OnPlayerRestored() => Hide();

    protected override void OnGameLocationLoaded()
    {
        foreach (var pickup in pickups)
            if (pickup.Buyable != null)
                pickup.Buyable.Owner = npc;
    }

    protected override void MiniUpdate()
    {
        if (!Player.Instance.Active)
            return;

        if (itemType == ItemType.SelectedPickup)
            return;

        if (interaction == Interaction.None)
            return;

        if (interaction == Interaction.Unlock && targetToUnlock.Unlocked)
            return;

        float dist = Vector2.Distance(Player.Position, transform.position);

        //Appear dialog if player get closer to the trade npc
        if (!active && dist < npc.DistanceGreet)
        {
            interactionDelayCnt += SGTime.DeltaTime;

            if (interactionDelayCnt >= interactionDelay)
            {
                interactionDelayCnt = 0f;
                Show();
            }
        }

        //Hide dialog if player go away from to the npc
        if (active)
        {
            if (HasInteractionLeft)
            {
                UpdatePromptPos(false);
                if (dist > npc.DistanceGreet * 1.05f)
                {
                    Hide();
                }
            }
        }
    }

    public void Show(Buyable selectedBuyable = null)
    {
        active = true;

        if (tradePickups)
        {
            currentBuyable = itemType == ItemType.SelectedPickup ? selectedBuyable : NextBuyable;
        }

        if (HasInteractionLeft)
        {
            Player.Emote.Play(Emotes.Question, 0f, false);

            if (hasPopUpBubble)
                PopDialog();

            Player.Instance.InputPrompt.PopOut();
            overridePromptText = itemType == ItemType.MapFragment ? "Scan" : itemType == ItemType.LoreTablet ? "Decrypt" : interaction.Str();
            UpdatePromptPos(true);
        }
    }

    private void UpdatePromptPos(bool forcePop = false)
    {
        bool leftToMe = (Player.Position.x < transform.position.x - 0.4f);
        bool rightToMe = (Player.Position.x > transform.position.x + 0.4f);

        if (forcePop || (leftToMe && !Player.Instance.InputPromptLiteLeft.isActiveAndEnabled) || (rightToMe && !Player.Instance.InputPromptLiteRight.isActiveAndEnabled))
        {
            Player.Instance.InputPromptLiteLeft.PopOut();
            Player.Instance.InputPromptLiteRight.PopOut();
            (leftToMe ? Player.Instance.InputPromptLiteLeft : Player.Instance.InputPromptLiteRight).PopIn("Interact", overridePromptText);
        }
    }

    private void PopDialog()
    {
        ShowCurrency();
        var valid = currentBuyable != null;
        var isLocked = valid && currentBuyable.IsLocked();
        string title = valid ? currentBuyable.Title : (itemType.ToString().Loc("Inventory/Other"));
        string desc = valid ? currentBuyable.Desc : "";
        Sprite sprite = valid ? currentBuyable.Pickup.Sprite.sprite : (SpriteData.TradeIcons.ContainsKey(itemType) ? SpriteData.TradeIcons[itemType] : null);
        dialog.Pop(transform.position, itemType, interaction, title, desc, sprite, price, currency, isLocked, dialogOffset);
    }

    public void Hide()
    {
        active = false;
        currentBuyable = null;
        HideCurrency();
        Player.Instance.InputPromptLiteLeft.PopOut();
        Player.Instance.InputPromptLiteRight.PopOut();
        dialog.PopOut();
    }

    private void TryInteract()
    {
        // conditions
        if (!(active && Player.Instance.Active && !PauseManager.IsPaused && npc.Freed && HasInteractionLeft))
        {
            return;
        }

        // trade first !
        if (trading)
        {
            TryTrade();
        }
        // scan
        else if (interaction == Interaction.Scan)
        {
            TryScan();
        }
        // heal
        else if (interaction == Interaction.Heal)
        {
            TryHeal();
        }
        //DisplayOnly
        else if (interaction == Interaction.DisplayOnly)
        {
            DisplayOnly();
        }
        // unlock
        else if (interaction == Interaction.Unlock)
        {
            TryUnlock();
        }
        // renounce power
        else if (interaction == Interaction.RenouncePower)
        {
            TryRenouncePower();
        }
    }

    private void TryHeal()
    {
        if (DropManager.MissingHp(Player.Position))
        {
            NpcFx.Happy(npc.Tweenable, npc.Id);
            Player.Emote.Play(Emotes.Ok, 0f, false);
        }
        else
        {
            NpcFx.Sad(npc.Tweenable, npc.Id);
        }
    }

    private void TryScan()
    {
        var foundUnlocked = false;
        foreach (var val in PlayerState.Map.Values)
        {
            if (val == MapRegionState.Unlocked)
            {
                foundUnlocked = true;
                break;
            }
        }

        if (foundUnlocked)
        {
            Player.Instance.SetActive(false);
            Player.Emote.Play(Emotes.Ok, 0f);
            NpcFx.Scan(npc.Tweenable, npc.Id);
            Hide();
            DOTween.Sequence()
                .AppendInterval(1f)
                .AppendCallback(() => Sounds.Play(Sfx.NpcExplorerScan))
                .AppendCallback(npc.Particle.Play)
                .Append(npc.Tweenable.DORotate(new Vector3(0f, 0f, 7200f), 6f, DG.Tweening.RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine))
                .AppendCallback(() =>
                {
                    Player.Instance.SetActive(true);
                    UIManager.Instance.ForceOpenMap();
                    UIManager.Map.ScanMap();
                });
        }
        else
        {
            NpcFx.Sad(npc.Tweenable, npc.Id);
            Player.Emote.Play(Emotes.Shameful, 0.8f, false);
        }
    }

    private void TryTrade()
    {
        var isLocked = currentBuyable != null && currentBuyable.IsLocked();
        if (PlayerState.Currency[currency] >= price && !isLocked)
        {
            // pay
            PlayerState.SetCurrency(currency, -price);

            // if lore, give it
            if (itemType == ItemType.LoreTablet)
                GiveTablet();

            // if pickups, give it
            if (tradePickups)
            {
                // move npc to player if needed (next, not selected)
                if (itemType == ItemType.NextPickup)
                    currentBuyable.transform.position = Player.Position;

                // "collect" it
                currentBuyable.Pickup.Collect();
                Fx.PickupBuy();
            }

            Player.Emote.Play(Emotes.Ok, 0f);

            Hide();
        }
        else
        {
            NpcFx.Sad(npc.Tweenable, npc.Id);
            Player.Emote.Play(Emotes.Shameful, 0.8f, false);
            dialog.TradeDenied(isLocked);

            if (!isLocked)
                UIManager.HUD.ItemViewHud.CurrenciesView[currency].CantBuy();
        }
    }

    private void TryUnlock()
    {
        if (targetToUnlock == null || targetToUnlock.Unlocked)
            return;

        Hide();

        NpcFx.Happy(npc.Tweenable, npc.Id);

        if (npc.Id == NpcIds.Bard)
        {
            Music.Fade(0f, 2f);
            DOVirtual.DelayedCall(2f, Sing, false);
            CameraManager.Instance.Traveling(transform.position, new TravelingDataStru(0f, 0.15f, 26f, 5f), null, -1f, false, UnlockTarget);
        }
        else if (npc.Id == NpcIds.UnchosenBlue)
        {
            Player.Instance.SetActive(false);
            Music.Play(Clips.Primordial);

            UIManager.HUD.FadeOut(0f);
            DOTween.Sequence()
                .AppendInterval(3f)
                .Append(UIManager.BackgroundTheEnd.DOFade(1f, 3f).SetEase(Ease.Linear).SetUpdate(true))
                .AppendInterval(2f)
                .AppendCallback(() => UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.Ending1, UnlockUnchosen2, false));
        }
    }

    private void TryRenouncePower()
    {
        if (Player.Instance.Active && !UIManager.TextMessage.IsOpen)
        {
            Hide();
            TrueEndingCutscene.Instance.Begin();
        }
    }

    private void UnlockUnchosen2() => UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.Ending2, UnlockUnchosen3, false);

    private void UnlockUnchosen3() => UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.Ending3, UnlockUnchosen4, false);

    private void UnlockUnchosen4()
    {
        UIManager.HUD.FadeIn(0f);
        UIManager.BackgroundTheEnd.DOFade(0f, 2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(UnlockTarget);
    }

    private void Sing()
    {
        Sounds.Play(Sfx.TownSing2D);
        GetComponent<NpcBard>().ParticlesMusic.Play();
    }

    private void UnlockTarget()
    {
        if (npc.Id == NpcIds.Bard)
        {
            Sounds.Stop(Sfx.TownSing2D);
            GetComponent<NpcBard>().ParticlesMusic.Stop();
        }

        CameraManager.Instance.Traveling(targetToUnlock.transform.position, FxData.Traveling.Unlock, targetToUnlock.Unlock, -1f, false, UnlockTargetEnded);
    }

    private void UnlockTargetEnded()
    {
        if (npc.Id == NpcIds.UnchosenBlue)
        {
            Music.Play(Clips.Town);
        }
    }

    private void DisplayOnly()
    {
    }

    private void GiveTablet()
    {
        Player.Instance.SetActive(false);
        var tabletGivenIndex = WorldState.NextTabletIndexToGive;
        WorldState.Set("LorePickupGiven" + tabletGivenIndex.ToString(), true);
        NpcFx.Decrypt(npc.Tweenable, npc.Id);

        DOTween.Sequence()
            .AppendInterval(1.5f)
            .Append(Fx.ScreenBlack(1f, 1f, Ease.Linear))
            .AppendCallback(() => Sounds.Play(Sfx.TabletChiseling))
            .AppendInterval(3.2f)
            .Append(Fx.ScreenBlack(0f, 1f, Ease.Linear))
            .AppendInterval(0.3f)
            .AppendCallback(() => TabletGiven?.Invoke(tabletGivenIndex));
    }

    private void ShowCurrency()
    {
        if (trading && currency != Currency.None)
            UIManager.HUD.ItemViewHud.CurrenciesView[currency].Appear(false);
    }

    private void HideCurrency()
    {
        if (trading && currency != Currency.None)
            UIManager.HUD.ItemViewHud.CurrenciesView[currency].Disappear(false);
    }

    static readonly NpcIds[] WideBubble = new NpcIds[]
    {
        NpcIds.MercantBush,
        NpcIds.MercantFrogger,
        NpcIds.MercantHub,
        NpcIds.MercantJar,
        NpcIds.ScarabCollector
    };
}
