// The services: the sign-in, billing, offer and analytics objects with the managers (made before their users), the online
// menu (sharing, invites, links, Game Center, money sync) and the end screen's share buttons.
using UnityEngine;

public static partial class MainScene
{
	static partial void BuildOnline(EZGUIController c)
	{
		Transform m = Managers.transform;
		Add<MegatroidIAPHandler>("IAP", m);
		Add<MegatroidFacebookHandler>("Facebook", m);
		Add<MegatroidTwitterHandler>("Twitter", m);
		MegatroidW3iHandler w3i = Add<MegatroidW3iHandler>("W3i", m);
		w3i.HardCashID = "Spacebucks";
		w3i.SoftCashID = "Credits";
		OpenGraphCentral og = Add<OpenGraphCentral>("OpenGraph", m);
		og.mOpenGraphOn = true;
		// The chained assignment gives all five fields one shared OpenGraphSentence instance, so
		// editing one edits all of them.
		og.mTest = og.mLifePodUpgrade = og.mLifePodRefill = og.mCompleteHardcoreStage = og.mCompleteCasualStage = new OpenGraphSentence();
		// These arrays start empty. BuildFinish later replaces mLevelUpURLs and mAchieveSentences
		// on this same object, which it finds with FindObjectOfType.
		og.mLevelUpURLs = new string[0];
		og.mBoostSentences = new BoostSentence[0];
		og.mBossSentences = new BossDefeatSentence[0];
		og.mAchieveSentences = new AchievementSentence[0];
		og.mChapterSentences = new ChapterSentence[0];
		// Each chained line shares one empty array between both fields.
		og.mPremiumWeaponSentences = og.mPremiumArmorSentences = new PremiumSentence[0];
		og.mWeaponManufacturerRandoms = og.mArmorManufacturerRandoms = new ManufacturerRandoms[0];
		Add<RatingRequester>("Rating", m);
		Add<StoreAnalytics>("StoreAnalytics", m);
		Add<GamePlayAnalytics>("GamePlayAnalytics", m);
		MoneySyncer sync = Add<MoneySyncer>("MoneySyncer", m);

		Transform online = c.OnlineMenu.transform;
		// The sync button is a state toggle whose two states are named OUT and IN. It calls
		// LogMeIn.
		sync.LoginButton = Control<UIStateToggleBtn>("SyncButton", online, sync, "LogMeIn");
		sync.LoginButton.stateNames = new string[] { "OUT", "IN" };

		// The share button on the online menu calls PressButton. The four share-by buttons live on
		// FieldPanel. FieldBlock is a second panel beside it.
		ShareMenuController share = Add<ShareMenuController>("ShareMenu", online);
		share.FacebookCaption = "Playing MEGATROID!";
		share.DefaultMessageTwitter = "Playing #MEGATROID Get it for FREE: http://bit.ly/MlpDW1";
		share.FieldPanel = Panel("SharePanel", share.transform);
		share.FieldBlock = Panel("ShareBlock", share.transform);
		Control<UIButton>("ShareButton", online, share, "PressButton");
		Control<UIButton>("ShareFacebook", share.FieldPanel.transform, share, "ShareViaFacebook");
		Control<UIButton>("ShareTwitter", share.FieldPanel.transform, share, "ShareViaTwitter");
		Control<UIButton>("ShareEmail", share.FieldPanel.transform, share, "ShareViaEmail");
		Control<UIButton>("ShareSMS", share.FieldPanel.transform, share, "ShareViaSMS");

		InviteHandler invite = Add<InviteHandler>("Invite", online);
		Control<UIButton>("InviteEmail", invite.transform, invite, "SendEmail");
		Control<UIButton>("InviteSMS", invite.transform, invite, "SendSMS");
		Link(online, "FacebookPage", OnlineMenuButtonFlag.Facebook, "http://www.facebook.com/megatroid");
		Link(online, "TwitterPage", OnlineMenuButtonFlag.Twitter, "http://twitter.com/megatroid");
		Link(online, "Homepage", OnlineMenuButtonFlag.Homepage, "http://game.example/");
		GameCenterButton gc = Add<GameCenterButton>("GameCenter", online);
		Control<UIButton>("GameCenterButton", gc.transform, gc, "LaunchGameCenter");

		// NoSharePls turns off the parent of the SharingController: the end screen's share buttons.
		Transform buttons = Go("ShareButtons", c.EndScreen.transform).transform;
		SharingController s = Add<SharingController>("Sharing", buttons);
		// Each share on either network is set to give 100 credits, shown through the emitter
		// beside the buttons.
		s.creditsGetForFacebook = 100;
		s.creditsGetForTwitter = 100;
		s.creditsEmitter = Add<ParticleEmitter>("ShareCredits", buttons);
		s.mFacebookButton = Control<UIButton>("FacebookShareButton", buttons, s, "WantToFacebook").gameObject;
		s.mTwitterButton = Control<UIButton>("TwitterShareButton", buttons, s, "WantToTweet").gameObject;
	}

	/// <summary>
	/// Link adds a GoToInternet with the given flag and URL, plus a child button named after it
	/// that calls GoOnline. For example, Homepage gets a HomepageButton.
	/// </summary>
	static void Link(Transform parent, string name, OnlineMenuButtonFlag flag, string url)
	{
		GoToInternet link = Add<GoToInternet>(name, parent);
		link.me = flag;
		link.URL = url;
		Control<UIButton>(name + "Button", link.transform, link, "GoOnline");
	}
}
