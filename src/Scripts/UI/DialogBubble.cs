/*
 * Shows a world-space bubble for a trade or interaction. Pop fills its texts and icons, places it
 * and scales it in. Update keeps the inner structure on the side away from the player. PopOut
 * shrinks and hides it, and TradeDenied animates the lock or the price.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class DialogBubble : MonoBehaviour
{
	[SerializeField]
	private Transform structure = default;
	[SerializeField]
	private SpriteRenderer icon = default;
	[SerializeField]
	private SpriteRenderer lockpad = default;
	[SerializeField]
	private SpriteRenderer arrowUp = default;
	[SerializeField]
	private SpriteRenderer arrowDown = default;
	[SerializeField]
	private SpriteRenderer[] currencyIcon = default;
	[SerializeField]
	private TMP_Text title = default;
	[SerializeField]
	private TMP_Text desc = default;
	[SerializeField]
	private TMP_Text amount = default;
	[SerializeField]
	private TMP_Text questionMark = default;


	private SpriteRenderer currCurrencyIcon;

	/// <summary>
	/// Read in Awake so each Pop grows back to the prefab's scale; only the x axis is read.
	/// </summary>
	private float scaleOrigin;
	private Vector2 offsetOrigin;

	private Vector2 popOffset;

	/// <summary>
	/// SmoothDamp state kept between frames and not reset by Pop, so a new pop continues the
	/// current motion.
	/// </summary>
	private Vector2 smoothOffsetVelocity;
	
	private void Awake()
	{
		offsetOrigin = structure.localPosition;
		scaleOrigin = transform.localScale.x;
	}

	public void Pop(Vector3 position, ItemType tradeType,Interaction interaction, string title = "",string desc = "", Sprite icon= null,int amount = -1,Currency currency = Currency.None,bool locked = false,  Vector3 offset = default(Vector3))
	{
		gameObject.SetActive(true);

		transform.position = position;

		popOffset = offset;

		// Re-enables Update, which PopOut turns off.
		enabled = true;

		var isLoreOrMap = tradeType == ItemType.LoreTablet || tradeType == ItemType.MapFragment;

		this.title.text = title;
		this.desc.text = desc;
		this.icon.sprite = icon;
		// Price is hidden for the default -1, for lore tablets and map fragments, and when locked.
		this.amount.text = (amount != -1 && !isLoreOrMap && !locked)?amount.Str():"";
		lockpad.gameObject.SetActive(locked);
		questionMark.enabled = isLoreOrMap;

		currCurrencyIcon = null;
		// Chooses the icon whose GameObject name equals the currency's string and keeps it for
		// TradeDenied; it stays null when locked or when nothing matches.
		foreach (var item in currencyIcon)
		{
			var set = item.name == currency.Str() && !locked;
			if (set)
				currCurrencyIcon = item;

			item.gameObject.SetActive(set);
		}

		// Kills a running PopOut tween so its OnComplete cannot deactivate a bubble that was just
		// popped again.
		transform.DOKill();
		transform.SetScale(0.01f);
		transform.DOScale(scaleOrigin, 0.65f)
		.SetEase(FxData.Curve.Smooth);
	}

	public void PopOut()
	{
		enabled = false;
		transform.DOKill();
		transform.DOScale(0.01f, 0.15f)
			.SetEase(Ease.OutSine).OnComplete(()=> {
				gameObject.SetActive(false);
			});
	}

	void Update()
	{
		var isUp = Player.Position.y > transform.position.y;
		Vector2 offsetDst = offsetOrigin + popOffset;
		// When the player is above, y is mirrored so the bubble sits below: origin (0,2) plus
		// offset (0,1) targets (0,3), or (0,-3) when mirrored.
		Vector2 dst = new Vector3(offsetDst.x,offsetDst.y * (isUp ? -1 : 1));

		structure.localPosition = Vector2.SmoothDamp(structure.localPosition, dst, ref smoothOffsetVelocity, 0.11f);


		arrowUp.enabled = isUp;
		arrowDown.enabled = !isUp;
	}

	public void TradeDenied(bool buyableLocked = false)
	{
		
		if (buyableLocked)
		{
			UIAnimation.Denied(null,null,null,lockpad,true);
		}
		else
		{
			// currCurrencyIcon may be null here.
			UIAnimation.Denied(null,amount,null,currCurrencyIcon,false);
		}
	}

}
