/*
 * Runs the twelfth stage: four color buttons cycle through an eight-color palette and, when their
 * indices equal answer, unlock the tool box holding the quest item. The hint inks are colored
 * through an item chain. The player takes the bottle, fills it at the barrel (bottle0 becomes
 * bottle1), then uses the filled bottle on an ink, which fades all four inks and sets isAddWater.
 * The flags isGetBottle and isGetWater make each pickup happen once. The tool store serif
 * overrides pick their lines from isAddWater and isTenkeyMatch.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class Stage12 :GameManager {
	
	[SerializeField]
	private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	
	[SerializeField]
	private List<tk2dSprite> toolbox = new List<tk2dSprite>();
	
	[SerializeField]
	private SpriteRenderer questItem;
	
	[SerializeField]
	private List<SpriteRenderer> hintInks = new List<SpriteRenderer>();
	
	[SerializeField]
	private List<SpriteRenderer> colorBtn = new List<SpriteRenderer>();
	
	[SerializeField]
	private int[] answer;
	
	private bool isGetBottle;
	
	private bool isGetWater;
	
	private bool isAddWater;
	
	/// <summary>
	/// Palette stored as parallel channel arrays on a 0 to 255 scale: entry i is (r[i], g[i],
	/// b[i]), so entry 1 is (0, 208, 255). All three arrays must keep the same length, because
	/// r.Length sets the cycle.
	/// </summary>
	private int[] r = { 255, 0, 255, 255, 51, 9, 172, 255 };
	private int[] g = { 255, 208, 40, 206, 162, 0, 0, 0 };
	private int[] b = { 255, 255, 0, 0, 0, 255, 255, 206 };
	
	/// <summary>
	/// Palette index per color button, starting at 0.
	/// </summary>
	private int[] tapcount = new int[4];
	
	protected override void StagePerStart () {	
		loadingNo = 0;
		converSation = StageConversation;
		conversationCounter = StartSerif;
		StartCoroutine( "LateSetSerif" );
	}
	
	IEnumerator LateSetSerif() {
		yield return new WaitForSeconds(0.2f);
		if ( converSation != null )
			converSation();
	}
	
	void TestMove () {
		StageClear();
	}
	
	protected override void TouchAction ( Transform _hit ) {	
		if ( _hit.name.Contains("ColorBtn") ) {
			OperateColorBtn(_hit);
			
		} else if ( _hit.name == "ToolBox" ) {
			OpenBox();
			
		} else if ( _hit.name == "st12bottle0ssitem" ) {
			ZoomBottle();
			
		} else if ( _hit.name == "ItemBottle0" ) {
			GetBottle();
			
		} else if ( _hit.name == "BarrelLiquid" ) {
			GetWater();
			
		} else if ( _hit.name.Contains("HintInk") ) {
			AddWaterToInk();
		
		} else if ( _hit.name == "st12questitemssitem" ) {
			ZoomQuestItem();
			
		} else if ( _hit.name == "ItemQuestItem" ) {
			GetQuestItem();	
		}
	}
	
	void ZoomBottle () {
		BtnManager.GimmicItemAction("st12bottle0", GameTextData.SoundSwitch.ON );
	}
	
	void GetBottle () {
		if ( isGetBottle ) return;
		
		shin[0].SetActive(false);
		ItemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF );
		isGetBottle = true;
	}
	
	void GetWater () {
		if ( isGetWater ) return;
		// UseItemCheck must report st12bottle0 as the item in use. Otherwise nothing happens and
		// the barrel can be tried again.
		if ( !ItemManager.UseItemCheck("st12bottle0", false )) return;
		
		AudioController.Play("st_12_23_水が流れる");
		
		// Replaces the empty bottle with the filled one and zooms it.
		ItemManager.ChangeItemState("st12bottle0", "st12bottle1");
		BtnManager.GimmicItemAction("st12bottle1", GameTextData.SoundSwitch.ON );
		
		shin[1].SetActive(false);
		isGetWater = true;
	}
	
	void AddWaterToInk () {
		if ( ItemManager.UseItemCheck("st12bottle1", false) ) {
			AudioController.Play("st_12_23_水が流れる");
			ItemManager.UseItemViewDisable("st12bottle1");
			
			ChegeInkColor();	
			LoadSetStageCharaSerif ( 5 );
			isAddWater = true;
		}
	}
	
	void ChegeInkColor () {
		
		float _dur = 1.0f;
		
		// Four 1 s fades run side by side, each moving an ink to a fixed palette entry (6, 4, 6,
		// 1). commonCorotine only holds each fade while it is started and is cleared at the end.
		commonCorotine = MyEffect.ColorFade( hintInks[0], _dur, r[ 6 ], g[ 6 ], b[ 6 ], null );
		StartCoroutine( commonCorotine );
		
		commonCorotine = MyEffect.ColorFade( hintInks[1], _dur, r[ 4 ], g[ 4 ], b[ 4 ], null );
		StartCoroutine( commonCorotine );
		
		commonCorotine = MyEffect.ColorFade( hintInks[2], _dur, r[ 6 ], g[ 6 ], b[ 6 ], null );
		StartCoroutine( commonCorotine );
		
		commonCorotine = MyEffect.ColorFade( hintInks[3], _dur, r[ 1 ], g[ 1 ], b[ 1 ], null );
		StartCoroutine( commonCorotine );
		commonCorotine = null;
	}
	
	void OpenBox() {
		toolbox[0].SetSprite("bg_宝箱_2");
		toolbox[1].SetSprite("up_宝箱_2");
		
		questItem.SetActive(true);
	}
	
	void ZoomQuestItem () {
		BtnManager.GimmicItemAction("st12questitem", GameTextData.SoundSwitch.ON );
	}
	
	void GetQuestItem () {
		ItemManager.ItemGet(2, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF );
		StageClear();
	}
	
	void OperateColorBtn ( Transform _hit ) {
		AudioController.Play	("入力ボタン_テンキー");
		int _no = int.Parse( _hit.name.Replace("ColorBtn",string.Empty) );
		// Cycles from 0 to 7 and wraps: at 7 the next tap returns to 0, whose entry is (255, 255,
		// 255).
		tapcount[_no] = tapcount[_no] < r.Length-1 ? ++ tapcount[_no] : 0;
		colorBtn[_no].SetColor ( r[ tapcount[_no] ], g[ tapcount[_no] ], b[ tapcount[_no] ] );
		AnswerChecker();
	}
	
	void AnswerChecker () {
		// Matches only when all four button indices equal answer in order, so answer must have
		// four entries.
		if (answer.SequenceEqual (tapcount)) {
			MatchColor();
		}
	}
	
	void MatchColor () {
		MatchTenkey();
		
		LoadSetCommonCharaSerif (20);
		// Turns on the collider of the box's up sprite so the box can be touched and opened.
		toolbox[1].VailCollider();
		Invoke("TenkeyInvail", 0.12f);
	}
	
	void TenkeyInvail () {
		for (int i = 0; i < colorBtn.Count; i++) {
			colorBtn[i].InVailCollider ();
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
			ResetConversation();

			return;
		}
		serifCount ++;
	}
	
	void LastSerif () {
		if ( serifCount == 0 ) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif (string.Empty);
			Character.EnabledAdbanceBtn ();
			ItemManager.ItemGet(3, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF );
			BtnManager.GimmicItemAction("st8itemLeaf", GameTextData.SoundSwitch.ON );
			
		} else if ( serifCount == GetSerifLength(loadingNo) ) {			
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn ();
			ItemManager.EnableItemBoxProtect();
			// Ends by clearing the counter and both conversation fields. It then points both
			// delegates at StageClear with =, so hiding the serif or closing the zoom of the leaf
			// given at count 0 ends the stage.
			serifCount = 0;
			converSation = null;
			conversationCounter = null;
			Character.afterHideSerifDelegate = StageClear;
			BtnManager.afterItemUpCloseAction = StageClear;

			return;
		}
		serifCount ++;
	}
	
	protected override void DragStoreBarrelSerif () {
		LoadSetStageCharaSerif (3);
	}
	
	protected override void ToolStoreBookSerif () {
		if ( isAddWater ) {
			LoadSetStageCharaSerif (5);
		} else {
			LoadSetStageCharaSerif (4);
		}		
	}
	
	protected override void ToolStoreBoxSerif () {
		if ( isTenkeyMatch ) {
			LoadSetCommonCharaSerif (20);
		} else {
			LoadSetCommonCharaSerif (22);
		}
	}
}
