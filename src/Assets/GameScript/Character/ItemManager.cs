/*
 * Keeps a four-slot item inventory in the game UI and runs the tap cycle on each slot. ItemGet
 * hides a scene item and reads its sprite name, then InToItemBox stores that name in a free slot
 * and also uses it as the slot's sprite name. A tap on a slot goes through UseItem: the first tap
 * selects it, the next calls BtnManager.GimmicItemAction with the item's name, and a later tap
 * calls GimmicItemClose. The arrays ItemName, ownItem, ownItemBox, itemPush and itemUpPush all run
 * in parallel by slot 0–3, while tap handlers take a 1-based slot number. An empty ItemName entry
 * marks a free slot.
 */
using UnityEngine;

public class ItemManager : Singleton<ItemManager> {

	private BtnManager btnManager;
	private Character character;
	
	private UISprite[] ownItemBox;
	private UISprite[] ownItem;

	/// <summary>
	/// Slot that InToItemBox tries first; it equals ownItem.Length when every slot shows an item.
	/// </summary>
	private int itemEmpty;
	/// <summary>
	/// Per-slot flags: itemPush marks the selected slot, and itemUpPush marks that a second tap has
	/// already called GimmicItemAction for it.
	/// </summary>
	private bool[] itemPush;
	private bool[] itemUpPush;
	/// <summary>
	/// 1-based number of the last selected slot; it is 0 until the first tap, so at start no slot
	/// matches it.
	/// </summary>
	private int preTapItemBox;
	public string[] ItemName{ get; private set; }
	
	public enum ScreenUp {
		OFF = 0,
		On = 1,
	}
	
	// Use this for initialization
	void Start () {
		
		// Slot count; every per-slot array and the OwnItem1..4 / OwnItemBox1..4 scene lookups
		// depend on it.
		int arrayRange = 4;
		
		btnManager = Singleton<BtnManager>.Instance;
		character = Singleton<Character>.Instance;
		
		ItemName = new string[arrayRange];
		
		ownItem = new UISprite[arrayRange];
		ownItemBox = new UISprite[arrayRange];
		
		itemPush = new bool[arrayRange];
		itemUpPush = new bool[arrayRange];
		
		for(int i = 0; i < ownItem.Length; i++)
        {
			// Scene objects are numbered from 1, so slot i uses OwnItem(i+1); if an object is
			// missing, Find returns null and GetComponent throws.
			ownItem[i] = GameObject.Find("OwnItem"+(i+1)).GetComponent<UISprite>();
			ownItemBox[i] = GameObject.Find("OwnItemBox"+(i+1)).GetComponent<UISprite>();
			// An empty name marks the slot as free for isMaxItemStrage and InToItemBox.
			ItemName[i] = string.Empty;
		}
	}

	/// <summary>
	/// Clears the selection and the opened flag of the slot that holds _itemUpName, and restores
	/// its _01 box sprite.
	/// </summary>
	public void BtnClose2Push(string _itemUpName) {

		int getNo = 0;

		for(int i = 0; i < ItemName.Length; i++) {
			if(ItemName[i] == _itemUpName) {
				getNo = i;
				break;
			}
		}

		ownItemBox[getNo].spriteName = "アイテムボックス_01";
		itemPush[getNo] = false;
		itemUpPush[getNo] = false;

	}
	
	// *************** ここからゲームシーン上でのアイテムのハンドリング *************** //
	
	//*アイテムボックスタッチ時アクション
	public void UseItem(int _no) {
	
		// _no is 1-based. A tap on a slot whose item sprite is not rendered does nothing. An
		// unselected slot is selected, and an already selected one goes to PushedDecision.
		if(MyExtention.isRenderer(ownItem[_no-1])) {

			if(!itemPush[_no-1]) {
				PushFlagOn(_no);
			} else {
				PushedDecision(_no);
			}

		}

	}
	
	// アイテムが押されたかどうかを記録する
	private void PushFlagOn(int _no) {
		
		// Selecting a different slot clears every other selection first, so taps leave only one
		// slot pushed.
		if(_no != preTapItemBox) {
			ResetPushFlag();
		}
		
		ownItemBox[_no-1].spriteName = "アイテムボックス_02";
		itemPush[_no-1] = true;
		preTapItemBox = _no;
		AudioController.Play("アイテム選択,入手_セリフ_アップ画面_タップ,閉じるボタン");
	}
	
	// すべてのアイテムボックスの押下状態をリセットする
	private void ResetPushFlag() {
		for(int i = 0; i < itemPush.Length; i++) {
			itemPush[i] = false;
			ownItemBox[i].spriteName = "アイテムボックス_01";
		}
	}
	
	// アイテムのボタンが押されているかどうかを判別する。
	private void PushedDecision(int _no) {
	
		//上げていない時
		//上がっていて、ゲーム画面上に出ている時
		
		if(_no == preTapItemBox) {
			
			// The second tap on the selected slot opens it through GimmicItemAction. On the next
			// tap, if character.IsCompleteDispText is false, the tap only calls ShowAllChar;
			// otherwise it deselects the slot and calls GimmicItemClose. Example: tapping slot 2
			// three times with the text complete gives select, open, close.
			if(!itemUpPush[_no-1]) {			
				
				btnManager.GimmicItemAction(ItemName[_no-1], GameTextData.SoundSwitch.ON);
				itemUpPush[_no-1] = true;
				
			} else if(itemUpPush[_no-1]) {

				if(!character.IsCompleteDispText) {
					character.ShowAllChar();
				} else {
					ownItemBox[_no-1].spriteName = "アイテムボックス_01";
					itemPush[_no-1] = false;
					itemUpPush[_no-1] = false;
					btnManager.GimmicItemClose(GameTextData.SoundSwitch.OFF);
					AudioController.Play("アイテム選択,入手_セリフ_アップ画面_タップ,閉じるボタン");
				}
			}
			
		} else {
			// Reached when this slot is pushed but another slot was tapped last; the selection
			// moves to this slot.
			ResetPushFlag();
			PushFlagOn(_no);
		}
		
	}
	
	public bool isHaveItem(string _name) {
		
		for(int i = 0; i < ItemName.Length; i++) {
			if(ItemName[i] == _name) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the name of the lowest-index selected slot, or an empty string when nothing is
	/// selected.
	/// </summary>
	public string GetUsingItemName() {
		for(int i = 0; i < itemPush.Length; i++) {
			if(itemPush[i]) {
				return ItemName[i];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Renames every slot whose name equals _nowItemName and swaps its sprite to the new name. With
	/// the default empty _changeName nothing changes.
	/// </summary>
	public void ChangeItemState(string _nowItemName, string _changeName = "") {

		for(int i = 0; i < itemPush.Length; i++) {
			if(ItemName[i] == _nowItemName) {

				if(_changeName != string.Empty) {
					ownItem[i].spriteName = _changeName;
					ItemName[i] = _changeName;
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when _name is the item in a selected slot; on success the name is kept in
	/// usedItemName for later reads. An empty name is rejected up front.
	/// </summary>
	public bool UseItemCheck(string _name = "", bool _nowDisable = false) {

		if(_name == string.Empty) {
			return false;
		}
		
		for(int i = 0; i < itemPush.Length; i++) {
			if(itemPush[i] && ItemName[i] == _name) {
				UsedItemNameChecker(_name);
				return true;
			}
		}		
		
		return false;		
	}

	private void UsedItemNameChecker(string _name) {

		usedItemName = _name;

	}

	public string usedItemName { get; private set; }

	/// <summary>
	/// Calls InVailCollider on every box and grays both the item and box sprites;
	/// DisableItemBoxProtect reverses each step.
	/// </summary>
	public void EnableItemBoxProtect() {
		
		for(int i = 0; i < ownItem.Length; i++) {
			MyExtention.InVailCollider(ownItemBox[i]);
			MyExtention.Gray(ownItem[i]);
			MyExtention.Gray(ownItemBox[i]);
		}
		
	}
	
	public void DisableItemBoxProtect() {
		
		for(int i = 0; i < ownItem.Length; i++) {
			MyExtention.VailCollider(ownItemBox[i]);
			MyExtention.White(ownItem[i]);
			MyExtention.White(ownItemBox[i]);
		}
		
	}
	
	/// <summary>
	/// Empties every slot that holds UseItemName (name cleared, sprite hidden, flags reset) and
	/// points itemEmpty at the first slot whose item sprite is not rendered, so the next pickup
	/// fills that slot.
	/// </summary>
	public void UseItemViewDisable(string UseItemName) {
		
		bool isEmpty = false;
		
		for(int i = 0; i < ownItem.Length; i++) {
		
			if(UseItemName == ItemName[i]) {
				ItemName[i] = string.Empty;
				MyExtention.Hide(ownItem[i]);
				ownItemBox[i].spriteName = "アイテムボックス_01";
				itemPush[i] = false;
				itemUpPush[i] = false;
			}
			
			// This check runs after the hide above, so a slot emptied in this pass can be chosen.
			// If no slot is hidden, itemEmpty keeps its old value.
			if(!MyExtention.isRenderer(ownItem[i]) && !isEmpty) {
				isEmpty = true;
				itemEmpty = i;
			}

		}
		
	}
	
	/// <summary>
	/// Returns true when all four names are non-empty, meaning no free slot remains.
	/// </summary>
	public bool isMaxItemStrage() {
		
		int count = 0;
		
		for(int i = 0; i < ItemName.Length; i++) {
			if(ItemName[i] != string.Empty) {
				count++;
			}
		}
			
		if(count == ItemName.Length) {	
			return true;
		}
		
		return false;	
	}

	// タップしたアイテムの背景オブジェクトを非表示にする
	private void DisableBgObject() {
	
		// Deactivates GameManager's tapItemBgObject and clears the reference, so later calls
		// return early.
		if(Singleton<GameManager>.Instance == null || Singleton<GameManager>.Instance.tapItemBgObject == null) {
			return;
		}

		MyExtention.SetActive(Singleton<GameManager>.Instance.tapItemBgObject, false);
		Singleton<GameManager>.Instance.tapItemBgObject = null;
		
	}
	
	// *************** ここからアイテムが増えたときの処理 *************** //
	public void ItemGet(int _messageArgment, GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.ON, ItemManager.ScreenUp _upMode = ScreenUp.OFF) {
		
		string itemSpriteName;
		
		// Scene items are named Item<n>. A tk2dSprite is tried first; if that throws, for example
		// because GetComponent returned null, a SpriteRenderer is read instead. Either way the
		// scene object is hidden and its sprite name becomes the item name.
		try {
			var itemSprite = GameObject.Find("Item" + _messageArgment).GetComponent<tk2dSprite>();
			itemSpriteName = itemSprite.GetCurrentSpriteDef().name;
			MyExtention.Hide(itemSprite);
		} catch(System.Exception) {
			var itemSprite = GameObject.Find("Item" + _messageArgment).GetComponent<SpriteRenderer>();
			itemSpriteName = itemSprite.sprite.name;
			MyExtention.Hide(itemSprite);
		}
		
		// Any text that is not fully displayed is completed before the pickup goes on.
		if(!character.IsCompleteDispText) {
			character.ShowAllChar();
		}
		
		if(_sound == GameTextData.SoundSwitch.ON) {
			AudioController.Play("アイテム選択,入手_セリフ_アップ画面_タップ,閉じるボタン");
		}
		
		InToItemBox(itemSpriteName, _upMode);

	}
	
	
	private void InToItemBox(string _itemSpriteName, ItemManager.ScreenUp _upMode = ItemManager.ScreenUp.OFF) {
		
		// Fast path: itemEmpty is in range and its sprite is not rendered, so the item goes there,
		// fitted to 65. If GimmicItemUpFlg is set, GimmicItemClose is called, and with ScreenUp.On
		// GimmicItemAction is called for the new item without sound.
		if(itemEmpty < ownItem.Length && !MyExtention.isRenderer(ownItem[itemEmpty])) {
			ItemName[itemEmpty] = _itemSpriteName;
			ownItem[itemEmpty].spriteName = ItemName[itemEmpty];
			
			MyExtention.Show(ownItem[itemEmpty]);
			MyExtention.FitItemBox(ownItem[itemEmpty], 65);
			ownItemBox[itemEmpty].spriteName = "アイテムボックス_01";
						
			DisableBgObject();
			
			if(btnManager.GimmicItemUpFlg) {
				btnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
			}
			
			if(_upMode == ItemManager.ScreenUp.On) {
				btnManager.GimmicItemAction(_itemSpriteName, GameTextData.SoundSwitch.OFF);
			}
			
		} else if (itemEmpty < ownItem.Length) {
			
			// The cached slot is occupied, so the code looks for the first slot with an empty
			// name. If there is none, the method returns without storing the item and without
			// recomputing itemEmpty. Otherwise the item is placed and fitted to 80, with no Gimmic
			// calls.
			bool isOverFlow = true;
			
			for(int i = 0; i < ItemName.Length; i++) {
				if(ItemName[i] == string.Empty) {
					itemEmpty = i;
					isOverFlow = false;
					break;
				}
			}

			if(isOverFlow) {
				return;
			}

			ItemName[itemEmpty] = _itemSpriteName;

			MyExtention.Show(ownItem[itemEmpty]);
			ownItem[itemEmpty].spriteName = ItemName[itemEmpty];
			MyExtention.FitItemBox(ownItem[itemEmpty], 80);
			ownItemBox[itemEmpty].spriteName = "アイテムボックス_01";

		}
		
		// Recomputes itemEmpty as the number of consecutive rendered slots starting at slot 0.
		// Example: slots 0 and 1 shown, 2 hidden, 3 shown gives 0→1→2 and stops at 2. With all
		// four shown it reaches 4, so neither branch above runs on the next call.
		itemEmpty = 0;
		
		for(int i = 0; i < ownItem.Length; i++) {
			if(MyExtention.isRenderer(ownItem[i]) && itemEmpty == i) {
				itemEmpty++;
			}
		}
	}

}
