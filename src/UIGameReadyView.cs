/*
 * Pauses the level before play, shows the prop shop items as cards in a horizontal scroll row, and
 * lets the player buy props with coins before starting. OnEnter sets up DM, pauses the level and
 * builds the row through UpdateView. UpdateView calls AddShopPropItem once per prop, and each call
 * fills its card through UpdateItemProp. A coin purchase runs OnShopItemBuyCallBack, then
 * BuyItemByCoin, then OnUseCoinBuyFinishCallback; the last two share _currentIndex and
 * _currentData. While DelayUpdateViewType slides the cards out, _bAniamteState blocks buying and
 * starting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGameReadyView : AnimateView
{
	[SerializeField]
	private GameObject			ItemShopProp;
	[SerializeField]
	private Sprite[]			ItemShopPropIcons;
    [SerializeField]
    private GameObject ScrollView;
    [SerializeField]
    private GameObject ScrollContent;

    [SerializeField]
    private Text TextMoney;

	/// <summary>
	/// Assigned in OnEnter; UpdateView, UpdateItemProp and purchases read it, so OnEnter must run
	/// before them.
	/// </summary>
	protected DataManager		DM;
	protected ShopData			_currentData;
	protected int				_currentIndex;
	/// <summary>
	/// True only while DelayUpdateViewType waits; OnShopItemBuyCallBack and OnGoCallback return
	/// early then.
	/// </summary>
	protected bool				_bAniamteState;

    /// <summary>
    /// Cards in creation order; a card's position here is also its shop index, its icon index and
    /// its CurPropItemStatus index.
    /// </summary>
    private List<GameObject> ItemList = new List<GameObject>();

    public override float OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		gameObject.SetActive (true);
		DM = PersistentSingleton<DataManager>.Instance;
		_bAniamteState = false;

		PersistentSingleton<SoundManager>.Instance.PlaySound ("sfx_popDialog");
		// OnGoCallback sets the level back to running.
		LevelManager.Instance.SetLevelState (ELevelState.E_LEVEL_S_PAUSE);
		transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.3f).SetEase (Ease.OutSine);
		UpdateView ();
        UpdateTopView();
		return 0.0f;
	}
	public override float OnExit(BaseContext context)
	{
		base.OnExit (context);
		// TweenOnComplete repeats these same completion steps.
		transform.DOScale(new Vector3(0.0f, 0.0f, 1.0f), 0.3f).SetEase(Ease.OutSine).OnComplete(()=>{
			gameObject.SetActive (false);
			Camera.main.GetComponent<GenerateCell>().ShowBirthEffect();
		});
		return 0.0f;
	}
	public override void OnPause(BaseContext context)
	{

	}
	public override void OnResume(BaseContext context)
	{
        UpdateTopView();
    }
	
	public void UpdateView()
	{
        // Clearing the list and destroying the children first stops cards from doubling and
        // restarts indexes at 0.
        ItemList.Clear();
        TransformExtension.DestroyChildren(ScrollContent.transform);
        int cellPropCount = DM.GetShopItemCountByType (EShopType.E_SHOP_T_PROP);
		for (int i = 0; i < cellPropCount; ++i) 
		{
            AddShopPropItem();
        }
    }

	public void UpdateTopView()
	{
		DataManager dm = PersistentSingleton<DataManager>.Instance;
		TextMoney.text = dm.GetRealMoney().ToString();
	}

    public void AddShopPropItem()
    {
        int spaceW = 493;
        int index = ItemList.Count;
        var contentSize = ScrollContent.GetComponent<RectTransform>().sizeDelta;
        GameObject Item = Instantiate (ItemShopProp);
        Transform Board = Item.transform.Find ("Board");
        Item.transform.SetParent(ScrollContent.GetComponent<RectTransform>(), false);
        // Example: with spaceW 493 and index 2, the final x is 246.5 + 986 = 1232.5, and the card
        // starts one slot further right at 1725.5.
        var localPosX = (spaceW * 0.5f + index * spaceW);
        var localPosY = -50.0f - contentSize.y / 2.0f;
        var endValue = spaceW;
        var localPosition = new Vector3(localPosX + endValue, localPosY, 0);
        Item.GetComponent<RectTransform>().localPosition = localPosition;

        // Moves the card to localPosX after 0.05 s per index, so cards arrive one after another.
        AgentTools.AnimateFadeAndMoveIn(Item.GetComponent<RectTransform>(), localPosX, 0.05f * index);

        ItemList.Add(Item);
        // Widens the content to fit every card, e.g. 3 cards give 1479.
        ScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemList.Count*spaceW,contentSize.y);

        // ItemShopPropIcons needs at least as many entries as there are props.
        Board.Find("ImgTip").Find("Image").GetComponent<Image>().sprite = ItemShopPropIcons[index];

        UpdateItemProp(index, Board);
    }

    public void UpdateItemProp(int index, Transform item = null)
    {
        // Callers refreshing after a purchase omit the card, so it is looked up by index.
        if(item == null)
        {
            item = ItemList[index].transform.Find("Board");
        }
        ShopData data = DM.GetShopDataByTypeAndIndex (EShopType.E_SHOP_T_PROP, index);
        item.Find ("Hot").gameObject.SetActive(data.Hot == 1);
        item.Find ("Image").Find("Text").GetComponent<Text>().text = data.Description;
        Transform btnBuy = item.Find ("BtnBuyCoin");
        if (btnBuy != null)
        {
            Button btnBuyComp = btnBuy.GetComponent<Button>();
            // Rewired on each refresh, so one tap asks to buy once.
            btnBuyComp.onClick.RemoveAllListeners();
            btnBuyComp.onClick.AddListener(() => OnShopItemBuyCallBack(false, index));
        }
        Transform owne = item.Find ("Owne");
        if(owne)
        {
            owne.gameObject.SetActive (LevelManager.Instance.CurPropItemStatus [index]);
        }
    }

	public IEnumerator DelayUpdateViewType()
	{
		_bAniamteState = true;
		// Slides cards 470 right, last card first, 0.05 s apart; with 3 cards the delays are 0,
		// 0.05 and 0.1, and the wait before rebuilding is 0.2 s.
		int spaceW = 470;
		float delay = 0.0f;
		for (int i = ItemList.Count - 1; i >= 0; --i) 
		{
			GameObject item = ItemList [i];
			AgentTools.AnimateFadeAndMoveOut (item.transform, item.transform.localPosition.x + spaceW, delay);
			delay += 0.05f;
		}
		delay += 0.05f;
		yield return new WaitForSeconds (delay);
		_bAniamteState = false;
		UpdateView ();
	}

	public void OnShopItemBuyCallBack(bool buyIap, int index)
	{
		if(_bAniamteState)
		{
			return;
		}
		// A buyIap of true does nothing here.
		if (!buyIap)
		{
			BuyItemByCoin (index);
		}
	}

	protected void BuyItemByCoin(int index)
    {
		_currentIndex = index;
		_currentData = DM.GetShopDataByTypeAndIndex (EShopType.E_SHOP_T_PROP, index);
		// Paid only when the coins cover the rent and the prop is not owned yet.
		OnUseCoinBuyFinishCallback (DM.GetRealMoney () >= _currentData.Rent && !LevelManager.Instance.CurPropItemStatus [index]);
	}

    protected void OnUseCoinBuyFinishCallback(bool bSucceed)
    {
		if (bSucceed) 
		{
			// The money change is saved before the label is refreshed from it.
			DM.User.Money -= _currentData.Rent;
			LevelManager.Instance.CurPropItemStatus[_currentIndex] = true;
			UpdateItemProp (_currentIndex);
			DM.SaveUserData ();
			UpdateTopView ();

			LevelManager.Instance.UpdatePropUI ();
			// Buying the eye prop also calls MaskProp on the main camera's GenerateCell.
			if(_currentIndex == PublicDefinition.PROP_ITEM_EYE)
			{
				GenerateCell game = Camera.main.GetComponent <GenerateCell>();
				game.MaskProp ();
			}
		}
    }

	public void OnGoCallback()
	{
		if (_bAniamteState) 
		{
			return;
		}

		PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_button");
		PersistentSingleton<ContextManager>.Instance.Replace (null);
		LevelManager.Instance.SetLevelState (ELevelState.E_LEVEL_S_RUNING);
	}

	public void OnBackCallback()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_button");
		// Unlike OnGoCallback, this leaves the level state unchanged.
		PersistentSingleton<ContextManager>.Instance.Pop ();

	}

	public void OnShopCallback()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_button");
	}

    void TweenOnComplete()
    {
        gameObject.SetActive (false);
        Camera.main.GetComponent<GenerateCell>().ShowBirthEffect();
    }
}
