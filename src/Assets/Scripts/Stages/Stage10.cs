/*
 * Runs the tenth stage: a 4 by 4 light puzzle plus an item chain gated by two flags. Touching a
 * LightGrid cell toggles it and its up, right, down and left neighbours in lightFlag, then
 * repaints every cell black or white. When all 16 cells are set, the grid is disabled and the leaf
 * that clears the stage is handed out. Separately, the 王様 event gives the invisible box and sets
 * isEndGiveBoxEevnt. Only after that can the magic book be zoomed, which sets isMemoryMagic, and
 * only then can the 魔女 reveal the box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage10 :GameManager {
	
	[SerializeField]
	private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	
	[SerializeField]
	private SpriteRenderer bgMagicBook;
	
	[SerializeField]
	private List<SpriteRenderer> grid = new List<SpriteRenderer>();
	
	/// <summary>
	/// Toggle state per cell, numbered row by row: cell n sits in row n / 4, column n % 4. A true
	/// flag draws the cell black.
	/// </summary>
	private bool[] lightFlag = new bool[16];
	
	private int touchedNo;
	
	private bool isMemoryMagic;
	
	/// <summary>
	/// Cell numbers on each border of the grid. A cell on a border has no neighbour beyond it.
	/// </summary>
	private int[] topedgeNo = new int[] { 0, 1, 2, 3 };
	private int[] bottomedgeNo = new int[] { 12, 13, 14, 15 };
	private int[] leftedgeNo = new int[] { 0, 4, 8, 12 };
	private int[] rightedgeNo = new int[] { 3, 7, 11, 15 };
	
	/// <summary>
	/// Neighbours of the last touched cell, in the order up, right, down, left. The value 999 means
	/// no neighbour, and ResetGridNo restores it after every touch.
	/// </summary>
	private int[] crossGridNo = new int[4];
	
	private bool isEndGiveBoxEevnt;
	
	protected override void StagePerStart () {	
		loadingNo = 0;
		StartCoroutine( "LateSetSerif" );
		ResetGridNo();
	}
	
	IEnumerator LateSetSerif() {
		yield return new WaitForSeconds(0.2f);
		SetConversaion(StageConversation, StartSerif);
	}
	
	void TestMove () {
		StageClear();
	}
	
	protected override void TouchAction ( Transform _hit ) {	
		
		if ( _hit.name.Contains("LightGrid") ) {
			GetTounedGridNo( _hit );
			
		} else if ( _hit.name == "BgMagicBook" ) {
			ZoomMagicBook();
			
		} else if ( _hit.name == "ItemInVisibleBox" ) {
			VisibleBox();
			
		} else if ( _hit.name == "ItemLeaf" ) {
			StageClear();
		}
	}
	
	void ZoomMagicBook () {
		if ( !isEndGiveBoxEevnt ) return;
		BtnManager.GimmicAction("UpMagicBook", GameTextData.SoundSwitch.ON);
		
		bgMagicBook.SetActive(false);
		shin[0].SetActive(false);
		isMemoryMagic = true;		
	}
	
	void VisibleBox () {
		// Revealing needs the book to have been read and the 魔女 chosen. It then swaps the box item
		// from state 0 to state 1 and zooms the new one.
		if ( !isMemoryMagic ) return;
		
		if ( ActionSelect.IsSelectWizard() ) {
			AudioController.Play("魔女_使用");
			ItemManager.ChangeItemState( "st10itemInvisiblebox0", "st10itemInvisiblebox1" );
			BtnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
			BtnManager.GimmicItemAction("st10itemInvisiblebox1", GameTextData.SoundSwitch.ON);
		}
	}
	
	void GetTounedGridNo ( Transform _hit ) {
		AudioController.Play("入力ボタン_テンキー");
		// The cell number is the digits after LightGrid in the object's name; for example,
		// LightGrid6 gives 6. It must be 0 to 15 to index lightFlag.
		touchedNo = int.Parse( _hit.name.Replace("LightGrid",string.Empty) );
		MakeCrossLight();			
	}
	
	bool IsTopSide () {
		for (int i = 0; i < topedgeNo.Length; i++) {
			if (touchedNo == topedgeNo[i]) return true;
		}
		
		return false;
	}
	
	bool IsBottomSide () {
		
		for (int i = 0; i < bottomedgeNo.Length; i++) {
			if (touchedNo == bottomedgeNo[i]) return true;
		}
		
		return false;
	}
	
	bool IsLeftSide () {
		
		for (int i = 0; i < leftedgeNo.Length; i++) {
			if (touchedNo == leftedgeNo[i]) return true;
		}
		
		return false;
	}
	
	bool IsRightSide () {
		for (int i = 0; i < rightedgeNo.Length; i++) {
			if (touchedNo == rightedgeNo[i]) return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Fills only the slots whose border check fails and leaves 999 in the others. Touching 5 gives
	/// up 1, right 6, down 9 and left 4. Touching 0 gives only right 1 and down 4.
	/// </summary>
	void CaluculateGridNo () {
		if (!IsTopSide()) {
			crossGridNo[0] = touchedNo - 4;	
		}
		
		if (!IsRightSide()) {
			crossGridNo[1] = touchedNo + 1;
		}
		
		if (!IsLeftSide()) {
			crossGridNo[3] = touchedNo - 1;
		}
		
		if (!IsBottomSide()) {
			crossGridNo[2] = touchedNo + 4;
		}
	}
	
	void MakeCrossLight () {
		CaluculateGridNo();
		
		if (crossGridNo[0] != 999 ) {
			lightFlag[ crossGridNo[0] ] = !lightFlag[ crossGridNo[0] ];
		}
		
		if (crossGridNo[1] != 999 ) {
			lightFlag[ crossGridNo[1] ] = !lightFlag[ crossGridNo[1] ];
		}
		
		if (crossGridNo[2] != 999 ) {
			lightFlag[ crossGridNo[2] ] = !lightFlag[ crossGridNo[2] ];
		}
		
		if (crossGridNo[3] != 999 ) {
			lightFlag[ crossGridNo[3] ] = !lightFlag[ crossGridNo[3] ];
		}
		
		// The touched cell itself always flips, after its neighbours.
		lightFlag[touchedNo] = !lightFlag[touchedNo];
		
		LightChangeer();
	}
	
	void LightChangeer () {
		for (int i = 0; i < grid.Count; i++) {
			if (lightFlag[i]) {					
				grid[i].Black();
				
			} else {
				grid[i].White();
				
			}		
		}
		AnswerChecker();
		// Resetting after the check means the next touch starts with all four slots at 999.
		// Without it, a neighbour left over from an earlier touch would be toggled again.
		ResetGridNo();
	}
	
	void ResetGridNo () {		
		for (int i = 0; i < crossGridNo.Length; i++) {
			crossGridNo[i] = 999;
		}
	}
	
	bool IsAllTrueFlag() {
		int _trueCount = 0;
		for (int i = 0; i < grid.Count; i++) {
			if (lightFlag[i]) 
				_trueCount ++;
		}
		// Counts the set flags over the grid list and requires exactly 16, so the list must hold
		// all 16 cells for a win.
		return _trueCount == 16;
	}
	
	void AnswerChecker() {
		if ( IsAllTrueFlag() ) {
			MatchPanel();
		}
	}
	
	void MatchPanel(){
		AudioController.Play("正解音");
		// The colliders go off after 0.12 s so no further toggles change the solved board, and the
		// reward follows at 0.5 s. Both calls use Invoke with the method name.
		Invoke("GridInvail", 0.12f);
		Invoke("GetLear", 0.5f);
	}
	
	void GridInvail () {
		for (int i = 0; i < grid.Count; i++) {
			grid[i].InVailCollider();
		}
	}
	
	void GetLear () {
		ActionSelect.SetMemoryRelease ( ActionSelect.CharacterName.戦士 );
		ItemManager.EnableItemBoxProtect();
		BtnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
		ItemManager.ItemGet(2, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF );
		BtnManager.GimmicItemAction("st10itemLeaf", GameTextData.SoundSwitch.ON );
		
		// StageClear is added with += to both delegates, so whichever fires first, hiding the
		// serif or closing the item zoom, ends the stage.
		Character.afterHideSerifDelegate += StageClear;
		BtnManager.afterItemUpCloseAction += StageClear;
	}
	
	/// <summary>
	/// Before the box event, the 王様 runs GiveBoxEvent from data place 6 instead of his default
	/// lines. After it, the base class handles him.
	/// </summary>
	protected override void KingSerif () {
		if ( isEndGiveBoxEevnt ) {
			base.KingSerif ();
			
		} else if ( !isEndGiveBoxEevnt ) {
			SetLoadDataPlace (6, GameTextData.CharaName.王様);
			SetConversaion(EventConversation, GiveBoxEvent);
		}
	}
	
	void StartSerif () {
		
		if ( serifCount == 0 ) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif (string.Empty);
			Character.EnabledAdbanceBtn ();
			
		} else if ( serifCount == GetSerifLength(loadingNo) ) {
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn ();
			ItemManager.EnableItemBoxProtect();
			ResetConversation();
			
			return;
		}
		serifCount ++;
	}
	
	void GiveBoxEvent () {
		
		if ( serifCount == 0 ) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif (string.Empty);
			Character.EnabledAdbanceBtn ();
			
		}else if ( serifCount == 1 ) {
			ItemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF );
			BtnManager.GimmicItemAction("st10itemInvisiblebox0", GameTextData.SoundSwitch.ON );
			
		} else if ( serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo) ) {
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn ();
			isEndGiveBoxEevnt = true;
			ResetConversation();
			eventMarkPar[0].Hide();

			return;
		}
		serifCount ++;
	}
}
