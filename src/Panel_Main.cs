/*
 * Drives a foldable main menu: a toggle button fans a vertical and a horizontal list of buttons
 * out with staggered position and alpha tweens, and folds them back onto the toggle. Start records
 * each button's laid-out position, collapses every button onto the toggle, and wires each one to
 * open a panel through GameUIControl, ignoring clicks while the menu is folded. HandleShowBtn
 * flips bShow, hides the control and chat UI while the menu is open, and holds bPlaying until
 * PlayFinish. The activities and diamond buttons are hidden while the menu is open and return
 * after a fold. Start may also grant a one-time gold and experience compensation and launch the
 * save tutorial.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Panel_Main : MonoBehaviour
{
	[SerializeField]
	private GameObject achiMark;

	[SerializeField]
	private GameObject btnActivities;

	[SerializeField]
	private GameObject btnDiamond;

	[SerializeField]
	private GameObject btnFirend;

	[SerializeField]
	private GameObject firendinfoTips;

	[SerializeField]
	private GameObject lotteryMark;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so callers must expect null once this panel is
	/// destroyed.
	/// </summary>
	public static Panel_Main Instance { get; private set; }

	public GameObject btnShow;

	public UISprite showIcon;

	public List<GameObject> verList;

	public List<GameObject> horList;

	public GameObject panelBG;

	/// <summary>
	/// Laid-out local positions of the verList buttons, captured in Start and matched by index;
	/// unfolding tweens each button back to its entry.
	/// </summary>
	private List<Vector3> vposs;

	private List<Vector3> hposs;

	/// <summary>
	/// True while the menu is unfolded. It starts false, so the menu starts folded and every list
	/// button handler ignores clicks until it is opened.
	/// </summary>
	private bool bShow;

	/// <summary>
	/// Stagger step: button i of a list tweens for (i+1) * stepTime, so with 0.1 the fourth button
	/// takes 0.4 s.
	/// </summary>
	private float stepTime = 0.1f;

	/// <summary>
	/// Set when a fold or unfold starts and cleared by PlayFinish; HandleShowBtn ignores toggle
	/// clicks while it is true.
	/// </summary>
	private bool bPlaying;

	private AudioManager audioMgr;

	/// <summary>
	/// One-shot callback, run and cleared on the next toggle click or when the elves list opens,
	/// whichever comes first.
	/// </summary>
	private Action tutorialEvent;

	public bool IsFolding ()
	{
		// panelBG's active flag is kept equal to bShow by Start, HandleShowBtn and HideMenuQuick,
		// so inactive means folded.
		return this.panelBG.activeSelf == false;
	}

	public bool IsHide()
	{
		return !this.gameObject.activeSelf;
	}

	public void TryFolding ( bool folding )
	{
		// Toggles only when the state differs; because it goes through the toggle's click,
		// HandleShowBtn drops the request if an animation is still playing.
		if ( this.IsFolding () != folding ) {
			this.OnClickBtnShow ();
		}
	}

	public void OnClickBtnShow ()
	{
		// Sends OnClick to the toggle object so the listener assigned in Start runs as if the
		// button were tapped.
		this.btnShow.SendMessage ( "OnClick" );
	}

	public void OnClickBtnSaveOrLoad ()
	{
		// Relies on the list order: index 3 is the save/load button wired in Start, and index 0 is
		// the mall.
		this.verList [3].SendMessage ( "OnClick" );
	}

	public void OnClickBtnMall ()
	{
		this.verList [0].SendMessage ( "OnClick" );
	}

	public void SetTutorialEvent ( Action callback )
	{
		this.tutorialEvent = callback;
	}

	public bool PlayingFoldingAnim ()
	{
		return this.bPlaying;
	}

	public void ShowFriendInfo(bool isShow)
	{
		firendinfoTips.SetActive(isShow);
	}

	private void Awake ()
	{
		// Assigned in Awake so other scripts can reach the panel from their own Start; the two
		// side buttons stay hidden until Start enables them.
		Panel_Main.Instance = this;
		this.audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;

		btnActivities.SetActive ( false );
		btnDiamond.SetActive ( false );
	}

	private void OnDestroy()
	{
		Instance = null;
		tutorialEvent = null;
	}

	private void Start ()
	{
		if ( DataManager.I.currData.isCanClickTiaoheBtn )
		{
			// Index 6 is the backpack button; its mask is removed only when the flag allows
			// opening it.
			verList [ 6 ].transform.FindChild ( "mask" ).gameObject.SetActive ( false );
		}

		//好友喊话
		this.ShowFriendInfo(ChatSave.I.tipsActivate);

		//玩家昨日升级，发放金币和经验补偿
		if ( !DataManager.I.currData.Compensation )
		{
			GameData data = DataManager.I.currData;
			if ( data.GiftID.Count > 0 )
			{
				// Every GiftID entry equal to 1001 grants 50000 gold and 100000 exp2 with two
				// award popups. A duplicate 1001 grants again within this loop, but the
				// Compensation flag keeps later Start calls from repeating it.
				for ( int i = 0; i < data.GiftID.Count; i++ )
				{
					if ( data.GiftID [ i ] == 1001 )
					{
						data.ChangeGold ( 50000 );
						Panel_GetAwards.Instance.Show ( 50000, "icon_Gift_jinbi01", Localization.Get ( "k80001" ) ,null);
						data.exp2 += 100000;
						Panel_GetAwards.Instance.Show ( 100000, "icon_Gift_jingyan03", Localization.Get ( "k80002" ) ,null);
						data.Compensation = true;
						Debug.Log ( "补偿" );
					}
				}
			}
		}

		// bShow is false here, so the menu background starts hidden.
		panelBG.SetActive ( bShow );

		vposs = new List<Vector3> ();
		// Each local position is stored before the button is moved onto the toggle; storing it
		// afterwards would record the collapsed spot as the unfold target.
		foreach ( GameObject go in verList ) {
			vposs.Add ( go.transform.localPosition );
			go.transform.position = btnShow.transform.position;
			go.GetComponent<UISprite> ().alpha = 0;
		}
		hposs = new List<Vector3> ();
		foreach ( GameObject go in horList ) {
			hposs.Add ( go.transform.localPosition );
			go.transform.position = btnShow.transform.position;
			go.GetComponent<UISprite> ().alpha = 0;
		}

		// Every list handler below returns early while folded, so the invisible, collapsed buttons
		// cannot open panels.
		UIEventListener.Get ( btnShow ).onClick = this.HandleShowBtn;
		UIEventListener.Get ( verList [ 0 ] ).onClick = ( GameObject go ) => {
			// 商城

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );

			// If the countdown reports no network, its reconnect coroutine is started on this
			// panel before the mall loads.
			if (!Countdown.Instance.haveNet) {
			  StartCoroutine( Countdown.Instance.RestartNet ());
			}
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall,
				 (gu) => {
				 if (UISingleton<Panel_Money>.Instance != null) {
					 UISingleton<Panel_Money>.Instance.Show(true, 0f);
				 }
				 Panel_Mall.openbg = true;
			 });
		};
		UIEventListener.Get ( verList [ 1 ] ).onClick = ( GameObject go ) => {
			// 帮助

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );

			GameUIControl.Instance.LoadUINP(GameUIType.pnl_help, (gu) => {
				if (UISingleton<Panel_Money>.Instance != null) {
					UISingleton<Panel_Money>.Instance.Show(true, 0f);
				}
			});
		};
		UIEventListener.Get ( verList [ 2 ] ).onClick = ( GameObject go ) => {
			// 成就

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Achievement,
				 ( gu ) => {

			 });
		};
		UIEventListener.Get ( verList [ 3 ] ).onClick = ( GameObject go ) => {
			// 存档

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );


			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_SaveOrLoad, (gu) => {
				gu.GetComponent<Panel_SaveOrLoad>().UpdatePanel();
				gu.GetComponent<Panel_SaveOrLoad>().loadOk = HandleLoadedSav;
			});
		};
		UIEventListener.Get ( verList [ 4 ] ).onClick = ( GameObject go ) => {
			// 抽魂器

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );


			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_lottery_v2, (gu) => {
				if (!Panel_ComputationTime.Instance.haveNet) {
					Panel_ComputationTime.Instance.RestartNet();
				}			
				gu.GetComponent<Panel_lottery_v2>().Show();
			});
		};

		UIEventListener.Get ( verList [ 5 ] ).onClick = ( GameObject go ) => {
			//技能书商城

			if ( !this.bShow ) {
				return;
			}

			this.audioMgr.ClickPlay ( SoundType.Click );

			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (gu) => {

				UISingleton<Panel_Money>.Instance.Show ( true, 0f );
				Panel_Mall.Instance.Show (Mall.GroupType.SkillBook, true );
			});

		};

		UIEventListener.Get ( verList [ 6 ] ).onClick = ( GameObject go ) => {
			// 背包

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );
			if ( !DataManager.I.currData.isCanClickTiaoheBtn )
			{
				// While the backpack is locked, a confirmation box is shown instead of opening the
				// panel.
				UISingleton<UIConfirmationBox>.Instance.Show ( Localization.Get ( "k1816" ), null );
			}
			else
			{
				Panel_Backpack.OpenBPrec = true;
				GameUIControl.Instance.LoadUINP(GameUIType.Panel_Backpack, (gu) => {
					UISingleton<Panel_Money>.Instance.Show(true, 0f);
				});
			}

		};

		UIEventListener.Get ( verList [ 7 ] ).onClick = ( GameObject go ) => {
			// 副本功能


			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );
			if (!Panel_ComputationTime.Instance.haveNet) {
				Panel_ComputationTime.Instance.RestartNet();
			}
			GameUIControl.Instance.LoadUINP(GameUIType.Panel_CopyBoss, (gg) => {
				GameUIControl.Instance.NotAllowControl();
				UISingleton<Panel_Money>.Instance.Show(true, 0f);
				// The flag is set only after the boss panel has loaded and input control has been
				// disabled.
				DataManager.I.currData.isEnterInBtn = true;
			});
		};
		UIEventListener.Get ( horList [ 0 ] ).onClick = ( GameObject go ) => {
			// 个人信息

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );
			Panel_Mall.openbg = false;
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_PersonalInformation, (gu) => {
				gu.GetComponent<Panel_PersonalInformation>().GetData();

				if (UISingleton<Panel_Money>.Instance != null) {
					UISingleton<Panel_Money>.Instance.Show(true, 0f);
				}});
		};
		UIEventListener.Get ( horList [ 1 ] ).onClick = ( GameObject go ) => {
			// 精灵列表

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_elves, (gu) => {

				if (UISingleton<Panel_Money>.Instance != null) {
					UISingleton<Panel_Money>.Instance.Show(true, 0f);
				}

				UISingleton<UIPokemonMenu>.Instance.OpenMenu();

				// The tutorial callback fires here only after the elves menu is open, then is
				// cleared so it cannot run twice.
				if (tutorialEvent != null) {
					tutorialEvent();
					tutorialEvent = null;
				}
			});
		};
		UIEventListener.Get ( horList [ 2 ] ).onClick = ( GameObject go ) => {
			// 装备列表

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Backpack, ( gu ) => {

				if (UISingleton<Panel_Money>.Instance != null) {
					UISingleton<Panel_Money>.Instance.Show(true, 0f);
				}
				Panel_Backpack.OpenBPrec = false;
			});
		};
		UIEventListener.Get ( horList [ 3 ] ).onClick = ( GameObject go ) => {
			// 任务

			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );

			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_mission, (gu) => {

				if (UISingleton<Panel_Money>.Instance != null) {
					UISingleton<Panel_Money>.Instance.Show(true, 0f);
				}

				UISingleton<UIMissionMenu>.Instance.UpdatePanel();
			});
		};
		UIEventListener.Get ( horList [ 4 ] ).onClick = ( GameObject go ) => {
			// 地图


			if ( !this.bShow ) {
				return;
			}
			this.audioMgr.ClickPlay ( SoundType.Click );
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Map, ( gu ) => {});
		};

		if ( btnActivities != null ) {
			btnActivities.SetActive ( true );

			// The marker shows while fewer than three gift IDs are stored: with 2 it is visible,
			// with 3 it is hidden.
			if ( DataManager.I.currData.GiftID.Count < 3 ) {
				btnActivities.transform.Find ( "Sprite3" ).gameObject.SetActive ( true );
			}
			else {
				btnActivities.transform.Find ( "Sprite3" ).gameObject.SetActive ( false );
			}

			UIEventListener.Get ( btnActivities ).onClick = ( GameObject go ) => {
				audioMgr.ClickPlay ( SoundType.Click );
				GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_activities, 
					(obj )=>{
					// The close callback passed to Open deletes the activities panel, so the next
					// click loads it again.
					obj.GetComponent<UIActivities>().Open ( () => {
						GameUIControl.Instance.DeletePanel(GameUIType.pnl_activities);
					} );
				});

			};
		}
		if ( btnDiamond != null ) {
			btnDiamond.SetActive ( true );
			UIEventListener.Get ( btnDiamond ).onClick = ( GameObject go ) => {
				// 钻石
				audioMgr.ClickPlay ( SoundType.Click );

				// The flag is set before the mall loads, so it is already in place when the mall
				// opens on the diamond group.
				DataManager.I.currData.isOpenMallInOtherPanel = true;

				GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (gg) => {
					UISingleton<Panel_Money>.Instance.Show(true, 0f);
					Panel_Mall.Instance.Show(Mall.GroupType.DiamondRecharge, true );
				});

			};
		}

		//新游戏还没存过档：存档教程（一次）
		if ( DataManager.I.currIndex == -1 && !DataManager.I.currData.IsFirstPlayTutorial_Save ) {
			// IsFirstPlayTutorial_Save is set only in the tutorial's completion callback, so an
			// unfinished tutorial plays again on a later Start.
			GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_tutorial_Save, (gg) => {
				gg.GetComponent<Panel_tutorial_Save>().PlayTutorial(() => { DataManager.I.currData.IsFirstPlayTutorial_Save = true; });
			});
		}
	}

	public void SetAchiMarkState()
	{
		// Clears the mark, then shows it as soon as CheckAchievementState returns true for any of
		// the four achievement lists, stopping at the first match.
		var check = new Func<List<List<Achievement>>, bool>(AchievementTool.Instance.CheckAchievementState);
		var achi=AchievementMan.Instance;
		var list = new List<List<List<Achievement>>>() {achi.pmList,achi.eventList,achi.fightList,achi.missionList};

		achiMark.gameObject.SetActive(false);
		for (int i = 0; i < list.Count; i++)
		{
			if (check(list[i]))
			{
				achiMark.gameObject.SetActive(true);
				break;
			}
		}
	}

	public void SetLotteryMarkState()
	{
		// The mark shows only when the network is available and at least one of the free gold or
		// free diamond draws is set.
		if ( ( !DataManager.I.currData.freeGoldOnce && !DataManager.I.currData.freeDiamondOnce ) ||
			!Panel_ComputationTime.Instance.haveNet ) 
		{
			lotteryMark.SetActive(false);
		}
		else
		{
			lotteryMark.SetActive(true);
		}
	}

	private void HandleShowBtn ( GameObject go )
	{
		if ( bPlaying ) {
			return;
		}

		if ( tutorialEvent != null ) {
			tutorialEvent ();
			tutorialEvent = null;
		}

		// Opening the menu hides the control and chat UI; folding brings them back.
		bShow = !bShow;
		panelBG.SetActive ( bShow );
		Panel_Control.Instance.ShowUI ( !bShow );
		if ( Panel_Chat.Instance != null )
		{
			Panel_Chat.Instance.ChatUIShow ( !bShow );
		}


		Vector3 btnPosition = btnShow.transform.localPosition;
		float t;
		if ( bShow ) {
			if ( btnActivities != null ) {
				btnActivities.SetActive ( false );
			}
			if ( btnDiamond != null ) {
				btnDiamond.SetActive ( false );
			}
			SetAchiMarkState();
			SetLotteryMarkState();

			t = stepTime;
			// Needs a non-empty horList. All horizontal buttons but the last are staggered; the
			// last gets the longest tween and calls PlayFinish. With five horizontal buttons,
			// PlayFinish fires at 0.5 s, while eight vertical buttons keep tweening until 0.8 s.
			int count = horList.Count - 1;
			for ( int i = 0; i < count; i++ ) {
				GameObject obj = horList [ i ];
				TweenPosition.Begin ( obj, t, hposs [ i ] );
				TweenAlpha.Begin ( obj, t, 1 );
				t += stepTime;
			}
			GameObject goLast = horList [ count ];
			TweenPosition.Begin ( goLast, t, hposs [ count ] ).SetOnFinished ( this.PlayFinish );
			TweenAlpha.Begin ( goLast, t, 1 );
			bPlaying = true;

			t = stepTime;
			count = verList.Count;
			for ( int i = 0; i < count; i++ ) {
				GameObject obj = verList [ i ];
				TweenPosition.Begin ( obj, t, vposs [ i ] );
				TweenAlpha.Begin ( obj, t, 1 );
				t += stepTime;
			}
			// The icon reads Minus while open and Plus while folded.
			showIcon.spriteName = "Minus";
			showIcon.MakePixelPerfect ();
		}
		else {
			t = stepTime;
			int count = horList.Count - 1;
			for ( int i = 0; i < count; i++ ) {
				GameObject obj = horList [ i ];
				// Folding sends every button to the toggle's local position with alpha 0,
				// mirroring the collapsed layout set up in Start.
				TweenPosition.Begin ( obj, t, btnPosition );
				TweenAlpha.Begin ( obj, t, 0 );
				t += stepTime;
			}
			GameObject goLast = horList [ count ];
			TweenPosition.Begin ( goLast, t, btnPosition ).SetOnFinished ( this.PlayFinish );
			TweenAlpha.Begin ( goLast, t, 0 );
			bPlaying = true;

			t = stepTime;
			count = verList.Count;
			for ( int i = 0; i < count; i++ ) {
				GameObject obj = verList [ i ];
				TweenPosition.Begin ( obj, t, btnPosition );
				TweenAlpha.Begin ( obj, t, 0 );
				t += stepTime;
			}
			showIcon.spriteName = "Plus";
			showIcon.MakePixelPerfect ();
		}
	}

	private void PlayFinish ()
	{
		// The side buttons come back only if the menu is still folded when the last tween ends.
		if ( btnActivities != null && !bShow ) {
			btnActivities.SetActive ( true );
		}
		if ( btnDiamond != null && !bShow ) {
			btnDiamond.SetActive ( true );
		}
		bPlaying = false;
	}

	public void HideMenuQuick ( bool bShowCtrl )
	{
		// Collapses instantly with no tweens and without touching bPlaying; bShowCtrl decides
		// whether the control and chat UI are shown again.
		bShow = false;
		panelBG.SetActive ( bShow );
		if ( bShowCtrl ) {
			Panel_Control.Instance.ShowUI ( !bShow );
			Panel_Chat.Instance.ChatUIShow ( !bShow );
		}

		Vector3 btnPosition = btnShow.transform.localPosition;
		foreach ( GameObject obj in horList ) {
			obj.transform.localPosition = btnPosition;
			obj.GetComponent<UISprite> ().alpha = 0;
		}
		foreach ( GameObject obj in verList ) {
			obj.transform.localPosition = btnPosition;
			obj.GetComponent<UISprite> ().alpha = 0;
		}

		showIcon.spriteName = "Plus";
		showIcon.MakePixelPerfect ();
	}

	/// <summary>
	/// 处理读取完成修改界面
	/// </summary>
	private void HandleLoadedSav ()
	{
		// Run as the save panel's loadOk callback, it removes the current area's objects and NPCs
		// after a save is loaded.
		MapManager.Instance.DestroyAreaMutObj ();
		RoleManager.Instance.DestroyCurrAreaNPC ();
	}

	public void ShowUI ( bool bShow )
	{
		// The parameter shadows the field: the side buttons follow this.bShow, the menu state, so
		// they show whenever the menu is folded, whatever value was passed.
		this.gameObject.SetActive ( bShow );
		if ( btnActivities != null ) {
			btnActivities.SetActive ( !this.bShow );
		}
		if ( btnDiamond != null ) {
			btnDiamond.SetActive ( !this.bShow );
		}
	}
}
