/*
 * Shows a panel of collected key items whose state is stored in PlayerPrefs, and fades that panel
 * in and out. isShowWindow stops Show or Hide from running twice in a row.
 */
using UnityEngine;

public class ItemMemoryManager : Singleton<ItemMemoryManager> {

	[SerializeField] private UIPanel itemMemoryGroup = null;
	[SerializeField] private UI2DSprite[] memoryItem = null;

	private tk2dSprite filter;

	private bool[] isGet = new bool[15];

	private bool isShowWindow { get; set;}

	void Start() {

		if(Singleton<BtnManager>.Instance != null) {
			// The filter comes from BtnManager; if there is no BtnManager it stays null for the
			// collider calls below.
			filter = Singleton<BtnManager>.Instance.defenceCollier;
		}
		MyExtention.SetActive(itemMemoryGroup, false);

		ShowItem();

	}

	public void ShowItem() {

		for(int i = 0; i < memoryItem.Length; i++) {

			// Only enables sprites whose key GetKeyItem<i> holds the string "true"; this method
			// never disables the others.
			if(IsGetChecker(i)) {
				memoryItem[i].enabled = true;
			}

		}
	}

	private bool IsGetChecker(int _no) {

		return PlayerPrefs.GetString("GetKeyItem" + _no, string.Empty) == "true";

	}

	public void ShowItemMemory() {

		if(isShowWindow) {
			return;
		}

		isShowWindow = true;
	
		MyExtention.VailCollider(filter);

		if(!MyExtention.ActiveSelf(itemMemoryGroup)) {
			MyExtention.SetActive(itemMemoryGroup, true);
		}

		StartCoroutine(MyEffect.AlphaFade(itemMemoryGroup, 0.5f, 255f));

	}

	public void HideItemMemory() {

		if(!isShowWindow) {
			return;
		}
		
		isShowWindow = false;
		
		MyExtention.InVailCollider(filter);

		// The panel is deactivated only after the fade to 0 finishes, inside the callback.
		StartCoroutine(MyEffect.AlphaFade(itemMemoryGroup, 0.5f, 0,
										  ()=>
										  {
												if(MyExtention.ActiveSelf(itemMemoryGroup)) {
													MyExtention.SetActive(itemMemoryGroup, false);	
												}
											})
		);

		
	}

}
