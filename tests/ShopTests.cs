/*
 * Exercises the shop and leaderboard scenes, where gold, silver, kitty level and the crown flag
 * are kept in PlayerPrefs and purchases come back through store and ad callbacks. Each test seeds
 * balances, clicks a shop handler, then checks both the saved value and the label text, since the
 * labels are expected to refresh after every change.
 */
using ChartboostSDK;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The shop and the leaderboard.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// Reads the saved gold directly, so assertions see what was persisted rather than an in-memory
	/// count.
	/// </summary>
	static int Gold { get { return PlayerPrefs.GetInt("KittyGameGold"); } }

	[Fact]
	public void GoldBalance_IsShownAndDebugModeGivesGoldWithoutTheCrown()
	{
		PlayerPrefs.SetInt("KittyGameGold", 5);
		Open("shop");
		Assert.Equal("Gold: 5", Text("gold"));
		PlayerPrefs.SetInt("KittyKing", 0);
		// After debug mode runs, the KittyKing key is gone, even though it was set to 0 before
		// this reload.
		Load("shop", 0);
		Find<ShopManager>("ShopManager").debug = true;
		Engine.Step();
		Assert.Equal("Gold: 10000", Text("gold"));
		Assert.False(PlayerPrefs.HasKey("KittyKing"));
	}

	[Fact]
	public void GoldPacks_AreAskedForAndOnlyACompletedPurchaseAddsGold()
	{
		Open("shop");
		Assert.Equal("currency_coin", SoomlaStore.assets.GetCurrencies()[0].ItemId);
		Find<UIShopBuyItem>("buyOne").OnClick();
		Find<UIShopBuyItem>("buyTwelve").OnClick();
		Assert.Equal(new[] { ExampleAssets.ONE_COIN_PACK, ExampleAssets.TWELVE_COIN_PACK }, SoomlaStore.asked);
		Assert.Equal("Gold: 0", Text("gold"));
		// Only the purchase callback credits gold: the one pack adds 1 and the twelve pack adds
		// 12, for 13.
		StoreEvents.OnMarketPurchase(ExampleAssets.ONE_COIN_PACK, "", null);
		StoreEvents.OnMarketPurchase(ExampleAssets.TWELVE_COIN_PACK, "", null);
		Assert.Equal("Gold: 13", Text("gold"));
		Assert.Equal(13, Gold);
	}

	[Fact]
	public void SilverForGold_GivesTwentyOrAsksForGold()
	{
		PlayerPrefs.SetInt("KittyGameGold", 1);
		Open("shop");
		Find<UI1for20>("oneFor20").OnClick();
		Assert.Equal(20, Silver);
		Assert.Equal("Silver: 20", Text("silver"));
		Assert.Equal(0, Gold);
		Find<UI1for20>("oneFor20").OnClick();
		Assert.True(Find("goldQuestion").activeSelf);
		Assert.Equal(20, Silver);
	}

	[Fact]
	public void KingCrown_CostsTenGoldOnceAndStaysSpent()
	{
		PlayerPrefs.SetInt("KittyGameGold", 9);
		Open("shop");
		Find<UISpendGold>("king").OnClick();
		Assert.True(Find("goldQuestion").activeSelf);
		StoreEvents.OnMarketPurchase(ExampleAssets.ONE_COIN_PACK, "", null);
		// 9 gold falls short of the 10 the crown costs; after one more coin the first click spends
		// all 10 and the second spends nothing.
		Find<UISpendGold>("king").OnClick();
		Find<UISpendGold>("king").OnClick();
		Assert.Equal(0, Gold);
		Assert.True(PlayerPrefs.HasKey("KittyKing"));
		Disabled("king");
		Load("shop");
		Disabled("king");
	}

	[Fact]
	public void KittyLevelUp_SpendsSilverAndPointsOrAsksForSilver()
	{
		PlayerPrefs.SetInt("kittyLevel", 2);
		PlayerPrefs.SetInt("TotalPoints", 250);
		Open("shop");
		Assert.Equal("Level 2", Text("level"));
		Find<UIKittyLevelUp>("kittyLevel").OnClick();
		Assert.True(Find("silverQuestion").activeSelf);
		PlayerPrefs.SetInt("totalSilver", 1);
		Find<UIKittyLevelUp>("kittyLevel").OnClick();
		Assert.Equal(3, PlayerPrefs.GetInt("kittyLevel"));
		Assert.Equal("Level 3", Text("level"));
		// Going from level 2 to 3 takes 200 of the 250 points plus one silver, leaving 50 points
		// and 0 silver.
		Assert.Equal("Points: 50", Text("points"));
		Assert.Equal(0, Silver);
	}

	[Fact]
	public void NameForSilver_ShowsTheNameFieldOrAsksForSilver()
	{
		Open("shop");
		Find<UINameSilver>("nameSilver").OnClick();
		Assert.True(Find("silverQuestion").activeSelf);
		Assert.False(Find("nameWindow").activeSelf);
		PlayerPrefs.SetInt("totalSilver", 1);
		Find<UINameSilver>("nameSilver").OnClick();
		Assert.True(Find("nameWindow").activeSelf);
		Assert.Equal(0, Silver);
	}

	[Fact]
	public void SilverFromVideos_CompletedVideoPaysFailedShowsOfferGameButtonPays()
	{
		Open("shop");
		Find<UIGetSilver1>("getSilver").OnClick();
		Assert.True(Find("advSilver").activeSelf);
		Assert.Equal(0, Silver);
		// Opening the offer pays nothing; only the rewarded-video completion callback adds one
		// silver.
		Chartboost.didCompleteRewardedVideo(CBLocation.Default, 5);
		Assert.Equal(1, Silver);
		Assert.Equal("Silver: 1", Text("silver"));
		Load("solo_01");
		Find<UIGetSilverGame>("silverGame").OnClick();
		Assert.Equal("Silver: 2", Text("silver"));
	}

	[Fact]
	public void Leaderboard_SignsInFirstThenShowsTheBoard()
	{
		PlayGamesPlatform.Activate();
		Load("rank");
		Find<UIRank>("Rank").OnClick();
		Assert.True(Social.localUser.authenticated);
		Assert.Null(PlayGamesPlatform.Instance.shownLeaderboard);
		// The first click only signs in; the board is shown on the second click, once the user is
		// authenticated.
		Find<UIRank>("Rank").OnClick();
		Assert.Equal("YOUR_LEADERBOARD_ID", PlayGamesPlatform.Instance.shownLeaderboard);
	}
}
