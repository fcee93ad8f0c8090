// The host's scenes: builds TitleForAndroid, Select and Game in code, as the Unity scene files would hold them.
using System.Reflection;
using UnityEngine;

namespace PicPuzHost
{
	/// <summary>
	/// Each scene method builds its scene from nothing. It creates objects by name, hands the
	/// controllers their widgets, tweens and dialogs, and ties button onClick lists to controller
	/// methods. Register gives the three methods to Engine under the names that Program and
	/// Application.LoadLevel use.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Start and end scales for the pop-in tweens below: Zero to One grows an object from
		/// nothing to full size.
		/// </summary>
		static readonly Vector3 Zero = Vector3.zero, One = Vector3.one;

		// Registers the three scenes in their build order (0 TitleForAndroid, 1 Select, 2 Game).
		public static void Register()
		{
			Engine.RegisterScene("TitleForAndroid", Title);
			Engine.RegisterScene("Select", Select);
			Engine.RegisterScene("Game", Game);
		}

#region Helpers
		// The one building block: a new object `name` (under parent, or a root when parent is null) with a component T.
		public static T Add<T>(Transform parent, string name, bool active = true) where T : Component, new()
		{
			GameObject go = new GameObject(name);
			// The parent is set before the component is added, so T is created on an object that
			// already sits in its place in the hierarchy.
			if (parent != null) go.transform.parent = parent;
			T c = go.AddComponent<T>();
			// Deactivation comes after AddComponent, so a hidden object still carries its
			// component; dialogs and panels start out this way.
			if (!active) go.SetActive(false);
			return c;
		}

		// A button: a sprite with a UIButton whose onClick calls `onClick`.
		static UIButton Button(Transform parent, string name, EventDelegate.Callback onClick)
		{
			// The sprite and the UIButton share one object, so Commands.Show prints a button as
			// its sprite plus [enabled] or [disabled], and click NAME finds it by this name.
			UIButton b = Add<UISprite>(parent, name).gameObject.AddComponent<UIButton>();
			// A null callback leaves onClick empty for the caller to fill, as the shop button
			// does.
			if (onClick != null) EventDelegate.Add(b.onClick, onClick);
			return b;
		}

		// A tween, disabled, 0.2 s, finishing into `done`.
		static T Tween<T>(GameObject go, EventDelegate.Callback done) where T : UITweener, new()
		{
			T t = go.AddComponent<T>();
			t.duration = 0.2f;
			// Disabled so that nothing plays on creation; the duration and the onFinished callback
			// wait for whatever code plays it.
			t.enabled = false;
			if (done != null) EventDelegate.Add(t.onFinished, done);
			return t;
		}

		static TweenScale Scale(GameObject go, Vector3 from, Vector3 to, EventDelegate.Callback done)
		{
			TweenScale t = Tween<TweenScale>(go, done);
			t.from = from; t.to = to;
			return t;
		}

		static TweenAlpha Alpha(GameObject go, float from, float to, EventDelegate.Callback done)
		{
			TweenAlpha t = Tween<TweenAlpha>(go, done);
			t.from = from; t.to = to;
			return t;
		}

		// A dialog: an inactive panel with the dialog script on it.
		static T Dialog<T>(Transform parent, string name) where T : MonoBehaviour, new()
		{
			return Add<UIPanel>(parent, name, false).gameObject.AddComponent<T>();
		}

		// Fills each still-empty public label/sprite/texture/widget/GameObject field of c with a child named after the
		// field (under `parent`, or c's own object). A GameObject field becomes a mark: a sprite named like the field.
		static void Fill(MonoBehaviour c, Transform parent = null)
		{
			// With no parent given, children go under c's own object; GameEnd passes its Window so
			// that the end panel's extra labels land inside it.
			Transform p = parent != null ? parent : c.transform;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Fields that already hold an object are skipped, so explicit assignments must
				// come before Fill; each scene method therefore calls Fill after its own wiring.
				if (f.GetValue(c) as UnityEngine.Object != null) continue;
				System.Type t = f.FieldType;
				object v = null;
				// Only these exact types are built. Arrays, buttons, panels and other field types
				// stay as they are and must be wired by hand, as the star arrays are.
				if (t == typeof(UILabel)) v = Add<UILabel>(p, f.Name);
				else if (t == typeof(UISprite)) v = Add<UISprite>(p, f.Name);
				else if (t == typeof(UITexture)) v = Add<UITexture>(p, f.Name);
				else if (t == typeof(UIWidget)) v = Add<UIWidget>(p, f.Name);
				else if (t == typeof(GameObject))
				{
					UISprite mark = Add<UISprite>(p, f.Name);
					// The mark's sprite drops a leading "obj": a field objX gets sprite X, and a
					// field without the prefix keeps its whole name.
					mark.spriteName = f.Name.StartsWith("obj") ? f.Name.Substring(3) : f.Name;
					v = mark.gameObject;
				}
				if (v != null) f.SetValue(c, v);
			}
		}

		static Transform Root()
		{
			UIRoot r = Add<UIRoot>(null, "UIRoot");
			// Every scene gets its own UIRoot with this 640 by 1136 reference size.
			r.manualWidth = 640;
			r.manualHeight = 1136;
			return r.transform;
		}
#endregion

		// DataManager + SoundManager on one object kept across scenes, the ad banners as its children.
		public static void KeptObject()
		{
			// The name DataManager is what Title looks up with GameObject.Find.
			DataManager dm = Add<DataManager>(null, "DataManager");
			GameObject go = dm.gameObject;
			SoundManager sm = go.AddComponent<SoundManager>();
			go.AddComponent<AudioSource>();
			// The clip order matches SoundManager's index list (0 ok, 1 cancel, 2 rotate, 3 swap,
			// 4 clear), and PlaySE(index) picks from this array.
			string[] clips = { "ok", "cancel", "rotate", "swap", "clear" };
			sm.audioClips = new AudioClip[clips.Length];
			for (int i = 0; i < clips.Length; i++) sm.audioClips[i] = Resources.Load<AudioClip>("Sounds/" + clips[i]);
			dm.scriptAdfuri = go.AddComponent<AdfurikunUtility>();
			// Each GameObject field of DataManager whose name starts with objNend or objAppBank
			// gets a banner child named after the field; other fields are left alone.
			foreach (FieldInfo f in typeof(DataManager).GetFields())
				if (f.FieldType == typeof(GameObject) && (f.Name.StartsWith("objNend") || f.Name.StartsWith("objAppBank")))
					f.SetValue(dm, Add<NendUnityPlugin.AD.NendAdBanner>(go.transform, f.Name).gameObject);
		}

		static void Title()
		{
			// When an object named DataManager is already found, none is made, so the title never
			// builds a second kept object.
			if (GameObject.Find("DataManager") == null) KeptObject();
			// The background is a root object, outside the UIRoot.
			Add<SpriteRenderer>(null, "Background").sprite = Resources.Load<Sprite>("bg1");
			TitleController tc = Add<TitleController>(Root(), "TitleController");
			Button(tc.transform, "StartButton", tc.PushedStartButton);

			DialogMessageForLoginBonus bonus = Dialog<DialogMessageForLoginBonus>(tc.transform, "objDialogLoginBonus");
			// The dialog's fields are set by hand first, then Fill adds a child for each label or
			// sprite field that is still empty.
			bonus.objTitleController = tc.gameObject;
			bonus.tweenFrame = Scale(bonus.gameObject, Zero, One, bonus.EndAnimationScalingFrame);
			bonus.lblButtonCaption = Add<UILabel>(Button(bonus.transform, "BonusCloseButton", bonus.PushedCloseButton).transform, "lblButtonCaption");
			Fill(bonus);
			tc.objDialogLoginBonus = bonus.gameObject;

			DialogMessageForAlert alert = Dialog<DialogMessageForAlert>(tc.transform, "objDialogAlert");
			alert.tweenFrame = Scale(alert.gameObject, Zero, One, alert.EndAnimationScalingFrame);
			alert.lblButtonCaption = Add<UILabel>(Button(alert.transform, "AlertCloseButton", alert.PushedCloseButton).transform, "lblButtonCaption");
			Fill(alert);
			tc.objDialogAlert = alert.gameObject;
			// Fill runs last for the controller too. Both dialog fields are already set, so it
			// only adds children such as the lblCoin label that Start writes the coin count into.
			Fill(tc);
		}

		static void Select()
		{
			SelectPuzzleSetController sc = Add<SelectPuzzleSetController>(Root(), "SelectPuzzleSetController");
			Transform t = sc.transform;
			sc.bgphoto = Add<SpriteRenderer>(null, "bgphoto");

			// the set list
			sc.containerSet = Add<UIWidget>(t, "containerSet");
			// The set list fades from 1 to 0 and the thumbnails fade from 0 to 1; both tweens
			// finish into the same EndAnimationChangeContainer.
			sc.tweenAlphaSetList = Alpha(sc.containerSet.gameObject, 1f, 0f, sc.EndAnimationChangeContainer);
			sc.scrollViewPuzzleSetList = Add<UIScrollView>(sc.containerSet.transform, "scrollViewPuzzleSetList");
			Transform grid = Add<UIGrid>(sc.scrollViewPuzzleSetList.transform, "Grid").transform;
			sc.widgetNGUIScrollItemDummy = Add<UIWidget>(grid, "widgetNGUIScrollItemDummy");
			sc.widgetNGUIScrollItemDummyBottom = Add<UIWidget>(grid, "widgetNGUIScrollItemDummyBottom");
			Add<UIScrollBar>(sc.containerSet.transform, "ScrollBarSetList");
			sc.prefabListItem = ListItemPrefab();

			// a set's thumbnails
			sc.containerPuz = Add<UIWidget>(t, "containerPuz");
			sc.tweenAlphaDetail = Alpha(sc.containerPuz.gameObject, 0f, 1f, sc.EndAnimationChangeContainer);
			sc.lblNGUIDetailPackName = Add<UILabel>(sc.containerPuz.transform, "lblNGUIDetailPackName");
			UIScrollView puzView = Add<UIScrollView>(sc.containerPuz.transform, "scrollViewPuzzleList");
			Add<UIScrollBar>(sc.containerPuz.transform, "ScrollBarPuzzleList");
			UIWidget area = Add<UIWidget>(puzView.transform, "PuzzleThumbAllocator");
			area.width = 600;
			PuzzleThumbAllocator al = area.gameObject.AddComponent<PuzzleThumbAllocator>();
			// The loading label belongs to the allocator's area and is also handed to the
			// controller as objLoading2.
			UILabel loading2 = Add<UILabel>(area.transform, "LabelLoading2");
			loading2.text = "Loading...";
			Add<UISprite>(area.transform, "SpriteBG");
			sc.objLoading2 = loading2.gameObject;
			sc.objPuzzleThumbAllocator = al;
			al.prefabButtonThumb = ThumbPrefab();
			// Built here with forGameEnd false; the Game scene builds the same dialog with true.
			al.panelDialogSelectPiece = SelectPieceDialog(t, "panelDialogSelectPiece", false).GetComponent<UIPanel>();

			// buttons
			sc.objNGUIButtonIconHome = Button(t, "HomeButton", sc.PushedButtonHome).gameObject;
			// Home and Back both call PushedButtonHome.
			sc.objNGUIButtonIconBack = Button(t, "BackButton", sc.PushedButtonHome).gameObject;
			Button(t, "CoinButton", sc.PushedCoinPurchaseButton);
			Button(t, "LeaderboardButton", sc.PushedLeaderBoard);
			Transform setList = sc.containerSet.transform;	// the sort and filter buttons fade with the set list
			sc.btnOrderOld = Button(setList, "btnOrderOld", sc.PushedSortOld);
			sc.btnOrderNew = Button(setList, "btnOrderNew", sc.PushedSortNew);
			sc.btnFilterPlay = Button(setList, "btnFilterPlay", sc.PushedFilterPlay);
			sc.btnFilterHideComp = Button(setList, "btnFilterHideComp", sc.PushedFilterHideComp);
			foreach (UIButton b in new[] { sc.btnOrderOld, sc.btnOrderNew, sc.btnFilterPlay, sc.btnFilterHideComp })
				Add<UILabel>(b.transform, "Label");

			// the coin shop, opened by a shop button
			sc.panelDialogCoinPurchase = CoinShop(t, sc.gameObject);
			// ShopButton gets no callback at creation; HostOpener.Open is added next, so a tap
			// activates the coin shop panel.
			UIButton shop = Button(t, "ShopButton", null);
			HostOpener open = shop.gameObject.AddComponent<HostOpener>();
			open.target = sc.panelDialogCoinPurchase.gameObject;
			EventDelegate.Add(shop.onClick, open.Open);
			Fill(sc);
		}

		static GameObject ListItemPrefab()
		{
			GameObject p = Engine.Prefab("ListItem");
			p.AddComponent<UIWidget>();
			p.AddComponent<UIButton>();
			UIEventTrigger trigger = p.AddComponent<UIEventTrigger>();
			ListItem item = p.AddComponent<ListItem>();
			EventDelegate.Add(trigger.onPress, item.PressButton);
			EventDelegate.Add(trigger.onRelease, item.ReleaseButton);
			EventDelegate.Add(trigger.onDragOut, item.DragOutButton);
			item.tweenScale = Scale(p, One, new Vector3(0.9f, 0.9f, 0.9f), item.OnFinishTweenAnimation);
			// Fill creates spriteFolder among the item's fields, so setting its sprite name must
			// come after this call.
			Fill(item);
			item.spriteFolder.spriteName = "Folder";
			return p;
		}

		static GameObject ThumbPrefab()
		{
			GameObject p = Engine.Prefab("ButtonThumb");
			UIWidget w = p.AddComponent<UIWidget>();
			w.width = w.height = 180;
			p.AddComponent<UIButton>();
			ButtonThumb thumb = p.AddComponent<ButtonThumb>();
			// Fill does not handle arrays, so the four stars are built here, named spriteStar1 to
			// spriteStar4, before Fill adds the remaining fields.
			thumb.spriteStar = new UISprite[4];
			for (int i = 0; i < 4; i++)
			{
				thumb.spriteStar[i] = Add<UISprite>(p.transform, "spriteStar" + (i + 1));
				thumb.spriteStar[i].spriteName = "Star";
			}
			Fill(thumb);
			return p;
		}

		// The column dialog (3-6) with each column's score and star, and a tap outside that closes it.
		static DialogSelectPiece SelectPieceDialog(Transform parent, string name, bool forGameEnd)
		{
			DialogSelectPiece d = Dialog<DialogSelectPiece>(parent, name);
			d.forGameEnd = forGameEnd;
			Button(d.transform, "Outside", d.PushOutside);
			// Callback i belongs to the button named Col(i+3): index 0 is Col3 with PushCol3, and
			// index 3 is Col6 with PushCol6.
			EventDelegate.Callback[] cols = { d.PushCol3, d.PushCol4, d.PushCol5, d.PushCol6 };
			d.lblScore = new UILabel[4];
			d.spriteStar = new UISprite[4];
			for (int i = 0; i < 4; i++)
			{
				Transform b = Button(d.transform, "Col" + (i + 3), cols[i]).transform;
				d.lblScore[i] = Add<UILabel>(b, "lblScore");
				d.spriteStar[i] = Add<UISprite>(b, "spriteStar");
				d.spriteStar[i].spriteName = "Star";
			}
			return d;
		}

		static UIPanel CoinShop(Transform parent, GameObject callback)
		{
			DialogCoinPurchase d = Dialog<DialogCoinPurchase>(parent, "panelDialogCoinPurchase");
			// The Select controller's object is passed in as objCallBackDrawNumCoin.
			d.objCallBackDrawNumCoin = callback;
			d.tweenFrame = Scale(d.gameObject, Zero, One, d.EndAnimationScalingFrame);
			Transform b1 = Button(d.transform, "btnCoin1", d.PushedCoin1).transform;
			d.lblNum1 = Add<UILabel>(b1, "lblNum1");
			d.lblPrice1 = Add<UILabel>(b1, "lblPrice1");
			Transform b2 = Button(d.transform, "btnCoin2", d.PushedCoin2).transform;
			d.lblNum2 = Add<UILabel>(b2, "lblNum2");
			d.lblPrice2 = Add<UILabel>(b2, "lblPrice2");
			Transform b3 = Button(d.transform, "btnCoin3", d.PushedCoin3).transform;
			d.lblNum3 = Add<UILabel>(b3, "lblNum3");
			d.lblPrice3 = Add<UILabel>(b3, "lblPrice3");
			Transform bAds = Button(d.transform, "btnAdsFree", d.PushedAdsFree).transform;
			d.lblNumAdsFree = Add<UILabel>(bAds, "lblNumAdsFree");
			d.lblPriceAdsFree = Add<UILabel>(bAds, "lblPriceAdsFree");
			d.lblCpatAdsFree = Add<UILabel>(bAds, "lblCpatAdsFree");
			d.lblCpatAdsFree.text = "Ads free";
			d.lblCaptRestore = Add<UILabel>(Button(d.transform, "btnRestore", d.PushedRestore).transform, "lblCaptRestore");
			d.lblCaptRestore.text = "Restore";
			d.btnClose = Button(d.transform, "btnClose", d.PushedCloseButton);
			d.lblButtonCaption = Add<UILabel>(d.btnClose.transform, "lblButtonCaption");
			// The loading label starts hidden, unlike the other labels.
			d.lblLoading = Add<UILabel>(d.transform, "lblLoading", false);
			d.lblLoading.text = "Loading...";
			d.lblMsg = Add<UILabel>(d.transform, "lblMsg");
			d.tweenScaleMsg = Scale(d.lblMsg.gameObject, Zero, One, d.EndAnimationMsg);
			// Dialog put the UIPanel on the same object as DialogCoinPurchase, so this returns the
			// dialog's own panel.
			return d.GetComponent<UIPanel>();
		}

		static void Game()
		{
			PuzzleController pc = Add<PuzzleController>(Root(), "PuzzleController");
			Transform t = pc.transform;
			pc.bgphoto = Add<SpriteRenderer>(null, "bgphoto");
			pc.prefabPiece = PiecePrefab();

			// the board: pieces become its children, its top-left corner is their origin
			UIWidget board = Add<UIWidget>(t, "objNGUIContPuzzleBase");
			// A 600 square whose origin is moved 300 left and 300 up of its parent's. With the
			// board unscaled, a piece at board-local (300, -300) lies over the parent's origin, in
			// the middle of the square.
			board.width = board.height = 600;
			board.transform.localPosition = new Vector3(-300f, 300f, 0f);
			Add<UITexture>(board.transform, "CompleteImage");
			Add<UIWidget>(board.transform, "BackBoard");
			pc.objNGUIContPuzzleBase = board.gameObject;

			// hint 1's mini picture: a tap shrinks it away
			UITexture mini = Add<UITexture>(t, "objNGUIMiniImage", false);
			TweenScale miniScale = Scale(mini.gameObject, Zero, One, pc.EndAnimationHint1Closed);
			// A tap on the mini picture plays its scale tween in reverse, from One back to Zero.
			EventDelegate.Add(mini.gameObject.AddComponent<UIButton>().onClick, miniScale.PlayReverse);
			pc.objNGUIMiniImage = mini.gameObject;

			pc.btnNGUIHint1 = Button(t, "btnNGUIHint1", pc.PushedHint1);
			pc.btnNGUIHint2 = Button(t, "btnNGUIHint2", pc.PushedHint2);
			foreach (UIButton b in new[] { pc.btnNGUIHint1, pc.btnNGUIHint2 })
			{
				Add<UILabel>(b.transform, "LabelUseCoin");
				Add<UISprite>(b.transform, "FG");
			}
			pc.lblNGUIHint1Capt = Add<UILabel>(pc.btnNGUIHint1.transform, "lblNGUIHint1Capt");
			pc.textureHint1MiniImage = Add<UITexture>(pc.btnNGUIHint1.transform, "textureHint1MiniImage");
			pc.lblNGUIHint2Capt = Add<UILabel>(pc.btnNGUIHint2.transform, "lblNGUIHint2Capt");
			pc.textureHint2MiniImage = Add<UITexture>(pc.btnNGUIHint2.transform, "textureHint2MiniImage");
			// An exact UIProgressBar, so Commands.Show prints it with a bar value.
			pc.progressBarHint2 = Add<UIProgressBar>(t, "progressBarHint2");

			pc.objNGUIButtonTapStart = Button(t, "TapToStart", pc.PushedTapToStart).gameObject;
			pc.lblTapToStart = Add<UILabel>(pc.objNGUIButtonTapStart.transform, "lblTapToStart");
			Button(t, "PauseButton", pc.PushedPause);

			// The pause panel starts inactive, and its buttons call back into the
			// PuzzleController.
			Transform pause = Add<UIPanel>(t, "panelNGUIPause", false).transform;
			Button(pause, "ResumeButton", pc.PushedResume);
			Button(pause, "PauseRetryButton", pc.PushedRetry);
			Button(pause, "PauseExitButton", pc.PushedExit);
			pc.panelNGUIPause = pause.gameObject;

			DialogForHelp help = Dialog<DialogForHelp>(t, "panelNGUIDialogHelp");
			help.tweenFrame = Scale(help.gameObject, Zero, One, help.EndAnimationScalingFrame);
			help.lblButtonCaption = Add<UILabel>(Button(help.transform, "HelpCloseButton", help.PushedCloseButton).transform, "lblButtonCaption");
			Fill(help);
			pc.panelNGUIDialogHelp = help.GetComponent<UIPanel>();

			DialogConfirmUseCoin confirm = Dialog<DialogConfirmUseCoin>(t, "panelNGUIDialogConfirm");
			confirm.tweenFrame = Scale(confirm.gameObject, Zero, One, confirm.EndAnimationScalingFrame);
			confirm.btnOK = Button(confirm.transform, "btnOK", confirm.PushedOKButton);
			confirm.lblButtonOK = Add<UILabel>(confirm.btnOK.transform, "lblButtonOK");
			confirm.lblButtonCancel = Add<UILabel>(Button(confirm.transform, "CancelButton", confirm.PushedCancelButton).transform, "lblButtonCancel");
			Fill(confirm);
			pc.panelNGUIDialogConfirm = confirm.GetComponent<UIPanel>();

			pc.panelNGUIDialogSelectPiece = SelectPieceDialog(t, "panelNGUIDialogSelectPiece", true).gameObject;
			pc.objNGUIContainerGameEnd = GameEnd(t, pc);
			Fill(pc);
			// lblError exists only once Fill has made it, so hiding it must follow that call.
			pc.lblError.gameObject.SetActive(false);
		}

		static GameObject PiecePrefab()
		{
			GameObject p = Engine.Prefab("Piece");
			p.AddComponent<BoxCollider>();
			Piece piece = p.AddComponent<Piece>();
			// Both tweens are added disabled and kept in no field; their finish callbacks are
			// Piece's EndMoveAnimation and EndRotateAnimation.
			Tween<TweenPosition>(p, piece.EndMoveAnimation);
			Tween<TweenRotation>(p, piece.EndRotateAnimation);
			// The child named Image under a Piece is what Commands.Walk leaves out, since the
			// piece's own line already describes it.
			Add<UITexture>(p.transform, "Image").depth = 10;
			Add<UIWidget>(p.transform, "Overlay");
			Add<UILabel>(p.transform, "LabelNumber");
			return p;
		}

		// The end panel: a window that fades in (congratulations, score, reward, buttons), its mini version, close/open.
		static GameObject GameEnd(Transform parent, PuzzleController pc)
		{
			// The end panel starts inactive, and its controller and UIPlayTween sit on this same
			// object.
			UIWidget box = Add<UIWidget>(parent, "objNGUIContainerGameEnd", false);
			GameEndGUIController ge = box.gameObject.AddComponent<GameEndGUIController>();
			ge.twPlay = box.gameObject.AddComponent<UIPlayTween>();
			Transform win = Add<UIWidget>(box.transform, "Window").transform;
			// The container fade is on the Window, not on the inactive outer box.
			ge.tweenAlphaContainer = Alpha(win.gameObject, 0f, 1f, null);

			UILabel congra = Add<UILabel>(win, "LabelCongra");
			congra.text = "Congratulations!";
			ge.tweenAlphaLabelCongra = Alpha(congra.gameObject, 0f, 1f, null);
			ge.tweenScaleLabelCongra = Scale(congra.gameObject, Zero, One, ge.AnimationEndShowLabelCongra);
			ge.lblScoreCapt = Add<UILabel>(win, "lblScoreCapt");
			ge.tweenScaleScoreCapt = Scale(ge.lblScoreCapt.gameObject, Zero, One, ge.AnimationEndScoreCapt);
			ge.lblScore = Add<UILabel>(win, "lblScore");
			ge.tweenScaleScore = Scale(ge.lblScore.gameObject, Zero, One, ge.AnimationEndScore);
			ge.lblRewardCapt = Add<UILabel>(win, "lblRewardCapt");
			ge.tweenScaleRewardCapt = Scale(ge.lblRewardCapt.gameObject, Zero, One, ge.AnimationEndRewardCapt);
			ge.lblReward = Add<UILabel>(win, "lblReward");
			ge.tweenScaleReward = Scale(ge.lblReward.gameObject, Zero, One, ge.AnimationEndReward);
			UILabel best = Add<UILabel>(win, "objLabelBest");
			best.text = "BEST";
			ge.objLabelBest = best.gameObject;

			Transform buttons = Add<UIWidget>(win, "Buttons").transform;
			ge.tweenAlphaButtons = Alpha(buttons.gameObject, 0f, 1f, ge.AnimationEndButtons);
			Button(buttons, "RetryButton", pc.PushedRetry);
			Button(buttons, "ExitButton", pc.PushedExit);
			Button(buttons, "NextButton", pc.PushedNext);
			ge.lblShare = Add<UILabel>(Button(buttons, "ShareButton", pc.PushedShare).transform, "lblShare");
			ge.btnGift = Button(win, "btnGift", ge.PushedRewardMovieButton);
			// The gift button's tween scales from full size to 1.1 and has no finish callback.
			ge.tweenScaleGift = Scale(ge.btnGift.gameObject, One, new Vector3(1.1f, 1.1f, 1.1f), null);

			UIWidget mini = Add<UIWidget>(box.transform, "GameEndMini", false);
			// The mini version starts inactive, and its fade finishes into AnimationEndCloseOpen.
			ge.tweenAlphaGameEndMiniContanier = Alpha(mini.gameObject, 0f, 1f, ge.AnimationEndCloseOpen);
			ge.lblScoreMiniCapt = Add<UILabel>(mini.transform, "lblScoreMiniCapt");
			ge.lblScoreMini = Add<UILabel>(mini.transform, "lblScoreMini");

			ge.btnCloseOpen = Button(box.transform, "btnCloseOpen", ge.PushedCloseOpen);
			ge.btnCloseOpen.GetComponent<UISprite>().spriteName = "Minus";
			// The close/open toggle starts with the Minus sprite and is hidden.
			ge.btnCloseOpen.gameObject.SetActive(false);
			// The controller's remaining empty fields are built under the Window rather than under
			// the box.
			Fill(ge, win);
			return box.gameObject;
		}
	}

	// A scene part the game lacks: a button that opens a dialog (the Select scene's coin shop).
	public class HostOpener : MonoBehaviour
	{
		/// <summary>
		/// The object that Open activates; it must be set before a tap, as Select does.
		/// </summary>
		public GameObject target;

		public void Open()
		{
			target.SetActive(true);
		}
	}
}
